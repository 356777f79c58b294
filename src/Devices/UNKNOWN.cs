/*
 * Builds a minimal device model from a generic detector record. It copies the identity fields and
 * at most two status bytes, keeps no EEPROM buffer, and sets both EEPROM commands to NULL. Its
 * fixed names and a note that no extra data exist are the only information it shows.
 */
using System;

namespace Devices
{
    class UNKNOWN : DetectorGeneric
    {
        public UNKNOWN(DetectorGeneric _data)
        {
            Address = _data.GetAddress ();
            Type = _data.GetTypeDevice ();
            Revision = _data.GetRevision ();
            State = _data.GetState ();
            Line = _data.GetLine (false);
            Priznak = _data.GetPriznak (false);
            Status = _data.GetStatus (false);
            EEPROM = null;
            stID = new byte[2];

            fragment_type = Enums.Fragment_Type.FRAGMENT_UNKNOWN;
            write_eeprom_type = Enums.EEPROM_cmd.NULL;
            read_eeprom_type = Enums.EEPROM_cmd.NULL;

            name_full = "Не определено";
            name_small = "Неиз.";
            name = "Н";
            buttons = 10;
            var x = _data.GetStID ();
            if (x != null)
                for (int i = 0; i < x.Length; i++)
                    if (i < stID.Length)
                        stID[i] = x[i];

            info_main_diagnostic = "Дополнительные данные отсутствуют";
        }
    }
}
