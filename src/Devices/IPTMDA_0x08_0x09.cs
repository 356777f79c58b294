/*
 * Builds a device model from a generic detector record with two measured values, read from stID[2]
 * and stID[3]. It copies up to nine status bytes and six EEPROM bytes and enables the isolator,
 * plus serial and firmware support from revision 9. UpdEEPROM reads option bits from EEPROM[4] and
 * then refreshes the graph values and diagnostic rows. UpdStID recomputes the error masks and
 * stores stID[6] in Temperature. Both graphs show raw bytes shifted down by 55. The text rows list
 * alarms from the last UpdErrors, a class name derived from EEPROM bytes 1 to 4, and the internal
 * temperature.
 */
namespace Devices
{
    class IPTMDA_0x08_0x09 : DetectorGeneric
    {
        public IPTMDA_0x08_0x09 (DetectorGeneric _data)
        {
            Address = _data.GetAddress ();
            Type = _data.GetTypeDevice ();
            Revision = _data.GetRevision ();
            State = _data.GetState ();
            Line = _data.GetLine (false);
            Priznak = _data.GetPriznak (false);
            Status = _data.GetStatus (false);
            EEPROM = new byte[6];
            // The fixed sizes, with truncated or zero-padded input, keep every index read below,
            // up to stID[6] and EEPROM[4], in range.
            stID = new byte[9];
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

            fragment_type = Enums.Fragment_Type.FRAGMENT_IPTMDA_0x08_0x09;
            write_eeprom_type = Enums.EEPROM_cmd.WRITE_EEPROM_6_CRC;
            read_eeprom_type = Enums.EEPROM_cmd.READ_EEPROM_x;
            read_id_type = Enums.StID_cmd.READ_STID_x;

            name_full = "Тепловой";
            name_small = "СПТТА";
            name = "Т";
            buttons = 11;

            unaddresed_support = true;

            haveIsolator = true;
            // Revisions 9 and above set the serial and firmware flags; lower revisions do not
            // touch them here.
            if (Revision >= 9)
            {
                haveSerial = true;
                haveFW = true;
            }

            haveDiagMain = true;

            DiagMainParams = new float[6];
            DiagMainNameString = new string[] { "Ts", "Ts, RAW", "Ts, °C" };
            DiagMainParamsString = new string[] { "", "200", "-54", "57", "" };
            DiagMainParamsSourceString = new string[] { "Min", "Max", "0", "0,1", "" };
            DiagMainPoints = new bool[] { false, false, false, false, false, false };

            // The second graph stays off until UpdEEPROM finds bit 0 of EEPROM[4] set.
            haveDiagSecond = false;

            DiagSecondParams = new float[6];
            DiagSecondNameString = new string[] { "Tr", "Tr, RAW", "Tr, °C" };
            DiagSecondParamsString = new string[] { "", "200", "-54", "32", "" };
            DiagSecondParamsSourceString = new string[] { "Min", "Max", "0", "0,1", "" };
            DiagSecondPoints = new bool[] { false, false, false, false, false, false };
        }

        public void UpdEEPROM()
        {
            // Bit 0 of EEPROM[4] switches on the second graph and bit 1 sets correction.
            // Check_Class reads the same two bits, so rewriting that byte changes both the graph
            // and the class row.
            haveDiagSecond = (EEPROM[4] & 0x01) == 0 ? false : true;
            correction = (EEPROM[4] & 0x02) == 0 ? false : true; 

            UpdGraficInfo ();
            GetDiagnosticData ();
        }

        bool correction;

        public void UpdStID()
        {
            if (stID != null)
            {
                UpdErrors();
                // Temperature takes the raw stID[6] byte, which is also shown as the internal
                // temperature row.
                Temperature = stID[6];
            }
        }

        /// <summary>
        /// The main graph uses stID[2] against EEPROM[1], and the second graph uses stID[3] against
        /// EEPROM[2]. Raw values stay on a 0 to 255 scale and the displayed numbers subtract 55, so
        /// a raw 80 shows as 25 and a raw 0 as -55.
        /// </summary>
        public void UpdGraficInfo ()
        {
            DiagMainParamsString[3] = (EEPROM[1] - 55).ToString ();

            DiagMainValue = (stID[2]);
            DiagMainValueSource = (stID[2] - 55);
            DiagMainValueString = (DiagMainValue - 55).ToString ();
            DiagMainValueString2 = (DiagMainValueSource).ToString ();

            DiagMainParams[0] = 0;
            DiagMainParams[1] = 255;
            DiagMainParams[2] = 1;
            DiagMainParams[3] = EEPROM[1];
            DiagMainParams[4] = 0;
            DiagMainParams[5] = 5;

            DiagMainParamsSourceString[0] = "";
            DiagMainParamsSourceString[1] = 200.ToString ();
            DiagMainParamsSourceString[2] = (-54).ToString ();
            DiagMainParamsSourceString[3] = (EEPROM[1] - 55).ToString ();
            DiagMainParamsSourceString[4] = "";

            // The extra main value passes stID[4] through unshifted, whereas the second graph's
            // extra value repeats stID[3] minus 55.
            DiagMainExtSource = (stID[4]);
            DiagMainExtString = (stID[4]).ToString ();

            DiagSecondValue = (stID[3]);
            DiagSecondValueSource = (stID[3] - 55);
            DiagSecondValueString = (DiagSecondValue - 55).ToString ();
            DiagSecondValueString2 = (DiagSecondValueSource).ToString ();

            DiagSecondParamsString[3] = (EEPROM[2] - 55).ToString ();

            DiagSecondParams[0] = 0;
            DiagSecondParams[1] = 255;
            DiagSecondParams[2] = 1;
            DiagSecondParams[3] = EEPROM[2];
            DiagSecondParams[4] = 5;

            DiagSecondParamsSourceString[0] = "";
            DiagSecondParamsSourceString[1] = 200.ToString ();
            DiagSecondParamsSourceString[2] = (-54).ToString ();
            DiagSecondParamsSourceString[3] = (EEPROM[2] - 55).ToString ();

            DiagSecondExtSource = (stID[3] - 55);
            DiagSecondExtString = (stID[3] - 55).ToString ();
        }

        public void UpdErrors ()
        {
            if ((stID == null))
                return;

            error_main = 0;
            error_ext = 0;
            // Bits 5 and 6 of stID[1] give error_ext 0x01 and 0x02. Bits 2 and 3 give error_main
            // 0x01 and 0x02, but only while IsHaveIsolator() is true. Bit 4 gives 0x04.
            if (stID.Length > 1)
            {
                // Анализ доп. ошибок
                // Тревога (S) канала
                error_ext |= (stID[1] >> 5 & 1) == 0 ? 0x00 : 0x01;
                // Тревога (R) канала
                error_ext |= (stID[1] >> 6 & 1) != 0 ? 0x02 : 0x00;

                if (IsHaveIsolator())
                {
                    error_main |= (stID[1] >> 2 & 1) == 0 ? 0x00 : 0x01;
                    error_main |= (stID[1] >> 3 & 1) != 0 ? 0x02 : 0x00;
                }

                // Критическая ошибка выполнения программы
                error_main |= (stID[1] >> 4 & 1) != 0 ? 0x04 : 0x00;

                // Any alarm bit also sets 0x80 in error_main, so stID[1] = 0x20 yields error_ext
                // 0x01 and error_main 0x80.
                error_main |= error_ext != 0 ? 0x80 : 0x00;
            }
        }

        /// <summary>
        /// Alarm rows come from error_ext as the last UpdErrors left it, and UpdEEPROM does not
        /// call UpdErrors itself. The class row and the internal temperature row follow, then the
        /// null label, so the list has two to four rows.
        /// </summary>
        void GetDiagnosticData ()
        {
            int i = 0;
            
            if (error_ext != 0)
            {
                if ((error_ext & (1 << 0)) != 0)
                {                   
                    diag_list_txt[i, 0] = "Тревога (S) канала";
                    diag_list_txt[i, 1] = "";
                    diag_list_txt[i, 2] = "";
                    diag_list_txt[i, 3] = "";
                    diag_list_txt[i, 4] = "";
                    diag_list_txt[i++, 5] = "";
                }
                if ((error_ext & (1 << 1)) != 0)
                {
                    diag_list_txt[i, 0] = "Тревога (R) канала";
                    diag_list_txt[i, 1] = "";
                    diag_list_txt[i, 2] = "";
                    diag_list_txt[i, 3] = "";
                    diag_list_txt[i, 4] = "";
                    diag_list_txt[i++, 5] = "";
                }
            }

            diag_list_txt[i, 0] = "Класс ";
            diag_list_txt[i, 1] = Check_Class();
            diag_list_txt[i, 2] = diag_list_txt[i, 1];
            diag_list_txt[i, 3] = "";
            diag_list_txt[i, 4] = "";
            diag_list_txt[i++, 5] = "";

            diag_list_txt[i, 0] = "Температура внутр.";
            diag_list_txt[i, 1] = General.Device.GetConvertValue(stID[6], 0, Enums.Convert_Type.CELCIY, false, false);
            // The "D" format prints the raw byte as a plain decimal integer.
            diag_list_txt[i, 2] = stID[6].ToString("D");
            diag_list_txt[i, 3] = "°C";
            diag_list_txt[i, 4] = "";
            diag_list_txt[i++, 5] = "";

            diag_list_txt[i, 0] = null;
        }

        /// <summary>
        /// Maps the two option bits of EEPROM[4] and the level bytes EEPROM[1] to EEPROM[3] to a
        /// class name. Both bits with levels 112, 87, 66 give A2R, and with 127, 87, 66 give BR.
        /// Bit 1 alone with EEPROM[1] of 112 or 127 gives A2S or BS whatever the other two levels
        /// are. Every other combination, including bit 0 without bit 1, returns the fallback text.
        /// </summary>
        string Check_Class ()
        {
            string text;

            bool R1 = (EEPROM[4] & 1) == 0 ? false : true; ;
            bool R2 = (EEPROM[4] & 2) == 0 ? false : true;
            int T1 = EEPROM[1];
            int T2 = EEPROM[2];
            int T3 = EEPROM[3];

            if (R1 && R2 && (T1 == 112) && (T2 == 87) && (T3 == 66))
            {
                text = "A2R";
            }
            else 
            if (!R1 && R2 && (T1 == 112))
            {
                text = "A2S";
            }
            else
            if (R1 && R2 && (T1 == 127) && (T2 == 87) && (T3 == 66))
            {
                text = "BR";
            }
            else
            if (!R1 && R2 && (T1 == 127))
            {
                text = "BS";
            }
            else
            {
                text = "Неопределен";
            }
            return text;
        }
    }
}
