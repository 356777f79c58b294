/*
 * Lets callers read a device's display data by its line address without handling the device
 * object. Each accessor looks up the slot in DeviceGenList, casts it to Devices.DetectorGeneric
 * and forwards the call. An empty slot yields 0, false, null or FRAGMENT_NULL instead. The Main
 * and Second groups mirror each other for a device's first and second value.
 */
using System;

namespace WelleMex
{
    public partial class Port
    {
        /// <summary>
        /// The slot is read twice, once for the null check and once for the call. The cast throws
        /// if the slot holds an object that is neither a DetectorGeneric nor a subclass of it.
        /// </summary>
        public double GetMainValueSource(Byte _adr)
        {
            if(DeviceGenList[(int)_adr]!=null)
                return ((Devices.DetectorGeneric)DeviceGenList[_adr]).GetMainValueSource();
            return 0;
        }
        /// <summary>
        /// Returns null rather than an empty string for an empty slot, so callers must check before
        /// using the text.
        /// </summary>
        public string GetMainValueString(Byte _adr, bool _type)
        {
            if (DeviceGenList[(int)_adr] != null)
                return ((Devices.DetectorGeneric)DeviceGenList[_adr]).GetMainValueString(_type);
            return null;
        }
        public float[] GetMainValueRanges(Byte _adr)
        {
            if (DeviceGenList[(int)_adr] != null)
                return ((Devices.DetectorGeneric)DeviceGenList[_adr]).GetMainValueRanges();
            return null;
        }
        public bool[] GetMainValuePoint(Byte _adr)
        {
            if (DeviceGenList[(int)_adr] != null)
                return ((Devices.DetectorGeneric)DeviceGenList[_adr]).GetMainValuePoint();
            return null;
        }
        /// <summary>
        /// _source is passed unchanged to the device.
        /// </summary>
        public string[] GetMainValueRangesString(Byte _adr,bool _source)
        {
            if (DeviceGenList[(int)_adr] != null)
                return ((Devices.DetectorGeneric)DeviceGenList[_adr]).GetMainValueRangesString(_source);
            return null;
        }
        public string[] GetMainNamesString(Byte _adr)
        {
            if (DeviceGenList[(int)_adr] != null)
                return ((Devices.DetectorGeneric)DeviceGenList[_adr]).GetMainNameString();
            return null;
        }
        /// <summary>
        /// A result of 0 for an empty slot cannot be told apart from a real reading of 0.
        /// </summary>
        public float GetMainExtValue(Byte _adr)
        {
            if (DeviceGenList[(int)_adr] != null)
                return ((Devices.DetectorGeneric)DeviceGenList[_adr]).GetMainExtValue();
            return 0;
        }
        public string GetMainExtValueString(Byte _adr)
        {
            if (DeviceGenList[(int)_adr] != null)
                return ((Devices.DetectorGeneric)DeviceGenList[_adr]).GetMainExtValueString();
            return null;
        }

        /// <summary>
        /// An empty slot gives false, so a missing device reads as having no second dial.
        /// </summary>
        public bool IsHaveDialSecond(Byte _adr)
        {
            if (DeviceGenList[(int)_adr] != null)
                return ((Devices.DetectorGeneric)DeviceGenList[_adr]).IsHaveDialSecond();
            return false;
        }

        public int GetSecondColumns(Byte _adr)
        {
            if (DeviceGenList[(int)_adr] != null)
                return ((Devices.DetectorGeneric)DeviceGenList[_adr]).GetSecondColumns();
            return 0;
        }
        /// <summary>
        /// Gives null for an empty slot.
        /// </summary>
        public int[] GetSecondColors(Byte _adr)
        {
            if (DeviceGenList[(int)_adr] != null)
                return ((Devices.DetectorGeneric)DeviceGenList[_adr]).GetSecondColors();
            return null;
        }

        /// <summary>
        /// Second-value accessors follow the Main pattern, with the index cast to int on both
        /// reads.
        /// </summary>
        public double GetSecondValue(byte _adr)
        {
            if (DeviceGenList[(int)_adr] != null)
                return ((Devices.DetectorGeneric)DeviceGenList[(int)_adr]).GetSecondValue();
            return 0;
        }
        public double GetSecondValueSource(byte _adr)
        {
            if (DeviceGenList[(int)_adr] != null)
                return ((Devices.DetectorGeneric)DeviceGenList[(int)_adr]).GetSecondValueSource();
            return 0;
        }
        public string GetSecondValueString(byte _adr, bool _type)
        {
            if (DeviceGenList[(int)_adr] != null)
                return ((Devices.DetectorGeneric)DeviceGenList[(int)_adr]).GetSecondValueString(_type);
            return null;
        }
        public float[] GetSecondValueRanges(byte _adr)
        {
            if (DeviceGenList[(int)_adr] != null)
                return ((Devices.DetectorGeneric)DeviceGenList[(int)_adr]).GetSecondValueRanges();
            return null;
        }
        public bool[] GetSecondValuePoint(byte _adr)
        {
            if (DeviceGenList[(int)_adr] != null)
                return ((Devices.DetectorGeneric)DeviceGenList[(int)_adr]).GetSecondValuePoint();
            return null;
        }
        public string[] GetSecondValueRangesString(byte _adr, bool _source)
        {
            if (DeviceGenList[(int)_adr] != null)
                return ((Devices.DetectorGeneric)DeviceGenList[(int)_adr]).GetSecondValueRangesString(_source);
            return null;
        }
        public string[] GetSecondNamesString(byte _adr)
        {
            if (DeviceGenList[(int)_adr] != null)
                return ((Devices.DetectorGeneric)DeviceGenList[(int)_adr]).GetSecondNameString();
            return null;
        }
        public float GetSecondExtValue(byte _adr)
        {
            if (DeviceGenList[(int)_adr] != null)
                return ((Devices.DetectorGeneric)DeviceGenList[(int)_adr]).GetSecondExtValue();
            return 0;
        }
        public string GetSecondExtValueString(byte _adr)
        {
            if (DeviceGenList[(int)_adr] != null)
                return ((Devices.DetectorGeneric)DeviceGenList[(int)_adr]).GetSecondExtValueString();
            return null;
        }

        /// <summary>
        /// Compares the exact runtime type, so a subclass of DetectorGeneric returns false, while
        /// an empty slot returns true.
        /// </summary>
        public bool IsGenericDevice(Byte _adr)
        {
            if (DeviceGenList[(int)_adr] != null)
            {
                if (DeviceGenList[(int)_adr].GetType() == typeof(Devices.DetectorGeneric))
                    return true;
                else
                    return false;
            }
            return true;
        }

        public Enums.Fragment_Type GetFragmentType(Byte _adr)
        {
            if (DeviceGenList[(int)_adr] != null)
                return ((Devices.DetectorGeneric)DeviceGenList[(int)_adr]).GetFragmentType();
            return Enums.Fragment_Type.FRAGMENT_NULL;
        }

        /// <summary>
        /// An empty slot gives false.
        /// </summary>
        public bool GetUnAddresSupport(Byte _adr)
        {
            if (DeviceGenList[(int)_adr] != null)
                return ((Devices.DetectorGeneric)DeviceGenList[(int)_adr]).GetSupportUnAddress();
            return false;
        }
       /// <summary>
       /// Both bounds are inclusive: start 1 and finish 3 clear slots 1, 2 and 3, and a start above
       /// finish clears nothing. Indexes must lie within DeviceGenList.
       /// </summary>
       public void ClearDeviseList(int start, int finish)
        {
            for (int a = start; a <= finish; a++)
            {
                DeviceGenList[a] = null;
            }
        }
    }
}
