/*
 * Builds a device model from a generic detector record and turns its raw bytes into error flags,
 * graph values and diagnostic text rows. The constructor copies the identity fields, at most four
 * status bytes and at most six EEPROM bytes, and leaves zeros where the input is shorter.
 * UpdEEPROM runs UpdErrors, UpdGraficInfo and GetDiagnosticData in that order. All three read
 * stID[3] as the current raw value and EEPROM[2] as the level it is compared against. UpdStID
 * recomputes only the error flags.
 */
using System;

namespace Devices
{
    class IPTMA_0x00_0x03 : DetectorGeneric
    {
        public IPTMA_0x00_0x03 (DetectorGeneric _data)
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
            // Input bytes beyond the fixed buffer length are dropped and missing ones stay zero,
            // so a two-byte status array leaves stID[2] and stID[3] at 0, and a null array leaves
            // the whole buffer zeroed.
            var x = _data.GetStID ();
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
            write_eeprom_type = Enums.EEPROM_cmd.WRITE_EEPROM_6;
            read_eeprom_type = Enums.EEPROM_cmd.READ_EEPROM_6;
            read_id_type = Enums.StID_cmd.READ_STID_4;

            name_full = "Тепловой";
            name_small = "ИПТМА";
            name = "Т";
            buttons = 10;

            unaddresed_support = true;
            haveDiagMain = true;

            Autodetect = true;

            // UpdGraficInfo fills all six numeric markers and overwrites the leading entries of
            // both parameter-string arrays, so these initial texts show only until the first
            // UpdEEPROM.
            DiagMainParams = new float[6];
            DiagMainNameString = new string[] { "T", "T, RAW", "T, °C" };
            DiagMainParamsString = new string[] { "Min", "Max", "0", "27", "" };
            DiagMainParamsSourceString = new string[] { "Min", "Max", "0", "27", "" };
            DiagMainPoints = new bool[] { false, false, false, false, false, false };
        }

        /// <summary>
        /// Call this after EEPROM data changes: it sets the errors first, then the graph values,
        /// then the text rows, each reading the current stID and EEPROM buffers.
        /// </summary>
        public void UpdEEPROM ()
        {
            UpdErrors ();
            UpdGraficInfo ();
            GetDiagnosticData ();
        }

        public void UpdStID ()
        {
            if (stID != null)
                UpdErrors ();
        }

        public void UpdGraficInfo ()
        {
            // The raw byte stID[3] serves as both value and source; the second string is whatever
            // Get_TempMapNote returns for that byte.
            DiagMainValue = stID[3];
            DiagMainValueSource = stID[3];
            DiagMainValueString = stID[3].ToString ();
            DiagMainValueString2 = General.Device.Get_TempMapNote (stID[3]).ToString ();

            // Markers 0 and 1 fix the scale at 0 to 27 raw units, and marker 3 carries the
            // EEPROM[2] level, so a level byte of 20 is drawn at 20 on that scale.
            DiagMainParams[0] = 0;
            DiagMainParams[1] = 27;
            DiagMainParams[2] = 0;
            DiagMainParams[3] = EEPROM[2];
            DiagMainParams[4] = 0;
            DiagMainParams[5] = 0;

            DiagMainParamsString[0] = General.Device.Get_TempMapNote (0).ToString ();
            DiagMainParamsString[1] = General.Device.Get_TempMapNote (27).ToString ();
            DiagMainParamsString[2] = "";
            DiagMainParamsString[3] = General.Device.Get_TempMapNote (EEPROM[2]).ToString ();

            DiagMainParamsSourceString[0] = "0";
            DiagMainParamsSourceString[1] = "27";
            DiagMainParamsSourceString[2] = "";
            DiagMainParamsSourceString[3] = EEPROM[2].ToString ();
            DiagMainParamsSourceString[4] = "";
        }

        public void UpdErrors ()
        {
            if ((stID == null))
                return;

            // Both masks restart from zero on every call, so a flag clears as soon as the bit that
            // raised it clears.
            error_main = 0;
            error_ext = 0;

            // Bit 4 of stID[1] sets 0x04 in error_main. error_ext gets 0x01 whenever stID[3] is at
            // or above EEPROM[2]: 27 against 27 sets it, 26 does not. In the st_Normal state that
            // flag also raises 0x10 in error_main.
            if (stID.Length > 1)
            {
                // Анализ основных ошибок
                // КЗ
                error_main |= (stID[1] >> 4 & 1) != 0 ? 0x04 : 0;

                // Анализ доп. ошибок
                // Если температура выше заданного порога
                error_ext |= stID[3] < EEPROM[2] ? 0x00 : 0x01;

                // Анализ ошибок по слою 1
                if ((State == Enums.StateDevice.st_Normal) && (error_ext != 0))
                    error_main |= 0x10;
            }
        }

        /// <summary>
        /// Fills three rows of six columns in diag_list_txt and ends the list with a null label in
        /// column 0 of the next row. Column 2 holds the raw byte and column 1 the mapped text where
        /// there is one.
        /// </summary>
        void GetDiagnosticData ()
        {
            int i = 0;
            diag_list_txt[i, 0] = Enums.StringNames.Current_lvl_zero;
            diag_list_txt[i, 1] = null;
            diag_list_txt[i, 2] = stID[2].ToString ();
            diag_list_txt[i, 3] = ", °C";
            diag_list_txt[i, 4] = "";
            diag_list_txt[i++, 5] = "";

            diag_list_txt[i, 0] = Enums.StringNames.Current_temp;
            diag_list_txt[i, 1] = General.Device.Get_TempMapNote (stID[3]).ToString ();
            diag_list_txt[i, 2] = stID[3].ToString ();
            diag_list_txt[i, 3] = ", °C";
            diag_list_txt[i, 4] = "";
            diag_list_txt[i++, 5] = "";

            diag_list_txt[i, 0] = Enums.StringNames.Lvl_alarm;
            diag_list_txt[i, 1] = General.Device.Get_TempMapNote (EEPROM[2]).ToString ();
            diag_list_txt[i, 2] = EEPROM[2].ToString ();
            diag_list_txt[i, 3] = ", °C";
            diag_list_txt[i, 4] = "";
            diag_list_txt[i++, 5] = "";

            diag_list_txt[i, 0] = null;
        }
    }
}
