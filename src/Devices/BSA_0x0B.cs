/*
 * Models the virtual БСА unit. Its voltage reading comes from base_stID, which belongs to another
 * device; this file reads base_stID but never assigns it. The constructor copies at most 4 stID
 * bytes and 6 EEPROM bytes. UpdErrors decodes only stID[2] bits 0-1 into error_ext bits 18-20 and
 * derives base_address from the offset in stID[1] bits 6-7. UpdGraficInfo and GetDiagnosticData
 * turn the same offset, adjusted by the base device's type, into the index of the base_stID byte
 * that holds this unit's voltage. UpdStID calls both after UpdErrors because the fallback status
 * display reads error_ext.
 */
using System;



namespace Devices
{
    class BSA_0x0B : DetectorGeneric // Виртуальный БСА
    {
        /// <summary>
        /// The copy loops keep at most 4 stID bytes and 6 EEPROM bytes; missing source bytes stay
        /// 0.
        /// </summary>
        public BSA_0x0B(DetectorGeneric _data)
        {
            Address = _data.GetAddress();
            Type = _data.GetTypeDevice();
            Revision = _data.GetRevision();
            State = _data.GetState();
            Line = _data.GetLine(false);
            Priznak = _data.GetPriznak(false);
            Status = _data.GetStatus(false);

            EEPROM = new Byte[6];
            stID = new Byte[4];

            Byte[] stID_source = _data.GetStID();

            if (stID_source != null)
            {
                for (int i = 0; i < stID_source.Length; i++)
                    if (i < stID.Length)
                        stID[i] = stID_source[i];
            }

            // EEPROM

            Byte[] EEPROM_source = _data.GetEEPROM();

            if (EEPROM_source != null)
            {
                for (int i = 0; i < EEPROM_source.Length; i++)
                    if (i < EEPROM.Length)
                        EEPROM[i] = EEPROM_source[i];
            }

            // параметры

            fragment_type = Enums.Fragment_Type.FRAGMENT_BSA_0x0B;

            // The write command is WRITE_EEPROM_6 for every Revision, with no CRC variant.
            write_eeprom_type = Enums.EEPROM_cmd.WRITE_EEPROM_6;
            read_eeprom_type = Enums.EEPROM_cmd.READ_EEPROM_6;
            read_id_type = Enums.StID_cmd.READ_STID_4;

            name_full = "Блок сопряжения виртуальный";
            name_small = "БСА(V)";
            name = "БС";

            buttons = 10;
            address_range = 1;
            haveDiagMain = true;
            DiagMainNumsColumn = 4;
            DiagMainParams = new float[6];
            // UpdGraficInfo restores these three labels on its voltage path and blanks them on its
            // status paths.
            DiagMainNameString = new string[] { "U", "U, RAW", "U, В" };
            DiagMainParamsString = new string[] { "", "", "", "", "" };
            DiagMainParamsSourceString = new string[] { "", "", "", "", "" };
            DiagMainPoints = new bool[6];
        }


        /// <summary>
        /// UpdEEPROM skips UpdGraficInfo, so the displayed value and scale change only through
        /// UpdStID.
        /// </summary>
        public void UpdEEPROM()
        {
            UpdErrors();
            GetDiagnosticData();
        }

        public void UpdStID()
        {
            if (stID != null)
            {
                UpdErrors();
                UpdGraficInfo();
                GetDiagnosticData();
            }
        }

        /// <summary>
        /// The error words are rebuilt from stID alone, with no EEPROM gate. Value-0 codes are
        /// merged only after error_main is final.
        /// </summary>
        public void UpdErrors()
        {
            if (stID == null) return;

            error_main = 0;
            error_ext = 0;

            int aux_old_error = 0;

            // Error bit 0 comes from stID[1] bit 0 or from State st_Alarm. In st_Alarm, error_main
            // can still get bit 7 but never bit 4, because bit 4 requires st_Normal.
            error_ext |= ((stID[1] & 1) != 0 || State == Enums.StateDevice.st_Alarm) ? 1 << 0 : 0;

            // OUTLED
            int frag = 0;

            // stID[1] bits 6-7 give an offset of 0-3 from the base device. For example, stID[1] =
            // 0x80 gives 2, so Address 9 yields base_address 7. An offset of 0 leaves base_address
            // unchanged.
            frag = (stID[1] >> 6);
            if (frag != 0)
            {
                base_address = Address - frag;
            }

            // stID[2] bits 0-1 values 1, 2 and 3 set error_ext bits 20, 19 and 18, and 0 sets aux
            // bit 17. The & 3 mask means the default arm is never reached.
            switch ((stID[2]) & 3)
            {
                case 0: aux_old_error |= 1 << 17; break;
                case 1: error_ext |= 1 << 20; break;
                case 2: error_ext |= 1 << 19; break;
                case 3: error_ext |= 1 << 18; break;
                default: error_ext |= 1 << 20; break;
            }

            // stID[1] bits 4 and 5 set error_main bits 2 and 3. Bit 7 sees error_ext before the
            // aux merge, so a field value of 0 alone leaves it clear.
            if (stID.Length > 1)
            {
                // сброс в свежий, без аварии
                error_main |= (((stID[1] >> 4) & 1) != 0) ? 1 << 2 : 0;
                error_main |= (((stID[1] >> 5) & 1) != 0) ? 1 << 3 : 0;

                // общая неисправность
                error_main |= (error_ext != 0) ? 1 << 7 : 0;
            }

            if (State == Enums.StateDevice.st_Normal && error_ext != 0) error_main |= 1 << 4;

            error_ext |= aux_old_error;
        }

        /// <summary>
        /// Builds either a voltage display or a status display. The voltage path needs base_stID
        /// and a base device of type td_BSA with revision 12 or higher, or td_BKA with revision 13
        /// or higher; the revision is decoded from base_stID[0]. Every other case falls back to the
        /// status display built from error_ext bits 18-20.
        /// </summary>
        public void UpdGraficInfo()
        {
            bool newFragment = false;

            if (base_stID != null)
            {
                int mask = 0;
                int maxValueNow = 0;

                if (General.Device.ID_2_TypeDevice(base_stID[0]) == Enums.TypeDevice.td_BSA)
                {
                    // For a td_BSA base, mask is the offset plus 1, so offsets 0-3 give 1-4.
                    // base_stID[3] bit mask-1 sets the colour order: when that bit is clear, slots
                    // 1 and 2 hold YELLOW then GREEN instead of GREEN then YELLOW.
                    mask = (stID[1] >> 6) + 1;
                    // Revision 12 or higher selects the voltage path with maxValueNow 4. Lower
                    // revisions take EEPROM[1] but then return through the status display, which
                    // rewrites the colours chosen here.
                    if (General.Device.ID_2_Revision(base_stID[0]) >= 12) { maxValueNow = 4; newFragment = true; }
                    else { maxValueNow = EEPROM[1]; }

                    if ((base_stID[3] >> (mask - 1) & 1) != 1)
                    {
                        DiagMainColors[0] = (byte)Enums.Colors.RED;
                        DiagMainColors[1] = (byte)Enums.Colors.YELLOW;
                        DiagMainColors[2] = (byte)Enums.Colors.GREEN;
                        DiagMainColors[3] = (byte)Enums.Colors.RED;
                    }
                    else
                    {
                        DiagMainColors[0] = (byte)Enums.Colors.RED;
                        DiagMainColors[1] = (byte)Enums.Colors.GREEN;
                        DiagMainColors[2] = (byte)Enums.Colors.YELLOW;
                        DiagMainColors[3] = (byte)Enums.Colors.RED;
                    }

                }
                else if (General.Device.ID_2_TypeDevice(base_stID[0]) == Enums.TypeDevice.td_BKA)
                {
                    // For a td_BKA base, the colour test uses the raw offset as the bit index, and
                    // mask-- then reduces it by one. For example, offset 2 tests base_stID[3] bit
                    // 2 and ends with mask 1, which reads base_stID[4]. Offsets 0 and 1 leave mask
                    // at -1 and 0, which match no case below, so DiagMainValue keeps its previous
                    // value.
                    mask = (stID[1] >> 6);
                    if (General.Device.ID_2_Revision(base_stID[0]) >= 13) { maxValueNow = 4; newFragment = true; }
                    else { maxValueNow = EEPROM[1]; }

                    if ((base_stID[3] >> mask & 1) != 1)
                    {
                        DiagMainColors[0] = (byte)Enums.Colors.RED;
                        DiagMainColors[1] = (byte)Enums.Colors.YELLOW;
                        DiagMainColors[2] = (byte)Enums.Colors.GREEN;
                        DiagMainColors[3] = (byte)Enums.Colors.RED;
                    }
                    else
                    {
                        DiagMainColors[0] = (byte)Enums.Colors.RED;
                        DiagMainColors[1] = (byte)Enums.Colors.GREEN;
                        DiagMainColors[2] = (byte)Enums.Colors.YELLOW;
                        DiagMainColors[3] = (byte)Enums.Colors.RED;
                    }

                    mask--;
                }
                else { maxValueNow = 4; }

                // This status path covers old revisions and other base types. It resets the
                // labels, points and colours, then returns before any voltage field is touched.
                if (!newFragment)
                {
                    DiagMainNameString = new string[] { "", "", "" };
                    DiagMainPoints = new bool[6];

                    DiagMainColors[0] = (byte)Enums.Colors.RED;
                    DiagMainColors[1] = (byte)Enums.Colors.GREEN;
                    DiagMainColors[2] = (byte)Enums.Colors.YELLOW;
                    DiagMainColors[3] = (byte)Enums.Colors.RED;

                    if ((error_ext & (1 << 18)) != 0)
                    {
                        DiagMainValue = 62;
                        DiagMainValueSource = 62;
                        DiagMainValueString = Enums.StringNames.Alarm;
                        DiagMainValueString2 = Enums.StringNames.Alarm;
                    }
                    else if ((error_ext & (1 << 20)) != 0)
                    {
                        DiagMainValue = 12;
                        DiagMainValueSource = 12;
                        DiagMainValueString = Enums.StringNames.Mistake;
                        DiagMainValueString2 = Enums.StringNames.Mistake;
                    }
                    else if ((error_ext & (1 << 19)) != 0)
                    {
                        DiagMainValue = 87;
                        DiagMainValueSource = 87;
                        DiagMainValueString = Enums.StringNames.kz;
                        DiagMainValueString2 = Enums.StringNames.kz;
                    }
                    else
                    {
                        DiagMainValue = 37;
                        DiagMainValueSource = 37;
                        DiagMainValueString = Enums.StringNames.Norma;
                        DiagMainValueString2 = Enums.StringNames.Norma;
                    }

                    DiagMainParams[0] = 0;
                    DiagMainParams[1] = 100;
                    DiagMainParams[2] = 25;
                    DiagMainParams[3] = 50;
                    DiagMainParams[4] = 75;
                    DiagMainParams[5] = 0;

                    DiagMainParamsSourceString[0] = "";
                    DiagMainParamsSourceString[1] = "";
                    DiagMainParamsSourceString[2] = "";
                    DiagMainParamsSourceString[3] = "";
                    DiagMainParamsSourceString[4] = "";

                    return;
                }

                DiagMainNameString = new string[] { "U", "U, RAW", "U, В" };

                // Masks 1-4 read base_stID[4], [6], [7] and [8]; index 5 is never read. Each case
                // checks the length first, so a short base_stID leaves DiagMainValue as it was.
                switch (mask)
                {
                    case 1:
                        if (base_stID.Length >= 5)
                        {
                            DiagMainValue = (byte)base_stID[4];
                            DiagMainValueSource = (byte)base_stID[4];
                        }
                        break;
                    case 2:
                        if (base_stID.Length >= 7)
                        {
                            DiagMainValue = (byte)base_stID[6];
                            DiagMainValueSource = (byte)base_stID[6];
                        }
                        break;
                    case 3:
                        if (base_stID.Length >= 8)
                        {
                            DiagMainValue = (byte)base_stID[7];
                            DiagMainValueSource = (byte)base_stID[7];
                        }
                        break;
                    case 4:
                        if (base_stID.Length >= 9)
                        {
                            DiagMainValue = (byte)base_stID[8];
                            DiagMainValueSource = (byte)base_stID[8];
                        }
                        break;
                    default:
                        break;
                }

                // DiagMainValueString2 holds the VOLT conversion of the chosen byte, and
                // DiagMainValueString holds its raw number.
                DiagMainValueString2 = General.Device.GetConvertValue(DiagMainValue, 0, Enums.Convert_Type.VOLT, false, false);
                DiagMainValueString = DiagMainValueSource.ToString();

                DiagMainParams[0] = 0;
                DiagMainParams[1] = 255;
                DiagMainParams[2] = (float)System.Convert.ToDouble(General.Device.GetConvertValue(maxValueNow, 0, Enums.Convert_Type.RANGE_0_27_3V, false, false));
                DiagMainParams[3] = (float)System.Convert.ToDouble(General.Device.GetConvertValue(EEPROM[4], 0, Enums.Convert_Type.RANGE_0_27_3V, false, false));
                DiagMainParams[4] = (float)System.Convert.ToDouble(General.Device.GetConvertValue(EEPROM[2], 0, Enums.Convert_Type.RANGE_0_27_3V, false, false));
                DiagMainParams[5] = 0;

                DiagMainParamsString[0] = "0";
                DiagMainParamsString[1] = "3,3";
                // The display labels come from Get_SettingValue_0_27 at one decimal place, while
                // the source strings keep the raw RANGE_0_27_3V conversion text.
                DiagMainParamsString[2] = General.Device.Get_SettingValue_0_27(maxValueNow, false).ToString("0.0");
                DiagMainParamsString[3] = General.Device.Get_SettingValue_0_27(EEPROM[4], false).ToString("0.0");
                DiagMainParamsString[4] = General.Device.Get_SettingValue_0_27(EEPROM[2], false).ToString("0.0");

                DiagMainParamsSourceString[0] = "0";
                DiagMainParamsSourceString[1] = "255";
                DiagMainParamsSourceString[2] = General.Device.GetConvertValue(maxValueNow, 0, Enums.Convert_Type.RANGE_0_27_3V, false, false);
                DiagMainParamsSourceString[3] = General.Device.GetConvertValue(EEPROM[4], 0, Enums.Convert_Type.RANGE_0_27_3V, false, false);
                DiagMainParamsSourceString[4] = General.Device.GetConvertValue(EEPROM[2], 0, Enums.Convert_Type.RANGE_0_27_3V, false, false);
            }
            else
            {
                // Without base_stID, the status display uses the same priority as the fallback
                // above: bit 18, then 20, then 19, otherwise Norma.
                DiagMainNameString = new string[] { "", "", "" };
                DiagMainPoints = new bool[6];

                if ((error_ext & (1 << 18)) != 0)
                {
                    DiagMainValue = 62;
                    DiagMainValueSource = 62;
                    DiagMainValueString = Enums.StringNames.Alarm;
                    DiagMainValueString2 = Enums.StringNames.Alarm;
                }
                else if ((error_ext & (1 << 20)) != 0)
                {
                    DiagMainValue = 12;
                    DiagMainValueSource = 12;
                    DiagMainValueString = Enums.StringNames.Mistake;
                    DiagMainValueString2 = Enums.StringNames.Mistake;
                }
                else if ((error_ext & (1 << 19)) != 0)
                {
                    DiagMainValue = 87;
                    DiagMainValueSource = 87;
                    DiagMainValueString = Enums.StringNames.kz;
                    DiagMainValueString2 = Enums.StringNames.kz;
                }
                else
                {
                    DiagMainValue = 37;
                    DiagMainValueSource = 37;
                    DiagMainValueString = Enums.StringNames.Norma;
                    DiagMainValueString2 = Enums.StringNames.Norma;
                }

                DiagMainParams[0] = 0;
                DiagMainParams[1] = 100;
                DiagMainParams[2] = 25;
                DiagMainParams[3] = 50;
                DiagMainParams[4] = 75;
                DiagMainParams[5] = 0;

                DiagMainParamsSourceString[0] = "";
                DiagMainParamsSourceString[1] = "";
                DiagMainParamsSourceString[2] = "";
                DiagMainParamsSourceString[3] = "";
                DiagMainParamsSourceString[4] = "";
            }
            
        }

        /// <summary>
        /// Fills at most one row of diag_list_txt with this unit's voltage from base_stID and sets
        /// column 0 of the following row to null. Without base_stID it returns before writing
        /// anything.
        /// </summary>
        void GetDiagnosticData()
        {
            Int32 pos = 0;

            if (base_stID == null) return;

            Int32 mask = 0;

            // mask is the offset plus 1 for a td_BSA base and the offset minus 1 for any other
            // type, which equals UpdGraficInfo's final mask for td_BSA and td_BKA. For example, a
            // td_BKA base with offset 3 gives 2 and reads base_stID[6].
            if (General.Device.ID_2_TypeDevice(base_stID[0]) == Enums.TypeDevice.td_BSA)
            {
                mask = (stID[1] >> 6) + 1;
            }
            else
            {
                mask = (stID[1] >> 6) - 1;
            }

            String temp = "";
            String temp2 = "";

            switch (mask)
            {
                case 1:
                    if (base_stID.Length >= 5)
                    {
                        // temp holds the VOLT conversion of the byte and temp2 its raw number; the
                        // last argument here is true, whereas UpdGraficInfo passes false.
                        temp = General.Device.GetConvertValue((Byte)base_stID[4], 0, Enums.Convert_Type.VOLT, false, true);
                        temp2 = ((Byte)(base_stID[4])).ToString();
                    }
                    break;
                case 2:
                    if (base_stID.Length >= 7)
                    {
                        temp = General.Device.GetConvertValue((Byte)base_stID[6], 0, Enums.Convert_Type.VOLT, false, true);
                        temp2 = ((Byte)(base_stID[6])).ToString();
                    }
                    break;
                case 3:
                    if (base_stID.Length >= 8)
                    {
                        temp = General.Device.GetConvertValue((Byte)base_stID[7], 0, Enums.Convert_Type.VOLT, false, true);
                        temp2 = ((Byte)(base_stID[7])).ToString();
                    }
                    break;
                case 4:
                    if (base_stID.Length >= 9)
                    {
                        temp = General.Device.GetConvertValue((Byte)base_stID[8], 0, Enums.Convert_Type.VOLT, false, true);
                        temp2 = ((Byte)(base_stID[8])).ToString();
                    }
                    break;
                default:
                    break;
            }

            // temp stays "" when mask is outside 1-4 or base_stID is too short, and then no row is
            // written.
            if (temp != "")
            {
                diag_list_txt[pos, 0] = "Напряж. шлейфа";
                diag_list_txt[pos, 1] = temp;
                diag_list_txt[pos, 2] = temp2;
                diag_list_txt[pos, 3] = "";
                diag_list_txt[pos, 4] = "";
                diag_list_txt[pos++, 5] = "";
            }

            // This null lands in row 0 when no voltage was found and in row 1 otherwise, so
            // diag_list_txt needs at least 2 rows of 6 columns.
            diag_list_txt[pos, 0] = null;
        }
    }
}
