/*
 * Builds a device model from a generic detector record and interprets its eight status bytes and
 * sixteen EEPROM bytes. UpdStID derives the error masks from the flag byte stID[1] and stores
 * stID[6] in Temperature. UpdEEPROM refreshes the graph values and the diagnostic rows. Those read
 * stID[4] as the current raw temperature, EEPROM[4] as the alarm level, and EEPROM[6] and
 * EEPROM[10] through GetTLong for the speed row.
 */
namespace Devices
{
    class IPTMDA_0x03_0x07 : DetectorGeneric
    {
        public IPTMDA_0x03_0x07 (DetectorGeneric _data)
        {
            Address = _data.GetAddress ();
            Type = _data.GetTypeDevice ();
            Revision = _data.GetRevision ();
            State = _data.GetState ();
            Line = _data.GetLine (false);
            Priznak = _data.GetPriznak (false);
            Status = _data.GetStatus (false);
            // Input longer than these buffers is truncated and shorter input is zero-padded, so
            // reads up to stID[6] and EEPROM[10] stay in range even for short records.
            EEPROM = new byte[16];
            stID = new byte[8];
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

            fragment_type = Enums.Fragment_Type.FRAGMENT_IPTMDA_0x03_0x07;
            write_eeprom_type = Enums.EEPROM_cmd.WRITE_EEPROM_X_CRC;
            read_eeprom_type = Enums.EEPROM_cmd.READ_EEPROM_x;
            read_id_type = Enums.StID_cmd.READ_STID_x;

            name_full = "Тепловой";
            name_small = "ИПТМА";
            name = "Т";
            unaddresed_support = true;
            buttons = 10;

            haveDiagMain = true;

            DiagMainParams = new float[6];
            DiagMainNameString = new string[] { "Ts", "Ts, RAW", "Ts, °C" };
            DiagMainParamsString = new string[] { "", "127", "0", "57", "" };
            DiagMainParamsSourceString = new string[] { "Min", "Max", "0", "0,1", "" };
            DiagMainPoints = new bool[] { false, false, false, false, false, false };
        }

        public void UpdEEPROM ()
        {
            UpdGraficInfo ();
            GetDiagnosticData ();
        }

        public void UpdStID ()
        {
            if (stID != null)
            {
                UpdErrors ();
                // Temperature takes the raw stID[6] byte, the same byte GetDiagnosticData shows as
                // the speed value.
                Temperature = stID[6];
            }
        }

        /// <summary>
        /// Graph values use raw units from 0 to 255, with marker 3 at the raw EEPROM[4] level. The
        /// displayed strings halve the raw bytes using integer division, so a raw stID[4] of 101
        /// gives a source value and both value strings of 50.
        /// </summary>
        public void UpdGraficInfo ()
        {
            DiagMainParamsString[1] = 127.ToString ();
            DiagMainParamsString[3] = (EEPROM[4] / 2).ToString ();

            DiagMainValue = (stID[4]);
            DiagMainValueSource = (stID[4] / 2);
            DiagMainValueString = (DiagMainValueSource).ToString ();
            DiagMainValueString2 = (DiagMainValueSource).ToString ();

            DiagMainParams[0] = 0;
            DiagMainParams[1] = 255;
            DiagMainParams[2] = 1;
            DiagMainParams[3] = EEPROM[4];
            DiagMainParams[4] = 0;
            DiagMainParams[5] = 5;

            DiagMainParamsSourceString[0] = "";
            DiagMainParamsSourceString[1] = 127.ToString ();
            DiagMainParamsSourceString[2] = 0.ToString ();
            DiagMainParamsSourceString[3] = (EEPROM[4] / 2).ToString ();
            DiagMainParamsSourceString[4] = "";
        }

        public void UpdErrors ()
        {
            if ((stID == null))
                return;

            error_main = 0;
            error_ext = 0;
            // Each bit of stID[1] maps to one flag. Bits 1, 2, 0, 3, 4 and 5 map to 0x01, 0x02,
            // 0x04, 0x08, 0x10 and 0x20 in error_ext, bit 7 maps to 0x04 in error_main, and bit 6
            // is not read. For stID[1] = 0x83 the result is error_ext 0x05 and error_main 0x04.
            if (stID.Length > 1)
            {
                // Анализ доп. ошибок
                // Если температура выше заданного порога
                error_ext |= (stID[1] >> 1 & 1) == 0 ? 0x00 : 0x01;
                // Если температура ниже заданного порога
                error_ext |= (stID[1] >> 2 & 1) != 0 ? 0x02 : 0x00;
                // Если температура ниже порога обрыва
                // Если температура выше порога короткого замыкания
                error_ext |= (stID[1] >> 0 & 1) != 0 ? 0x04 : 0x00;
                // Активная пыль
                error_ext |= (stID[1] >> 4 & 1) != 0 ? 0x10 : 0x00;
                // Пассивная пыль
                error_ext |= (stID[1] >> 5 & 1) != 0 ? 0x20 : 0x00;
                // Редкое изменение температуры
                error_ext |= (stID[1] >> 3 & 1) != 0 ? 0x08 : 0x00;
                // Короткое замыкание
                error_main |= (stID[1] >> 7 & 1) != 0 ? 0x04 : 0x00;
            }
        }

        /// <summary>
        /// The alarm-level row is added only when stID[4] differs from EEPROM[4], and the same test
        /// puts "1" in column 5 of the temperature row. The list therefore has three or four rows
        /// before the null label that ends it.
        /// </summary>
        void GetDiagnosticData ()
        {
            int i = 0;

            diag_list_txt[i, 0] = Enums.StringNames.Current_temp;
            diag_list_txt[i, 1] = General.Device.GetConvertValue (stID[4], 0, Enums.Convert_Type.IPTMDA_CELCIY, false, false);
            diag_list_txt[i, 2] = diag_list_txt[i, 1];
            diag_list_txt[i, 3] = ",°C";
            diag_list_txt[i, 4] = "";
            diag_list_txt[i++, 5] = ((stID[4] != EEPROM[4]) ? "1" : "");
            if (stID[4] != EEPROM[4])
            {
                diag_list_txt[i, 0] = Enums.StringNames.Lvl_alarm_temp;
                diag_list_txt[i, 1] = null;
                diag_list_txt[i, 2] = General.Device.GetConvertValue (EEPROM[4], 0, Enums.Convert_Type.IPTMDA_CELCIY, false, false);
                diag_list_txt[i, 3] = ",°C";
                diag_list_txt[i, 4] = "";
                diag_list_txt[i++, 5] = "";
            }

            diag_list_txt[i, 0] = "Темп:Скорость";
            // The speed row converts stID[6] using the GetTLong factor, while column 2 keeps the
            // raw byte.
            diag_list_txt[i, 1] = General.Device.GetConvertValue (stID[6], GetTLong (), Enums.Convert_Type.IPTMDA_SPEED, false, false);
            diag_list_txt[i, 2] = stID[6].ToString ();
            diag_list_txt[i, 3] = ",°C/мин";
            diag_list_txt[i, 4] = "";
            diag_list_txt[i++, 5] = "";

            diag_list_txt[i, 0] = Enums.StringNames.Temp_wo_calib;
            diag_list_txt[i, 1] = General.Device.GetConvertValue (stID[5], 0, Enums.Convert_Type.IPTMDA_CELCIY, false, false);
            diag_list_txt[i, 2] = diag_list_txt[i, 1];
            diag_list_txt[i, 3] = ",°C";
            diag_list_txt[i, 4] = "";
            diag_list_txt[i++, 5] = "";

            diag_list_txt[i, 0] = null;
        }

        /// <summary>
        /// Combines fields of two EEPROM bytes. The top three bits of EEPROM[6] times 4 give a
        /// multiplier. The low five bits, plus the top two bits of EEPROM[10], plus 1 give a count.
        /// For example, EEPROM[6] = 0x45 and EEPROM[10] = 0x80 give a multiplier of 8 and a count
        /// of 5 + 2 + 1 = 8, so the result is 64. The result ranges from 1 to 980.
        /// </summary>
        int GetTLong ()
        {
            byte
                TN = EEPROM[6],
                R1B0 = EEPROM[10];

            int R1 = (R1B0 >> 6) & 0x03;
            int k = (TN >> 5);
            k *= 4;
            // A zero top field becomes a multiplier of 1; otherwise every such record would yield
            // 0.
            if (k == 0) k = 1;
            k = ((TN & 0x1F) + R1 + 1) * k;

            return k;
        }
    }
}
