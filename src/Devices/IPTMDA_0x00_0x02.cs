/*
 * Builds a device model from a generic detector record by copying the identity fields, at most
 * four status bytes and at most six EEPROM bytes. It selects variable-length read commands and a
 * CRC-checked EEPROM write. Its three update methods are empty, so no error flags, graph values or
 * diagnostic rows are derived for this model.
 */
using System;

namespace Devices
{
    class IPTMDA_0x00_0x02: DetectorGeneric
    {
        public IPTMDA_0x00_0x02 (DetectorGeneric _data)
        {
            Address = _data.GetAddress ();
            Type = _data.GetTypeDevice ();
            Revision = _data.GetRevision ();
            State = _data.GetState ();
            Line = _data.GetLine (false);
            Priznak = _data.GetPriznak (false);
            Status = _data.GetStatus (false);
            EEPROM = new byte[6];
            stID = new byte[4];
            var x = _data.GetStID ();
            // Extra input bytes are dropped and missing ones stay zero.
            if (x != null)
                for (int i = 0; i < x.Length; i++)
                    if (i < stID.Length)
                        stID[i] = x[i];

            x = _data.GetEEPROM ();
            if (x != null)
                for (int i = 0; i < x.Length; i++)
                    if (i < EEPROM.Length)
                        EEPROM[i] = x[i];

            fragment_type = Enums.Fragment_Type.FRAGMENT_IPTMA_0x00_0x03;
            write_eeprom_type = Enums.EEPROM_cmd.WRITE_EEPROM_X_CRC;
            read_eeprom_type = Enums.EEPROM_cmd.READ_EEPROM_x;
            read_id_type = Enums.StID_cmd.READ_STID_x;

            unaddresed_support = true;

            name_full = "Тепловой";
            name_small = "ИПТМА";
            name = "Т";
            buttons = 10;
        }

        public void UpdEEPROM ()
        {  }

        public void UpdStID ()
        {  }

        public void UpdGraficInfo ()
        {  }
    }
}
