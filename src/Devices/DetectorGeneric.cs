/*
 * Holds the state of one addressed device, taken from request replies, and turns its raw
 * identification, flag and diagnostic fields into values and text for display. SetTypeRevision
 * splits the first identification byte into a device type (high nibble) and a revision (low
 * nibble). UpdEEPROM, UpdStID and UpdGrafic then use that type, plus a runtime type test on the
 * instance, to hand work to the matching derived class. UpdateLPS stores the line, Priznak and
 * status bytes of a reply in one of two slots chosen by a flag, and refreshes State.
 * GetMainErrorString reads error_main and error_ext and builds a table of text and colour rows,
 * taking most labels from the static GetFullStringNameParameters. Most other public members are
 * plain getters over the protected fields.
 */
using System;

using IxbenexDeviceState = Enums.StateDevice;

namespace Devices
{
    /// <summary>
    /// Base type for the device classes. The dispatch methods below test this instance against
    /// derived types such as BKA_0x00_0x0C and IPDOTA_0x08. An instance of plain DetectorGeneric
    /// matches none of those tests, so UpdEEPROM, UpdStID and UpdGrafic change nothing for it,
    /// whatever its Type.
    /// </summary>
    class DetectorGeneric
    {
        /// <summary>
        /// Device address, set only by the constructors here and read through GetAddress; the
        /// parameterless constructor sets it to 0.
        /// </summary>
        protected byte Address;
        /// <summary>
        /// Defaults to 1 and is returned as-is by GetAddressRange; no method in this class assigns
        /// it.
        /// </summary>
        protected byte address_range = 1;
        /// <summary>
        /// Starts as td_UnConnect and keeps that value until SetTypeRevision decodes an
        /// identification block. The three dispatch methods switch on it and have no case for
        /// td_UnConnect, so before SetTypeRevision runs they do nothing.
        /// </summary>
        protected Enums.TypeDevice Type = Enums.TypeDevice.td_UnConnect;
        /// <summary>
        /// Low four bits of the first identification byte, so always 0 to 15 once SetTypeRevision
        /// has run.
        /// </summary>
        protected byte Revision;
        /// <summary>
        /// Recomputed from each reply by General.Device.Req_2_StateDevice inside UpdateLPS. The
        /// byte and parameterless constructors leave it at the enum's default value.
        /// </summary>
        protected Enums.StateDevice State;
        /// <summary>
        /// Must already be allocated before UpdateEEPROM is called, because that method copies into
        /// it but never creates it. GetEEPROM hands out this same array reference.
        /// </summary>
        protected byte[] EEPROM;
        /// <summary>
        /// Read command kind reported by GetEEPROMReadType; starts as READ_EEPROM_x.
        /// </summary>
        protected Enums.EEPROM_cmd read_eeprom_type = Enums.EEPROM_cmd.READ_EEPROM_x; // Read / Write EEPROM
        /// <summary>
        /// Identification bytes. SetTypeRevision decodes the first byte: type in the high nibble,
        /// revision in the low nibble. The array is created by SetTypeRevision or, if still null,
        /// by the first UpdateStID call with data. From then on its length is fixed for later
        /// updates.
        /// </summary>
        protected byte[] stID;
        /// <summary>
        /// Identification read command reported by GetStIDReadType; starts as READ_STID_4.
        /// </summary>
        protected Enums.StID_cmd read_id_type = Enums.StID_cmd.READ_STID_4; // Read StID

        /// <summary>
        /// Line, Priznak and Status each have an _on twin. UpdateLPS writes one set or the other
        /// depending on its _led_on flag, and the getters take the same flag, so a reading stored
        /// under one flag is only returned for that flag.
        /// </summary>
        protected byte Line;
        protected byte Line_on;
        protected byte Priznak;
        protected byte Priznak_on;
        protected byte Status;
        protected byte Status_on;
        /// <summary>
        /// These capability flags default to false. In this class they are only read, through
        /// IsWriteAdrOnlyByEEPROM, IsHaveIsolator, IsHaveSerial, IsHaveFW and GetAutodetect.
        /// </summary>
        protected bool WriteAddresOnlyByEEPROM;
        protected bool haveIsolator;
        protected bool haveSerial;
        protected bool haveFW;
        protected bool Autodetect;

        /// <summary>
        /// fragment_type and write_eeprom_type have no initializer; they are returned by
        /// GetFragmentType and GetEEPROMWriteType.
        /// </summary>
        protected Enums.Fragment_Type fragment_type;
        protected Enums.EEPROM_cmd write_eeprom_type;

        /// <summary>
        /// Returned by the internal GetButtons; defaults to 2.
        /// </summary>
        protected int buttons = 2;

        /// <summary>
        /// Flag words tested bit by bit in GetMainErrorString: error_main against
        /// Enums.DeviceErrors masks, error_ext against the masks of each device family. When both
        /// are zero the error table comes back with every cell null.
        /// </summary>
        protected int error_main;
        protected int error_ext;
        /// <summary>
        /// Reused output of GetMainErrorString: 10 rows of 3 columns. Each row holds a text in
        /// column 0 and two Enums.Colors values in columns 1 and 2. The same array object is
        /// cleared and refilled on every call.
        /// </summary>
        protected string[,] error_main_txt = new string[10,3];
        /// <summary>
        /// Text appended to the contamination label for three IPDOTA classes. GetMainErrorString
        /// skips that row when this is null, empty or exactly "0%".
        /// </summary>
        protected string error_ext_txt;
        /// <summary>
        /// GetExtErrorInt(true) returns this field; GetExtErrorInt(false) returns error_ext.
        /// </summary>
        protected int error_ext_source;

        /// <summary>
        /// -1 marks that no base address was stored. SetBaseAddress takes a byte, so once set the
        /// value lies in 0..255 and can never equal -1. Callers of GetBaseAddress can therefore
        /// tell the two cases apart.
        /// </summary>
        protected int base_address = -1;
        /// <summary>
        /// SetBaseStID and SetBaseEEPROM keep the caller's array references; later changes to those
        /// arrays are seen through these fields.
        /// </summary>
        protected byte[] base_stID;
        protected byte[] base_EEPROM;
        protected bool unaddresed_support;
        /// <summary>
        /// serial and fw are set together by UpdateFW_SN and read back, rebuilt, by GetSN and
        /// GetFW.
        /// </summary>
        protected string serial;
        protected string fw;

        /// <summary>
        /// 20 by 6 table returned directly by GetExtDiagnosticInfo; no method in this class writes
        /// to it.
        /// </summary>
        protected string[,] diag_list_txt = new string[20,6];

        protected int Temperature;
        /// <summary>
        /// Name texts returned by GetDetectorName. name starts as "?" and the other two as empty
        /// strings, so a name request never yields null unless a field is reassigned to null.
        /// </summary>
        protected string name_full = "";
        protected string name_small = "";
        protected string name = "?";

        /// <summary>
        /// Returned by GetMainInfo; stays null until assigned.
        /// </summary>
        protected string info_main_diagnostic;

        /// <summary>
        /// Main diagnostic block. haveDiagMain is returned by IsHaveDialMain, DiagMainNumsColumn
        /// defaults to 3, and DiagMainColors starts with four entries. The arrays further down have
        /// no initializer and stay null until assigned.
        /// </summary>
        protected bool haveDiagMain;
        protected int DiagMainNumsColumn = 3; // Default value
        protected int[] DiagMainColors = { 2, 0, 1, 2 };

        /// <summary>
        /// Value and its source, two display strings chosen by GetMainValueString's flag, range
        /// parameters with their point flags, name strings, and an extra value with its text; each
        /// field has a plain getter.
        /// </summary>
        protected float DiagMainValue;
        protected float DiagMainValueSource;
        protected string DiagMainValueString;
        protected string DiagMainValueString2;
        protected float[] DiagMainParams;
        protected string[] DiagMainNameString;
        protected string[] DiagMainParamsSourceString;
        protected string[] DiagMainParamsString;
        protected bool[] DiagMainPoints;
        protected float DiagMainExtSource;
        protected string DiagMainExtString;

        /// <summary>
        /// Second diagnostic block with the same fields and defaults as the main one, read through
        /// the matching GetSecond getters.
        /// </summary>
        protected bool haveDiagSecond;
        protected int DiagSecondNumsColumn = 3; // Default value
        protected int[] DiagSecondColors = { 2, 0, 1, 2 };

        protected float DiagSecondValue;
        protected float DiagSecondValueSource;
        protected string DiagSecondValueString;
        protected string DiagSecondValueString2;
        protected float[] DiagSecondParams;
        protected string[] DiagSecondNameString;
        protected string[] DiagSecondParamsSourceString;
        protected string[] DiagSecondParamsString;
        protected bool[] DiagSecondPoints;
        protected float DiagSecondExtSource;
        protected string DiagSecondExtString;

        // Constructor
        public DetectorGeneric(TallaTix.Re_Get_Ext_Req _data)
        {
            // Takes the address from the reply, then the state. UpdateLPS with false stores the
            // reply's line, Priznak and status in the plain (not _on) fields and sets State again
            // from the same reply.
            Address = _data.Adr;

            State = General.Device.Req_2_StateDevice(_data);

            UpdateLPS(_data, false);
        }

        /// <summary>
        /// Same steps as the constructor above, for a TallaTix.Re_Get_Request reply.
        /// </summary>
        public DetectorGeneric(TallaTix.Re_Get_Request _data)
        {
            Address = _data.Adr;

            State = General.Device.Req_2_StateDevice(_data);

            UpdateLPS(_data, false);
        }

        /// <summary>
        /// Builds a device from an address alone. State, the line fields and the identification
        /// keep their defaults until UpdateLPS or SetTypeRevision is called.
        /// </summary>
        public DetectorGeneric(byte _adr)
        {
            Address = _adr;
        }

        /// <summary>
        /// Address 0, and every other field at its initializer or default.
        /// </summary>
        public DetectorGeneric()
        {
            Address = 0;
        }

        /// <summary>
        /// Copies _id into a new array and decodes its first byte: the low nibble becomes the
        /// revision and the high nibble picks the device type. _id must be non-null and hold at
        /// least one byte, because its Length and element 0 are read without a check. Example: a
        /// first byte of 0xAB gives Revision 11 and compares 0x0A against the Enums.ID_Devices
        /// cases.
        /// </summary>
        public void SetTypeRevision( byte[] _id )
        {
            // A new array sized to _id replaces any earlier stID. Because it is no longer null,
            // UpdateStID does not reallocate, and every byte of _id fits.
            stID = new byte[_id.Length];
            UpdateStID(_id);
            // Masking with 0x0F keeps only the low four bits, values 0 to 15.
            Revision = (byte)(stID[0] & 0x0F);

            Type = Enums.TypeDevice.td_UnConnect;

            // Shifting the byte right by 4 leaves only the high nibble, 0 to 15. A value with no
            // matching case falls to default and becomes td_Unknow, as ND_OTHER_ID does.
            switch ( (stID[0] >> 4) )
            {
                // Unidentified device
                case (byte)Enums.ID_Devices.ND_OTHER_ID:
                    Type = Enums.TypeDevice.td_Unknow;
                    break;

                // IPDTA
                case (byte)Enums.ID_Devices.ND_IPDOTA_ID:
                    Type = Enums.TypeDevice.td_IPDOTA;
                    break;

                // IPTMA
                case (byte)Enums.ID_Devices.ND_IPTMA_ID:
                    Type = Enums.TypeDevice.td_IPTMA;
                    break;

                // IPTMDA
                case (byte)Enums.ID_Devices.ND_IPTMDA_ID:
                    Type = Enums.TypeDevice.td_IPTMDA;
                    break;

                // IPRA
                case (byte)Enums.ID_Devices.ND_IPRA_NO_ID:
                    // IPRA has two identification values, each with its own type; the dispatch
                    // methods handle td_IPRA_NO and td_IPRA_NC in a single shared case.
                    Type = Enums.TypeDevice.td_IPRA_NO;
                    break;
                case (byte)Enums.ID_Devices.ND_IPRA_NC_ID:
                    Type = Enums.TypeDevice.td_IPRA_NC;
                    break;

                // BSA
                case (byte)Enums.ID_Devices.ND_BSA_ID:
                    // Within the BSA family the revision picks the variant: low nibble 11 (0x0B)
                    // gives td_BSA_V, and any other revision gives td_BSA. The dispatch methods
                    // share one case for both and then choose the class by runtime type.
                    if ((stID[0] & 0x0F) == 11)
                    {
                        Type = Enums.TypeDevice.td_BSA_V;
                    }
                    else
                    {
                        Type = Enums.TypeDevice.td_BSA;
                    }
                    break;

                // BSK
                case (byte)Enums.ID_Devices.ND_BSK_ID:
                    // td_BSK has no case in UpdEEPROM, UpdStID or UpdGrafic, so those calls change
                    // nothing for it.
                    Type = Enums.TypeDevice.td_BSK;
                    break;

                // IPPA
                case (byte)Enums.ID_Devices.ND_IPPA_ID:
                    Type = Enums.TypeDevice.td_IPPA;
                    break;

                // BKA
                case (byte)Enums.ID_Devices.ND_BKA_ID:
                    Type = Enums.TypeDevice.td_BKA;
                    break;

                // BPKPA
                case (byte)Enums.ID_Devices.ND_BPKPA_ID:
                    // td_BPKPA has cases in UpdEEPROM and UpdStID but none in UpdGrafic.
                    Type = Enums.TypeDevice.td_BPKPA;
                    break;

                // IPGTA
                case (byte)Enums.ID_Devices.ND_IPGTA_ID:
                    // td_IPGTA has a case only in UpdEEPROM; UpdStID and UpdGrafic skip it.
                    Type = Enums.TypeDevice.td_IPGTA;
                    break;

                default:
                    Type = Enums.TypeDevice.td_Unknow;
                    break;
            }
        }

        /// <summary>
        /// _led_on selects which set of three fields receives the reply's Line, Priznak and Status;
        /// the other set keeps its old values. Example: after UpdateLPS(reply, true), GetLine(true)
        /// returns the new line, while GetLine(false) still returns the earlier one.
        /// </summary>
        public void UpdateLPS(TallaTix.Re_Get_Ext_Req _data, bool _led_on)
        {
            if (_led_on)
            {
                Line_on = _data.Line;
                Priznak_on = _data.Priznak;
                Status_on = _data.Status;
            }
            else
            {
                Line = _data.Line;
                Priznak = _data.Priznak;
                Status = _data.Status;
            }
            // Runs whichever set was written, so State always reflects the latest reply, even when
            // only the _on set changed.
            State = General.Device.Req_2_StateDevice(_data);
        }

        /// <summary>
        /// Same behaviour as the overload above, for a TallaTix.Re_Get_Request reply.
        /// </summary>
        public void UpdateLPS(TallaTix.Re_Get_Request _data, bool _led_on)
        {
            if (_led_on)
            {
                Line_on = _data.Line;
                Priznak_on = _data.Priznak;
                Status_on = _data.Status;
            }
            else
            {
                Line = _data.Line;
                Priznak = _data.Priznak;
                Status = _data.Status;
            }
            State = General.Device.Req_2_StateDevice(_data);
        }

        /// <summary>
        /// Copies _data into the existing EEPROM array position by position; null data is ignored.
        /// Bytes past EEPROM's length are dropped, and positions past _data's length keep their old
        /// values. Example: a 16-byte EEPROM updated with 4 bytes changes only indexes 0 to 3.
        /// </summary>
        public void UpdateEEPROM(byte[] _data)
        {
            if (_data != null)
            {
                for (int a = 0; a < _data.Length; a++)
                {
                    // The bound check stops a longer _data from writing past the array end; the
                    // loop itself still walks all of _data.
                    if (a < EEPROM.Length)
                        EEPROM[a] = _data[a];
                }
            }
        }

        /// <summary>
        /// Creates stID sized to the first non-null data when stID is still null, then copies the
        /// same way UpdateEEPROM does. Once created, stID keeps its length, so a later, longer
        /// block is cut short. Example: a 4-byte stID given 6 bytes keeps only the first 4, and a
        /// 2-byte block leaves bytes 2 and 3 unchanged.
        /// </summary>
        public void UpdateStID(byte[] _data)
        {
            if (stID == null && _data != null)
            {
                stID = new byte[_data.Length];
            }
            if (_data != null)
            {
                for (int a = 0; a < _data.Length; a++)
                {
                    if (a < stID.Length)
                        stID[a] = _data[a];
                }
            }
        }

        /// <summary>
        /// Stores both strings as given, with the second argument going into serial; GetFW and
        /// GetSN rebuild them when read.
        /// </summary>
        public void UpdateFW_SN(string _fw, string _sw)
        {
            fw = _fw;
            serial = _sw;
        }

        public byte GetAddress()
        {
            return Address;
        }

        /// <summary>
        /// Returns address_range, which is 1 unless a derived type assigns it.
        /// </summary>
        public byte GetAddressRange()
        {
            return address_range;
        }

        public Enums.TypeDevice GetTypeDevice()
        {
            return Type;
        }

        public byte GetRevision()
        {
            return Revision;
        }

        /// <summary>
        /// The return type is the IxbenexDeviceState alias, which names the same Enums.StateDevice
        /// type as the field.
        /// </summary>
        public IxbenexDeviceState GetState()
        {
            return State;
        }

        public bool IsHaveIsolator()
        {
            return haveIsolator;
        }

        /// <summary>
        /// false returns the value stored by UpdateLPS with false, and true the value stored with
        /// true. GetPriznak and GetStatus follow the same rule.
        /// </summary>
        public byte GetLine(bool _led_on)
        {
            if (!_led_on)
                return Line;
            else
                return Line_on;
        }

        public byte GetPriznak(bool _led_on )
        {
            if (!_led_on)
                return Priznak;
            else
                return Priznak_on;
        }

        public byte GetStatus(bool _led_on)
        {
            if (!_led_on)
                return Status;
            else
                return Status_on;
        }

        // EEPROM && StID
        public bool IsWriteAdrOnlyByEEPROM()
        {
            return WriteAddresOnlyByEEPROM;
        }

        /// <summary>
        /// Returns the internal array itself, so changes the caller makes show up in later reads
        /// and in the array UpdateEEPROM copies into.
        /// </summary>
        public byte[] GetEEPROM()
        {
            return EEPROM;
        }

        public Enums.EEPROM_cmd GetEEPROMReadType()
        {
            return read_eeprom_type;
        }

        public Enums.EEPROM_cmd GetEEPROMWriteType()
        {
            return write_eeprom_type;
        }

        /// <summary>
        /// Returns stID itself, or null if neither SetTypeRevision nor UpdateStID has stored
        /// anything yet.
        /// </summary>
        public byte[] GetStID()
        {
            return stID;
        }

        public Enums.StID_cmd GetStIDReadType()
        {
            return read_id_type;
        }

        public bool IsHaveSerial()
        {
            return haveSerial;
        }

        public bool IsHaveFW()
        {
            return haveFW;
        }

        /// <summary>
        /// Builds a character-by-character copy of fw, then drops its last character; a null fw
        /// gives null. Example: fw "V12X" returns "V12".
        /// </summary>
        public string GetFW()
        {
            string ret = null;
            if (fw != null)
            {
                for (int a = 0; a < fw.Length; a++)
                {
                    // Convert.ToChar on a char returns that same char, so each step appends fw[a]
                    // unchanged.
                    ret += Convert.ToChar(fw[a]).ToString();
                }
                // Cuts the final character from the rebuilt string.
                ret = ret.Substring(0, ret.Length - 1);
            }
            return ret;

        }

        /// <summary>
        /// Concatenates every character of serial, each passed through the format string "{0:X}",
        /// with no separator; a null serial gives null.
        /// </summary>
        public string GetSN ()
        {
            string ret = null;
            if (serial != null)
            {
                for (int a = 0; a < serial.Length; a++)
                {
                    ret += string.Format("{0:X}", serial[a]);
                }
            }
            return ret;
        }

        public bool GetAutodetect()
        {
            return Autodetect;
        }

        public bool GetSupportUnAddress()
        {
            return unaddresed_support;
        }

        public string GetMainInfo()
        {
            return info_main_diagnostic;
        }

        /// <summary>
        /// word takes priority: when it is true the result is name and full is ignored. Otherwise
        /// full chooses name_full over name_small. Example: full true and word false returns
        /// name_full.
        /// </summary>
        public String GetDetectorName(bool full, bool word )
        {
            if (word)
                return name;
            else
            {
                if (full)
                    return name_full;
                else
                    return name_small;
            }
        }

        // DiagMain
        public bool IsHaveDialMain()
        {
            // Returns haveDiagMain, which is false unless assigned; the DiagMain arrays stay null
            // until set.
            return haveDiagMain;
        }

        public int GetMainColumns()
        {
            return DiagMainNumsColumn;
        }

        public int[] GetMainColors()
        {
            // Returns the array itself, so edits by the caller change the colours that later calls
            // return.
            return DiagMainColors;
        }

        public float[] GetMainValueRanges()
        {
            return DiagMainParams;
        }

        public bool[] GetMainValuePoint()
        {
            return DiagMainPoints;
        }

        /// <summary>
        /// source true returns DiagMainParamsSourceString and false returns DiagMainParamsString;
        /// GetSecondValueRangesString follows the same rule for the second block.
        /// </summary>
        public string[] GetMainValueRangesString(bool source)
        {
            return (source ? DiagMainParamsSourceString : DiagMainParamsString);
        }

        public string[] GetMainNameString()
        {
            return DiagMainNameString;
        }

        public float GetMainValue()
        {
            return DiagMainValue;
        }

        public float GetMainValueSource()
        {
            return DiagMainValueSource;
        }

        /// <summary>
        /// true returns DiagMainValueString; false returns DiagMainValueString2.
        /// </summary>
        public string GetMainValueString(bool _type)
        {
            if (_type == true)
                return DiagMainValueString;
            else
                return DiagMainValueString2;
        }

        /// <summary>
        /// Returns the DiagMainExtSource field.
        /// </summary>
        public float GetMainExtValue()
        {
            return DiagMainExtSource;
        }

        public string GetMainExtValueString()
        {
            return DiagMainExtString;
        }

        //DiagSecond
        public bool IsHaveDialSecond()
        {
            return haveDiagSecond;
        }

        public int GetSecondColumns()
        {
            return DiagSecondNumsColumn;
        }

        public int[] GetSecondColors()
        {
            // Returns the array itself, shared in the same way as GetMainColors.
            return DiagSecondColors;
        }

        public float[] GetSecondValueRanges()
        {
            return DiagSecondParams;
        }

        public bool[] GetSecondValuePoint()
        {
            return DiagSecondPoints;
        }

        public string[] GetSecondValueRangesString(bool source)
        {
            return (source ? DiagSecondParamsSourceString : DiagSecondParamsString);
        }

        public string[] GetSecondNameString()
        {
            return DiagSecondNameString;
        }

        public float GetSecondValue()
        {
            return DiagSecondValue;
        }

        public float GetSecondValueSource()
        {
            return DiagSecondValueSource;
        }

        /// <summary>
        /// true returns DiagSecondValueString; false returns DiagSecondValueString2.
        /// </summary>
        public string GetSecondValueString(bool _type)
        {
            if (_type == true)
                return DiagSecondValueString;
            else
                return DiagSecondValueString2;
        }

        public float GetSecondExtValue()
        {
            return DiagSecondExtSource;
        }

        public string GetSecondExtValueString()
        {
            return DiagSecondExtString;
        }

        public Enums.Fragment_Type GetFragmentType()
        {
            return fragment_type;
        }

        internal int GetButtons()
        {
            return buttons;
        }

        /// <summary>
        /// Widens the byte into base_address, replacing the -1 marker.
        /// </summary>
        public void SetBaseAddress(byte _data)
        {
            base_address = _data;
        }

        /// <summary>
        /// Keeps the caller's array reference rather than a copy.
        /// </summary>
        public void SetBaseStID(byte[] _data)
        {
            base_stID = _data;
        }

        public void SetBaseEEPROM(byte[] _data)
        {
            base_EEPROM = _data;
        }

        public int GetBaseAddress()
        {
            return base_address;
        }

        public int GetMainErrorInt()
        {
            return error_main;
        }

        /// <summary>
        /// _source chooses between the two error words: true gives error_ext_source, false gives
        /// error_ext.
        /// </summary>
        public int GetExtErrorInt(bool _source)
        {
            return (_source ? error_ext_source : error_ext);
        }

        public string GetExtErrorString()
        {
            return error_ext_txt;
        }

        // Get diagnostic info
        public string[,] GetExtDiagnosticInfo()
        {
            // Returns the field itself, so the caller sees and can change the shared table.
            return diag_list_txt;
        }

        // Updaters
        public virtual void UpdEEPROM()
        {
            // Routes to the derived class's UpdEEPROM in two steps: Type selects a device family,
            // then is-tests select the class within it. In each if-else chain the first test that
            // holds wins, so order only matters if one listed class derives from another. Types
            // without a case (td_UnConnect, td_Unknow, td_BSK), and instances that match none of
            // the tests, fall through with no effect.
            switch (Type)
            {
                case Enums.TypeDevice.td_BKA:
                    if (this is BKA_0x00_0x0C)
                    {
                        (this as BKA_0x00_0x0C).UpdEEPROM();
                    }
                    else if (this is BKA_0x0D_0x0E)
                    {
                        (this as BKA_0x0D_0x0E).UpdEEPROM();
                    }
                    break;

                case Enums.TypeDevice.td_BPKPA:
                    if (this is BPKPA_0x0x)
                    {
                        (this as BPKPA_0x0x).UpdEEPROM();
                    }
                    break;

                // td_BSA and td_BSA_V share one case, so the runtime class decides which UpdEEPROM
                // runs, not the variant set in SetTypeRevision.
                case Enums.TypeDevice.td_BSA:
                case Enums.TypeDevice.td_BSA_V:
                    if (this is BSA_0x00_0x0A)
                    {
                        (this as BSA_0x00_0x0A).UpdEEPROM();
                    }
                    else if (this is BSA_0x0B)
                    {
                        (this as BSA_0x0B).UpdEEPROM();
                    }
                    else if (this is BSA_0x0C_0x0D)
                    {
                        (this as BSA_0x0C_0x0D).UpdEEPROM();
                    }
                    break;

                case Enums.TypeDevice.td_IPDOTA:
                    if (this is IPDOTA_0x00_0x01)
                    {
                        (this as IPDOTA_0x00_0x01).UpdEEPROM();
                    }
                    else if (this is IPDOTA_0x02_0x07)
                    {
                        (this as IPDOTA_0x02_0x07).UpdEEPROM();
                    }
                    else if (this is IPDOTA_0x08)
                    {
                        (this as IPDOTA_0x08).UpdEEPROM();
                    }
                    else if (this is IPDOTA_0x09_0x0A)
                    {
                        (this as IPDOTA_0x09_0x0A).UpdEEPROM();
                    }
                    break;

                case Enums.TypeDevice.td_IPGTA:
                    if (this is IPGTA_0x00_0x01)
                    {
                        (this as IPGTA_0x00_0x01).UpdEEPROM();
                    }
                    break;

                // The IPPA, IPRA, IPTMDA and IPTMA chains test the later-named classes first; each
                // chain still runs at most one branch.
                case Enums.TypeDevice.td_IPPA:
                    if (this is IPPA_0x07_0x08)
                    {
                        (this as IPPA_0x07_0x08).UpdEEPROM();
                    }
                    else if (this is IPPA_0x06)
                    {
                        (this as IPPA_0x06).UpdEEPROM();
                    }
                    else if (this is IPPA_0x05)
                    {
                        (this as IPPA_0x05).UpdEEPROM();
                    }
                    else if (this is IPPA_0x00_0x04)
                    {
                        (this as IPPA_0x00_0x04).UpdEEPROM();
                    }
                    break;

                case Enums.TypeDevice.td_IPRA_NC:
                case Enums.TypeDevice.td_IPRA_NO:
                    if (this is IPRA_0x09_0x0A)
                    {
                        (this as IPRA_0x09_0x0A).UpdEEPROM();
                    }
                    else if (this is IPRA_0x08)
                    {
                        (this as IPRA_0x08).UpdEEPROM();
                    }
                    else if (this is IPRA_0x00_0x07)
                    {
                        (this as IPRA_0x00_0x07).UpdEEPROM();
                    }
                    break;

                case Enums.TypeDevice.td_IPTMDA:
                    if (this is IPTMDA_0x08_0x09)
                    {
                        (this as IPTMDA_0x08_0x09).UpdEEPROM();
                    }
                    else if (this is IPTMDA_0x03_0x07)
                    {
                        (this as IPTMDA_0x03_0x07).UpdEEPROM();
                    }
                    else if (this is IPTMDA_0x00_0x02)
                    {
                        (this as IPTMDA_0x00_0x02).UpdEEPROM();
                    }
                    break;

                case Enums.TypeDevice.td_IPTMA:
                    if (this is IPTMA_0x04_0xX)
                    {
                        (this as IPTMA_0x04_0xX).UpdEEPROM();
                    }
                    else if (this is IPTMA_0x00_0x03)
                    {
                        (this as IPTMA_0x00_0x03).UpdEEPROM();
                    }
                    break;
            }

 
        }

        public void UpdStID()
        {

            // Same two-level routing as UpdEEPROM, calling UpdStID on the cast instance. UpdStID
            // is not virtual, so the call binds to the UpdStID visible on the type named in the
            // cast; that is why each branch casts before calling. td_IPGTA has no case here, so
            // this does nothing for it, as it does for td_UnConnect, td_Unknow and td_BSK.
            switch (Type)
            {
                case Enums.TypeDevice.td_BKA:
                    if (this is BKA_0x00_0x0C)
                    {
                        (this as BKA_0x00_0x0C).UpdStID();
                    }
                    else if (this is BKA_0x0D_0x0E)
                    {
                        (this as BKA_0x0D_0x0E).UpdStID();
                    }
                    break;

                case Enums.TypeDevice.td_BPKPA:
                    if (this is BPKPA_0x0x)
                    {
                        (this as BPKPA_0x0x).UpdStID();
                    }

                    break;

                case Enums.TypeDevice.td_BSA:
                case Enums.TypeDevice.td_BSA_V:
                    if (this is BSA_0x00_0x0A)
                    {
                        (this as BSA_0x00_0x0A).UpdStID();
                    }
                    else if (this is BSA_0x0B)
                    {
                        (this as BSA_0x0B).UpdStID();
                    }
                    else if (this is BSA_0x0C_0x0D)
                    {
                        (this as BSA_0x0C_0x0D).UpdStID();
                    }
                    break;

                case Enums.TypeDevice.td_IPDOTA:
                    if (this is IPDOTA_0x00_0x01)
                        (this as IPDOTA_0x00_0x01).UpdStID();
                    else if (this is IPDOTA_0x02_0x07)
                        (this as IPDOTA_0x02_0x07).UpdStID();
                    else if (this is IPDOTA_0x08)
                        (this as IPDOTA_0x08).UpdStID();
                    else if (this is IPDOTA_0x09_0x0A)
                        (this as IPDOTA_0x09_0x0A).UpdStID();
                    break;

                case Enums.TypeDevice.td_IPTMDA:
                    if (this is IPTMDA_0x08_0x09)
                        (this as IPTMDA_0x08_0x09).UpdStID();
                    else if (this is IPTMDA_0x03_0x07)
                        (this as IPTMDA_0x03_0x07).UpdStID();
                    else if (this is IPTMDA_0x00_0x02)
                        (this as IPTMDA_0x00_0x02).UpdStID();
                    break;

                case Enums.TypeDevice.td_IPTMA:
                    if (this is IPTMA_0x04_0xX)
                        (this as IPTMA_0x04_0xX).UpdStID();
                    else if (this is IPTMA_0x00_0x03)
                        (this as IPTMA_0x00_0x03).UpdStID();
                    break;

                case Enums.TypeDevice.td_IPPA:
                    if (this is IPPA_0x07_0x08)
                        (this as IPPA_0x07_0x08).UpdStID();
                    else if (this is IPPA_0x06)
                        (this as IPPA_0x06).UpdStID();
                    else if (this is IPPA_0x05)
                        (this as IPPA_0x05).UpdStID();
                    else if (this is IPPA_0x00_0x04)
                        (this as IPPA_0x00_0x04).UpdStID();
                    break;

                case Enums.TypeDevice.td_IPRA_NC:
                case Enums.TypeDevice.td_IPRA_NO:
                    if (this is IPRA_0x09_0x0A)
                        (this as IPRA_0x09_0x0A).UpdStID();
                    else if (this is IPRA_0x08)
                        (this as IPRA_0x08).UpdStID();
                    else if (this is IPRA_0x00_0x07)
                        (this as IPRA_0x00_0x07).UpdStID();
                    break;
            }
        }

        public void UpdGrafic()
        {
            // Routes to UpdGraficInfo on the matching class. Only the IPDOTA, IPPA, IPTMDA, IPTMA,
            // BKA, BSA, BSA_V, IPRA_NC and IPRA_NO types have cases, so td_IPGTA and td_BPKPA
            // devices get no call. Within BKA and BSA the later-named classes are tested first,
            // the reverse of the order in UpdEEPROM.
            switch (Type)
            {
                case Enums.TypeDevice.td_IPDOTA:
                    if (this is IPDOTA_0x00_0x01)
                        (this as IPDOTA_0x00_0x01).UpdGraficInfo();
                    else if (this is IPDOTA_0x02_0x07)
                        (this as IPDOTA_0x02_0x07).UpdGraficInfo();
                    else if (this is IPDOTA_0x08)
                        (this as IPDOTA_0x08).UpdGraficInfo();
                    else if (this is IPDOTA_0x09_0x0A)
                        (this as IPDOTA_0x09_0x0A).UpdGraficInfo();
                    break;

                case Enums.TypeDevice.td_IPPA:
                    if (this is IPPA_0x07_0x08)
                        (this as IPPA_0x07_0x08).UpdGraficInfo();
                    else if (this is IPPA_0x06)
                        (this as IPPA_0x06).UpdGraficInfo();
                    else if (this is IPPA_0x05)
                        (this as IPPA_0x05).UpdGraficInfo();
                    else if (this is IPPA_0x00_0x04)
                        (this as IPPA_0x00_0x04).UpdGraficInfo();
                    break;

                case Enums.TypeDevice.td_IPTMDA:
                    if (this is IPTMDA_0x08_0x09)
                        (this as IPTMDA_0x08_0x09).UpdGraficInfo();
                    else if (this is IPTMDA_0x03_0x07)
                        (this as IPTMDA_0x03_0x07).UpdGraficInfo();
                    else if (this is IPTMDA_0x00_0x02)
                        (this as IPTMDA_0x00_0x02).UpdGraficInfo();
                    break;

                case Enums.TypeDevice.td_IPTMA:
                    if (this is IPTMA_0x04_0xX)
                        (this as IPTMA_0x04_0xX).UpdGraficInfo();
                    else if (this is IPTMA_0x00_0x03)
                        (this as IPTMA_0x00_0x03).UpdGraficInfo();
                    break;

                case Enums.TypeDevice.td_BKA:
                    if (this is BKA_0x0D_0x0E)
                        (this as BKA_0x0D_0x0E).UpdGraficInfo();
                    else if (this is BKA_0x00_0x0C)
                        (this as BKA_0x00_0x0C).UpdGraficInfo();
                    break;

                case Enums.TypeDevice.td_BSA:
                case Enums.TypeDevice.td_BSA_V:
                    if (this is BSA_0x0C_0x0D)
                        (this as BSA_0x0C_0x0D).UpdGraficInfo();
                    else if (this is BSA_0x0B)
                        (this as BSA_0x0B).UpdGraficInfo();
                    else if (this is BSA_0x00_0x0A)
                        (this as BSA_0x00_0x0A).UpdGraficInfo();
                    break;

                case Enums.TypeDevice.td_IPRA_NC:
                case Enums.TypeDevice.td_IPRA_NO:
                    if (this is IPRA_0x09_0x0A)
                        (this as IPRA_0x09_0x0A).UpdGraficInfo();
                    else if (this is IPRA_0x08)
                        (this as IPRA_0x08).UpdGraficInfo();
                    else if (this is IPRA_0x00_0x07)
                        (this as IPRA_0x00_0x07).UpdGraficInfo();
                    break;
            }
        }

        /// <summary>
        /// Builds the error table from error_main and error_ext. Common flags come first (two
        /// isolator flags, two EEPROM flags), then flags checked only for certain runtime classes.
        /// Each match writes text into column 0 and two Enums.Colors values into columns 1 and 2,
        /// and moves num_err on, so rows appear in the order of the checks. Example: on an IPTMA
        /// device with the ERROR_ISO and ERROR_EEPROM bits set and no IN_FIRE bit, row 0 holds the
        /// isolator text, row 1 holds "Ошибка EEPROM", and rows 2 to 9 are null.
        /// </summary>
        public string[,] GetMainErrorString()
        {
            // Clearing the whole table first means no row from an earlier call survives; every row
            // after the last one filled this time is null.
            Array.Clear(error_main_txt, 0, error_main_txt.Length);

            // When both words are zero, the cleared table is returned as it is, all null.
            if (error_main != 0 || error_ext != 0)
            {
                // Row index for the next match. It is incremented in the statement that writes
                // column 2, after columns 0 and 1 have used the current value.
                int num_err = 0;

                // Each test masks error_main with the enum member cast to byte, and adds the row
                // when any bit of that mask is set.
                if ((error_main & (byte)Enums.DeviceErrors.ERROR_ISO) != 0 )
                {
                    error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.DeviceErrors.ERROR_ISO);
                    error_main_txt[num_err, 1] = Enums.Colors.Orange;
                    error_main_txt[num_err++, 2] = Enums.Colors.Black;
                }

                if ( (error_main & (byte)Enums.DeviceErrors.ERROR_ISO_PR) != 0 )
                {
                    error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.DeviceErrors.ERROR_ISO_PR);
                    error_main_txt[num_err, 1] = Enums.Colors.Orange;
                    error_main_txt[num_err++, 2] = Enums.Colors.Black;
                }

                // The two EEPROM rows use literal texts identical to what
                // GetFullStringNameParameters returns for ERROR_EEPROM and ERROR_EEPROM2.
                if ((error_main & (byte)Enums.DeviceErrors.ERROR_EEPROM) != 0)
                {
                    error_main_txt[num_err, 0] = "Ошибка EEPROM";
                    error_main_txt[num_err, 1] = Enums.Colors.Orange;
                    error_main_txt[num_err++, 2] = Enums.Colors.Black;
                }

                if ((error_main & (byte)Enums.DeviceErrors.ERROR_EEPROM2) != 0)
                {
                    error_main_txt[num_err, 0] = "Ошибка EEPROM_2";
                    error_main_txt[num_err, 1] = Enums.Colors.Orange;
                    error_main_txt[num_err++, 2] = Enums.Colors.Black;
                }

                // IPDOTA rows are added only for these three classes, so an IPDOTA_0x08 instance
                // skips this block. These flags need no ERROR_OTHER bit, except for the
                // contamination row.
                if ((this is IPDOTA_0x09_0x0A) || (this is IPDOTA_0x00_0x01) || (this is IPDOTA_0x02_0x07))
                {
                    // Дым в камере
                    if ((error_ext & (byte)Enums.IPDOTA_Errors.SMOKE_IN_CAM) != 0)
                    {
                        error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.IPDOTA_Errors.SMOKE_IN_CAM);
                        error_main_txt[num_err, 1] = Enums.Colors.Orange;
                        error_main_txt[num_err++, 2] = Enums.Colors.Black;
                    }

                    // Неисправность сенсора
                    if ((error_ext & (byte)Enums.IPDOTA_Errors.SENSOR_ERROR) != 0)
                    {
                        error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.IPDOTA_Errors.SENSOR_ERROR);
                        error_main_txt[num_err, 1] = Enums.Colors.Orange;
                        error_main_txt[num_err++, 2] = Enums.Colors.Black;
                    }

                    // Тревога сенсора
                    if ((error_ext & (byte)Enums.IPDOTA_Errors.SENSOR_ALARM) != 0)
                    {
                        error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.IPDOTA_Errors.SENSOR_ALARM);
                        error_main_txt[num_err, 1] = Enums.Colors.Orange;
                        error_main_txt[num_err++, 2] = Enums.Colors.Black;
                    }

                    // Неиспр.ик диода
                    if ((error_ext & (byte)Enums.IPDOTA_Errors.LED_ERROR) != 0)
                    {
                        error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.IPDOTA_Errors.LED_ERROR);
                        error_main_txt[num_err, 1] = Enums.Colors.Orange;
                        error_main_txt[num_err++, 2] = Enums.Colors.Black;
                    }

                    // Загрязнение
                    if (((error_main & (byte)Enums.DeviceErrors.ERROR_OTHER) != 0) && (error_ext_txt != null) && (error_ext_txt != "") && (error_ext_txt != "0%"))
                    {
                        error_main_txt[num_err, 0] = "Загрязнение: " + error_ext_txt;
                        error_main_txt[num_err, 1] = Enums.Colors.Orange;
                        error_main_txt[num_err++, 2] = Enums.Colors.Black;
                    }
                }

                // Only IPTMDA_0x08_0x09 gets these rows. Its alarm flags use the Red and White
                // pair; its fault flags use Orange and Black.
                if (this is IPTMDA_0x08_0x09)
                {
                    // Тревога температуры
                    if ((error_ext & (int)Enums.IPTMDA_Errors.S_ALARM) != 0)
                    {
                        error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.IPTMDA_Errors.S_ALARM);
                        error_main_txt[num_err, 1] = Enums.Colors.Red;
                        error_main_txt[num_err++, 2] = Enums.Colors.White;
                    }

                    // Тревога скорости нарастания температуры
                    if ((error_ext & (int)Enums.IPTMDA_Errors.R_ALARM) != 0)
                    {
                        error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.IPTMDA_Errors.R_ALARM);
                        error_main_txt[num_err, 1] = Enums.Colors.Red;
                        error_main_txt[num_err++, 2] = Enums.Colors.White;
                    }

                    // Тревога датчика задымления
                    if ((error_ext & (int)Enums.IPTMDA_Errors.SMOKE_ALARM) != 0)
                    {
                        error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.IPTMDA_Errors.SMOKE_ALARM);
                        error_main_txt[num_err, 1] = Enums.Colors.Red;
                        error_main_txt[num_err++, 2] = Enums.Colors.White;
                    }

                    // Неисправность датчика температуры
                    if ((error_ext & (int)Enums.IPTMDA_Errors.S_ERROR) != 0)
                    {
                        error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.IPTMDA_Errors.S_ERROR);
                        error_main_txt[num_err, 1] = Enums.Colors.Orange;
                        error_main_txt[num_err++, 2] = Enums.Colors.Black;
                    }

                    // Неисправность скорости нарастания температуры
                    if ((error_ext & (int)Enums.IPTMDA_Errors.R_ERROR) != 0)
                    {
                        error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.IPTMDA_Errors.R_ERROR);
                        error_main_txt[num_err, 1] = Enums.Colors.Orange;
                        error_main_txt[num_err++, 2] = Enums.Colors.Black;
                    }

                    // Неисправность датчика задымления
                    if ((error_ext & (int)Enums.IPTMDA_Errors.SMOKE_ERROR) != 0)
                    {
                        error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.IPTMDA_Errors.SMOKE_ERROR);
                        error_main_txt[num_err, 1] = Enums.Colors.Orange;
                        error_main_txt[num_err++, 2] = Enums.Colors.Black;
                    }
                }

                // The IPTMA fire flag is checked for both IPTMA classes without requiring
                // ERROR_OTHER, and uses the Orange and Black pair.
                if ((this is IPTMA_0x00_0x03) || (this is IPTMA_0x04_0xX))
                {
                    // Тревога
                    if ((error_ext & (int)Enums.IPTMA_Errors.IN_FIRE) != 0)
                    {
                        error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.IPTMA_Errors.IN_FIRE);
                        error_main_txt[num_err, 1] = Enums.Colors.Orange;
                        error_main_txt[num_err++, 2] = Enums.Colors.Black;
                    }
                }

                // The IPRA comparator row needs both the class IPRA_0x09_0x0A and the ERROR_OTHER
                // bit in error_main.
                if ((this is IPRA_0x09_0x0A) && ((error_main & (byte)Enums.DeviceErrors.ERROR_OTHER) != 0))
                {
                    if ((error_ext & (int)Enums.IPRA_Errors.COMPARATOR) != 0)
                    {
                        error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.IPRA_Errors.COMPARATOR);
                        error_main_txt[num_err, 1] = Enums.Colors.Orange;
                        error_main_txt[num_err++, 2] = Enums.Colors.Black;
                    }
                }

                // BKA rows are added only when ERROR_OTHER is set. Within them the two subline
                // alarm flags use Red with Black; the rest use Orange with Black.
                if ((this is BKA_0x0D_0x0E) || (this is BKA_0x00_0x0C))
                {
                    if ((error_main & (byte)Enums.DeviceErrors.ERROR_OTHER) != 0)
                    {
                        // Запуск
                        if ((error_ext & (int)Enums.BKA_Errors.BKA_RUN) != 0)
                        {
                            error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.BKA_Errors.BKA_RUN);
                            error_main_txt[num_err, 1] = Enums.Colors.Orange;
                            error_main_txt[num_err++, 2] = Enums.Colors.Black;
                        }

                        // Ошибка
                        if ((error_ext & (int)Enums.BKA_Errors.BKA_ERROR) != 0)
                        {
                            error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.BKA_Errors.BKA_ERROR);
                            error_main_txt[num_err, 1] = Enums.Colors.Orange;
                            error_main_txt[num_err++, 2] = Enums.Colors.Black;
                        }

                        // Обрыв цепи управления
                        if ((error_ext & (int)Enums.BKA_Errors.BKA_BREAK) != 0)
                        {
                            error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.BKA_Errors.BKA_BREAK);
                            error_main_txt[num_err, 1] = Enums.Colors.Orange;
                            error_main_txt[num_err++, 2] = Enums.Colors.Black;
                        }

                        // Подлиния шл.1
                        // КЗ
                        if ((error_ext & (int)Enums.BKA_Errors.SUBLINE1_SHORT) != 0)
                        {
                            error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.BKA_Errors.SUBLINE1_SHORT);
                            error_main_txt[num_err, 1] = Enums.Colors.Orange;
                            error_main_txt[num_err++, 2] = Enums.Colors.Black;
                        }

                        // Тревога
                        if ((error_ext & (int)Enums.BKA_Errors.SUBLINE1_ALARM) != 0)
                        {
                            error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.BKA_Errors.SUBLINE1_ALARM);
                            error_main_txt[num_err, 1] = Enums.Colors.Red;
                            error_main_txt[num_err++, 2] = Enums.Colors.Black;
                        }

                        // Обрыв
                        if ((error_ext & (int)Enums.BKA_Errors.SUBLINE1_BREAK) != 0)
                        {
                            error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.BKA_Errors.SUBLINE1_BREAK);
                            error_main_txt[num_err, 1] = Enums.Colors.Orange;
                            error_main_txt[num_err++, 2] = Enums.Colors.Black;
                        }

                        // Подлиния шл.2
                        // КЗ
                        if ((error_ext & (int)Enums.BKA_Errors.SUBLINE2_SHORT) != 0)
                        {
                            error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.BKA_Errors.SUBLINE2_SHORT);
                            error_main_txt[num_err, 1] = Enums.Colors.Orange;
                            error_main_txt[num_err++, 2] = Enums.Colors.Black;
                        }

                        // Тревога
                        if ((error_ext & (int)Enums.BKA_Errors.SUBLINE2_ALARM) != 0)
                        {
                            error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.BKA_Errors.SUBLINE2_ALARM);
                            error_main_txt[num_err, 1] = Enums.Colors.Red;
                            error_main_txt[num_err++, 2] = Enums.Colors.Black;
                        }

                        // Обрыв
                        if ((error_ext & (int)Enums.BKA_Errors.SUBLINE2_BREAK) != 0)
                        {
                            error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.BKA_Errors.SUBLINE2_BREAK);
                            error_main_txt[num_err, 1] = Enums.Colors.Orange;
                            error_main_txt[num_err++, 2] = Enums.Colors.Black;
                        }
                    }
                }

                // BSA rows are added only when ERROR_OTHER is set. They cover a comparator flag
                // and, for a general subline plus sublines 1 to 4, one short, alarm and break flag
                // each. Alarms use Red with White; the others use Orange with Black.
                if ((this is BSA_0x00_0x0A) || (this is BSA_0x0B) || (this is BSA_0x0C_0x0D))
                {
                    if ((error_main & (byte)Enums.DeviceErrors.ERROR_OTHER) != 0)
                    {
                        // Компаратор
                        if ((error_ext & (int)Enums.BSA_Errors.COMPARATOR) != 0)
                        {
                            error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.BSA_Errors.COMPARATOR);
                            error_main_txt[num_err, 1] = Enums.Colors.Orange;
                            error_main_txt[num_err++, 2] = Enums.Colors.Black;
                        }

                        // Подлиния
                        // К.З.
                        if ((error_ext & (int)Enums.BSA_Errors.SUBLINE_SHORT) != 0)
                        {
                            error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.BSA_Errors.SUBLINE_SHORT);
                            error_main_txt[num_err, 1] = Enums.Colors.Orange;
                            error_main_txt[num_err++, 2] = Enums.Colors.Black;
                        }

                        // Тревога
                        if ((error_ext & (int)Enums.BSA_Errors.SUBLINE_ALARM) != 0)
                        {
                            error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.BSA_Errors.SUBLINE_ALARM);
                            error_main_txt[num_err, 1] = Enums.Colors.Red;
                            error_main_txt[num_err++, 2] = Enums.Colors.White;
                        }

                        // Обрыв
                        if ((error_ext & (int)Enums.BSA_Errors.SUBLINE_BREAK) != 0)
                        {
                            error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.BSA_Errors.SUBLINE_BREAK);
                            error_main_txt[num_err, 1] = Enums.Colors.Orange;
                            error_main_txt[num_err++, 2] = Enums.Colors.Black;
                        }

                        // Подлиния шл.1
                        // К.З.
                        if ((error_ext & (int)Enums.BSA_Errors.SUBLINE1_SHORT) != 0)
                        {
                            error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.BSA_Errors.SUBLINE1_SHORT);
                            error_main_txt[num_err, 1] = Enums.Colors.Orange;
                            error_main_txt[num_err++, 2] = Enums.Colors.Black;
                        }

                        // Тревога
                        if ((error_ext & (int)Enums.BSA_Errors.SUBLINE1_ALARM) != 0)
                        {
                            error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.BSA_Errors.SUBLINE1_ALARM);
                            error_main_txt[num_err, 1] = Enums.Colors.Red;
                            error_main_txt[num_err++, 2] = Enums.Colors.White;
                        }

                        // Обрыв
                        if ((error_ext & (int)Enums.BSA_Errors.SUBLINE1_BREAK) != 0)
                        {
                            error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.BSA_Errors.SUBLINE1_BREAK);
                            error_main_txt[num_err, 1] = Enums.Colors.Orange;
                            error_main_txt[num_err++, 2] = Enums.Colors.Black;
                        }

                        // Подлиния шл.2
                        // К.З.
                        if ((error_ext & (int)Enums.BSA_Errors.SUBLINE2_SHORT) != 0)
                        {
                            error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.BSA_Errors.SUBLINE2_SHORT);
                            error_main_txt[num_err, 1] = Enums.Colors.Orange;
                            error_main_txt[num_err++, 2] = Enums.Colors.Black;
                        }

                        // Тревога
                        if ((error_ext & (int)Enums.BSA_Errors.SUBLINE2_ALARM) != 0)
                        {
                            error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.BSA_Errors.SUBLINE2_ALARM);
                            error_main_txt[num_err, 1] = Enums.Colors.Red;
                            error_main_txt[num_err++, 2] = Enums.Colors.White;
                        }

                        // Обрыв
                        if ((error_ext & (int)Enums.BSA_Errors.SUBLINE2_BREAK) != 0)
                        {
                            error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.BSA_Errors.SUBLINE2_BREAK);
                            error_main_txt[num_err, 1] = Enums.Colors.Orange;
                            error_main_txt[num_err++, 2] = Enums.Colors.Black;
                        }

                        // Подлиния шл.3
                        // К.З.
                        if ((error_ext & (int)Enums.BSA_Errors.SUBLINE3_SHORT) != 0)
                        {
                            error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.BSA_Errors.SUBLINE3_SHORT);
                            error_main_txt[num_err, 1] = Enums.Colors.Orange;
                            error_main_txt[num_err++, 2] = Enums.Colors.Black;
                        }

                        // Тревога
                        if ((error_ext & (int)Enums.BSA_Errors.SUBLINE3_ALARM) != 0)
                        {
                            error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.BSA_Errors.SUBLINE3_ALARM);
                            error_main_txt[num_err, 1] = Enums.Colors.Red;
                            error_main_txt[num_err++, 2] = Enums.Colors.White;
                        }

                        // Обрыв
                        if ((error_ext & (int)Enums.BSA_Errors.SUBLINE3_BREAK) != 0)
                        {
                            error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.BSA_Errors.SUBLINE3_BREAK);
                            error_main_txt[num_err, 1] = Enums.Colors.Orange;
                            error_main_txt[num_err++, 2] = Enums.Colors.Black;
                        }

                        // Подлиния шл.4
                        // К.З.
                        if ((error_ext & (int)Enums.BSA_Errors.SUBLINE4_SHORT) != 0)
                        {
                            error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.BSA_Errors.SUBLINE4_SHORT);
                            error_main_txt[num_err, 1] = Enums.Colors.Orange;
                            error_main_txt[num_err++, 2] = Enums.Colors.Black;
                        }

                        // Тревога
                        if ((error_ext & (int)Enums.BSA_Errors.SUBLINE4_ALARM) != 0)
                        {
                            error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.BSA_Errors.SUBLINE4_ALARM);
                            error_main_txt[num_err, 1] = Enums.Colors.Red;
                            error_main_txt[num_err++, 2] = Enums.Colors.White;
                        }

                        // Обрыв
                        if ((error_ext & (int)Enums.BSA_Errors.SUBLINE4_BREAK) != 0)
                        {
                            error_main_txt[num_err, 0] = GetFullStringNameParameters(Enums.BSA_Errors.SUBLINE4_BREAK);
                            error_main_txt[num_err, 1] = Enums.Colors.Orange;
                            error_main_txt[num_err++, 2] = Enums.Colors.Black;
                        }
                    }
                }

                // BPKPA rows build their text from Enums.StringNames instead of
                // GetFullStringNameParameters, joining an output name and a state with ": ". This
                // is the only block that reports normal states, in Green with White. Example: the
                // SUBLINE1_NORMA bit gives Out1 + ": " + Norma.
                if ((this is BPKPA_0x0x) && ((error_main & (byte)Enums.DeviceErrors.ERROR_OTHER) != 0))
                {
                    if ((error_ext & (int)Enums.BPKPA_Errors.BPKPA_RUN) != 0)
                    {
                        error_main_txt[num_err, 0] = Enums.StringNames.Activetes_full;
                        error_main_txt[num_err, 1] = Enums.Colors.Red;
                        error_main_txt[num_err++, 2] = Enums.Colors.Black;
                    }
                    if ((error_ext & (int)Enums.BPKPA_Errors.BPKPA_SHORT) != 0)
                    {
                        error_main_txt[num_err, 0] = Enums.StringNames.Kz_full;
                        error_main_txt[num_err, 1] = Enums.Colors.Orange;
                        error_main_txt[num_err++, 2] = Enums.Colors.Black;
                    }
                    if ((error_ext & (int)Enums.BPKPA_Errors.BPKPA_BREAK) != 0)
                    {
                        error_main_txt[num_err, 0] = Enums.StringNames.Break_;
                        error_main_txt[num_err, 1] = Enums.Colors.Orange;
                        error_main_txt[num_err++, 2] = Enums.Colors.Black;
                    }
                    if ((error_ext & (int)Enums.BPKPA_Errors.SUBLINE1_NORMA) != 0)
                    {
                        error_main_txt[num_err, 0] = Enums.StringNames.Out1 + ": " + Enums.StringNames.Norma;
                        error_main_txt[num_err, 1] = Enums.Colors.Green;
                        error_main_txt[num_err++, 2] = Enums.Colors.White;
                    }
                    if ((error_ext & (int)Enums.BPKPA_Errors.SUBLINE1_SHORT) != 0)
                    {
                        error_main_txt[num_err, 0] = Enums.StringNames.Out1 + ": " + Enums.StringNames.kz;
                        error_main_txt[num_err, 1] = Enums.Colors.Orange;
                        error_main_txt[num_err++, 2] = Enums.Colors.Black;
                    }
                    if ((error_ext & (int)Enums.BPKPA_Errors.SUBLINE1_ALARM) != 0)
                    {
                        error_main_txt[num_err, 0] = Enums.StringNames.Out1 + ": " + Enums.StringNames.Alarm;
                        error_main_txt[num_err, 1] = Enums.Colors.Red;
                        error_main_txt[num_err++, 2] = Enums.Colors.Black;
                    }
                    if ((error_ext & (int)Enums.BPKPA_Errors.SUBLINE1_BREAK) != 0)
                    {
                        error_main_txt[num_err, 0] = Enums.StringNames.Out1 + ": " + Enums.StringNames.Break_;
                        error_main_txt[num_err, 1] = Enums.Colors.Orange;
                        error_main_txt[num_err++, 2] = Enums.Colors.Black;
                    }
                    if ((error_ext & (int)Enums.BPKPA_Errors.SUBLINE2_NORMA) != 0)
                    {
                        error_main_txt[num_err, 0] = Enums.StringNames.Out2 + ": " + Enums.StringNames.Norma;
                        error_main_txt[num_err, 1] = Enums.Colors.Green;
                        error_main_txt[num_err++, 2] = Enums.Colors.White;
                    }
                    if ((error_ext & (int)Enums.BPKPA_Errors.SUBLINE2_SHORT) != 0)
                    {
                        error_main_txt[num_err, 0] = Enums.StringNames.Out2 + ": " + Enums.StringNames.kz;
                        error_main_txt[num_err, 1] = Enums.Colors.Orange;
                        error_main_txt[num_err++, 2] = Enums.Colors.Black;
                    }
                    if ((error_ext & (int)Enums.BPKPA_Errors.SUBLINE2_ALARM) != 0)
                    {
                        error_main_txt[num_err, 0] = Enums.StringNames.Out2 + ": " + Enums.StringNames.Alarm;
                        error_main_txt[num_err, 1] = Enums.Colors.Red;
                        error_main_txt[num_err++, 2] = Enums.Colors.Black;
                    }
                    if ((error_ext & (int)Enums.BPKPA_Errors.SUBLINE2_BREAK) != 0)
                    {
                        error_main_txt[num_err, 0] = Enums.StringNames.Out2 + ": " + Enums.StringNames.Break_;
                        error_main_txt[num_err, 1] = Enums.Colors.Orange;
                        error_main_txt[num_err++, 2] = Enums.Colors.Black;
                    }

                    // Power fault rows put " 1: " or " 2: " between StringNames.power and the
                    // error text.
                    if ((error_ext & (int)Enums.BPKPA_Errors.SUBLINE1_PWRERROR) != 0)
                    {
                        error_main_txt[num_err, 0] = Enums.StringNames.power + " 1: " + Enums.StringNames.Error;
                        error_main_txt[num_err, 1] = Enums.Colors.Orange;
                        error_main_txt[num_err++, 2] = Enums.Colors.Black;
                    }
                    
                    if ((error_ext & (int)Enums.BPKPA_Errors.SUBLINE2_PWRERROR) != 0)
                    {
                        error_main_txt[num_err, 0] = Enums.StringNames.power + " 2: " + Enums.StringNames.Error;
                        error_main_txt[num_err, 1] = Enums.Colors.Orange;
                        error_main_txt[num_err++, 2] = Enums.Colors.Black;
                    }

                    if ((error_ext & (int)Enums.BPKPA_Errors.BPKPA_OPENED) != 0)
                    {
                        error_main_txt[num_err, 0] = Enums.StringNames.Open_block;
                        error_main_txt[num_err, 1] = Enums.Colors.Orange;
                        error_main_txt[num_err++, 2] = Enums.Colors.Black;
                    }

                    // The test-button row joins State_btn_test and Activetes_full with a single
                    // space.
                    if ((error_ext & (int)Enums.BPKPA_Errors.BPKPA_TEST) != 0)
                    {
                        error_main_txt[num_err, 0] = Enums.StringNames.State_btn_test + " " + Enums.StringNames.Activetes_full;
                        error_main_txt[num_err, 1] = Enums.Colors.Orange;
                        error_main_txt[num_err++, 2] = Enums.Colors.Black;
                    }

                }
            }

            // Returns the field itself, so the next call clears and overwrites what the caller
            // holds.
            return error_main_txt;
        }
        
        /// <summary>
        /// Maps a boxed enum value to its display text by testing its runtime enum type; any type
        /// or value without a case returns the empty string. Because it is static it needs no
        /// instance, and GetMainErrorString uses it for most of its labels.
        /// </summary>
        public static string GetFullStringNameParameters(object _indata)
        {
            string ret = "";

            // The Menu_items test stands apart from the else-if chain below, but a boxed value has
            // only one runtime type, so at most one branch assigns ret.
            if (_indata is Enums.Menu_items)
            {
                switch ((Enums.Menu_items)_indata)
                {
                    case Enums.Menu_items.MENU_MAIN:
                        ret = "Главное";
                        break;
                    case Enums.Menu_items.MENU_PROGON:
                        ret = "Прогон";
                        break;
                    case Enums.Menu_items.MENU_SEARCH:
                        ret = "Сервис";
                        break;
                    case Enums.Menu_items.MENU_DIAGNOSTIC:
                        ret = "Диагностика";
                        break;
                    case Enums.Menu_items.MENU_ADDRESS:
                        ret = "Адрес";
                        break;
                    case Enums.Menu_items.MENU_TEST:
                        ret = "Тест";
                        break;
                    case Enums.Menu_items.MENU_OPTIONS:
                        ret = "Настройки";
                        break;
                    case Enums.Menu_items.MENU_ABOUT:
                        ret = "О программе";
                        break;
                    case Enums.Menu_items.MENU_SERVICE:
                        ret = "Сервис";
                        break;
                    case Enums.Menu_items.MENU_TOPOLOGIC:
                        ret = "Топология";
                        break;

                }
            }

            // DeviceErrors has texts only for the isolator and EEPROM flags; other members, such
            // as ERROR_OTHER, fall through to the empty string.
            if (_indata is Enums.DeviceErrors)
            {

                switch ((Enums.DeviceErrors)_indata)
                {
                    case Enums.DeviceErrors.ERROR_ISO:
                        ret = "Размыкание изолятора";
                        break;
                    case Enums.DeviceErrors.ERROR_ISO_PR:
                        ret = "Пр. разм. изолятора";
                        break;
                    case Enums.DeviceErrors.ERROR_EEPROM:
                        ret = "Ошибка EEPROM";
                        break;
                    case Enums.DeviceErrors.ERROR_EEPROM2:
                        ret = "Ошибка EEPROM_2";
                        break;

                }
            }
            else if (_indata is Enums.BKA_Errors)
            {
                // Covers normal as well as fault states, for the unit itself and for its two
                // sublines.
                switch ((Enums.BKA_Errors)_indata)
                {
                    case Enums.BKA_Errors.BKA_NORMA:
                        ret = "Сост. БКА: Норма";
                        break;
                    case Enums.BKA_Errors.BKA_RUN:
                        ret = "Сост. БКА: Запуск";
                        break;
                    case Enums.BKA_Errors.BKA_ERROR:
                        ret = "Сост. БКА: Ошибка";
                        break;
                    case Enums.BKA_Errors.BKA_BREAK:
                        ret = "Сост. БКА: Обрыв цепи управления";
                        break;
                    case Enums.BKA_Errors.SUBLINE1_NORMA:
                        ret = "Сост. Шл1: Норма";
                        break;
                    case Enums.BKA_Errors.SUBLINE1_SHORT:
                        ret = "Сост. Шл1: К.З.";
                        break;
                    case Enums.BKA_Errors.SUBLINE1_ALARM:
                        ret = "Сост. Шл1: Тревога";
                        break;
                    case Enums.BKA_Errors.SUBLINE1_BREAK:
                        ret = "Сост. Шл1: Обрыв";
                        break;
                    case Enums.BKA_Errors.SUBLINE2_NORMA:
                        ret = "Сост. Шл2: Норма";
                        break;
                    case Enums.BKA_Errors.SUBLINE2_SHORT:
                        ret = "Сост. Шл2: К.З.";
                        break;
                    case Enums.BKA_Errors.SUBLINE2_ALARM:
                        ret = "Сост. Шл2: Тревога";
                        break;
                    case Enums.BKA_Errors.SUBLINE2_BREAK:
                        ret = "Сост. Шл2: Обрыв";
                        break;

                }
            }
            else if (_indata is Enums.BSA_Errors)
            {
                // Covers the comparator and the normal, short, alarm and break states of a general
                // subline and of sublines 1 to 4.
                switch ((Enums.BSA_Errors)_indata)
                {
                    case Enums.BSA_Errors.COMPARATOR:
                        ret = "Компаратор: Активен";
                        break;
                    case Enums.BSA_Errors.SUBLINE_NORMA:
                        ret = "Сост. Шл: Норма";
                        break;
                    case Enums.BSA_Errors.SUBLINE_SHORT:
                        ret = "Сост. Шл: К.З.";
                        break;
                    case Enums.BSA_Errors.SUBLINE_ALARM:
                        ret = "Сост. Шл: Тревога";
                        break;
                    case Enums.BSA_Errors.SUBLINE_BREAK:
                        ret = "Сост. Шл: Обрыв";
                        break;
                    case Enums.BSA_Errors.SUBLINE1_NORMA:
                        ret = "Сост. Шл1: Норма";
                        break;
                    case Enums.BSA_Errors.SUBLINE1_SHORT:
                        ret = "Сост. Шл1: К.З.";
                        break;
                    case Enums.BSA_Errors.SUBLINE1_ALARM:
                        ret = "Сост. Шл1: Тревога";
                        break;
                    case Enums.BSA_Errors.SUBLINE1_BREAK:
                        ret = "Сост. Шл1: Обрыв";
                        break;
                    case Enums.BSA_Errors.SUBLINE2_NORMA:
                        ret = "Сост. Шл2: Норма";
                        break;
                    case Enums.BSA_Errors.SUBLINE2_SHORT:
                        ret = "Сост. Шл2: К.З.";
                        break;
                    case Enums.BSA_Errors.SUBLINE2_ALARM:
                        ret = "Сост. Шл2: Тревога";
                        break;
                    case Enums.BSA_Errors.SUBLINE2_BREAK:
                        ret = "Сост. Шл2: Обрыв";
                        break;
                    case Enums.BSA_Errors.SUBLINE3_NORMA:
                        ret = "Сост. Шл3: Норма";
                        break;
                    case Enums.BSA_Errors.SUBLINE3_SHORT:
                        ret = "Сост. Шл3: К.З.";
                        break;
                    case Enums.BSA_Errors.SUBLINE3_ALARM:
                        ret = "Сост. Шл3: Тревога";
                        break;
                    case Enums.BSA_Errors.SUBLINE3_BREAK:
                        ret = "Сост. Шл3: Обрыв";
                        break;
                    case Enums.BSA_Errors.SUBLINE4_NORMA:
                        ret = "Сост. Шл4: Норма";
                        break;
                    case Enums.BSA_Errors.SUBLINE4_SHORT:
                        ret = "Сост. Шл4: К.З.";
                        break;
                    case Enums.BSA_Errors.SUBLINE4_ALARM:
                        ret = "Сост. Шл4: Тревога";
                        break;
                    case Enums.BSA_Errors.SUBLINE4_BREAK:
                        ret = "Сост. Шл4: Обрыв";
                        break;
                }
            }
            else if (_indata is Enums.IPDOTA_Errors)
            {
                // These last four branches switch on the value as int, with each case label cast
                // to int so the labels match.
                switch ((int)_indata)
                {
                    case (int)Enums.IPDOTA_Errors.SMOKE_IN_CAM:
                        ret = "Дым в камере";
                        break;
                    case (int)Enums.IPDOTA_Errors.INFECTED_CAM:
                        // The INFECTED_CAM text ends with ": " so a value can follow;
                        // GetMainErrorString writes its own literal "Загрязнение: " prefix instead
                        // of calling this.
                        ret = "Загрязнение: ";
                        break;
                    case (int)Enums.IPDOTA_Errors.SENSOR_ALARM:
                        ret = "Тревога сенсора";
                        break;
                    case (int)Enums.IPDOTA_Errors.SENSOR_ERROR:
                        ret = "Неисправность сенсора";
                        break;
                    case (int)Enums.IPDOTA_Errors.LED_ERROR:
                        ret = "Неиспр.ик диода";
                        break;
                }
            }
            else if (_indata is Enums.IPRA_Errors)
            {
                switch ((int)_indata)
                {
                    case (int)Enums.IPRA_Errors.COMPARATOR:
                        ret = "Компаратор: Ошибка";
                        break;
                }
            }
            else if (_indata is Enums.IPTMDA_Errors)
            {
                switch ((int)_indata)
                {
                    case (int)Enums.IPTMDA_Errors.S_ALARM:
                        ret = "Темп.П: Тревога";
                        break;
                    case (int)Enums.IPTMDA_Errors.R_ALARM:
                        ret = "Темп.Д: Тревога";
                        break;
                    case (int)Enums.IPTMDA_Errors.SMOKE_ALARM:
                        ret = "Дым: Тревога";
                        break;
                    case (int)Enums.IPTMDA_Errors.S_ERROR:
                        ret = "Темп.П: Отказ";
                        break;
                    case (int)Enums.IPTMDA_Errors.R_ERROR:
                        ret = "Темп.Д: Отказ";
                        break;
                    case (int)Enums.IPTMDA_Errors.SMOKE_ERROR:
                        ret = "Дым: Отказ";
                        break;
                }
            }
            else if (_indata is Enums.IPTMA_Errors)
            {
                switch ((int)_indata)
                {
                    case (int)Enums.IPTMA_Errors.IN_FIRE:
                        ret = "Сост.: ПОЖАР!";
                        break;
                }
            }

            // Empty when nothing matched, and never null, since every assignment is a non-null
            // literal.
            return ret;
        }
    }
}
