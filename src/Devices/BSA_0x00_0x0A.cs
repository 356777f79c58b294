/*
 * Turns a DetectorGeneric record into a БСА device, copying at most 4 stID bytes and 6 EEPROM
 * bytes and choosing the write command by Revision. UpdEEPROM compares Address with EEPROM[0];
 * when they differ, it retypes the object as td_BSA_V with the FRAGMENT_BSA_0x0B fragment and
 * base_address EEPROM[0]. UpdErrors then decodes the 2-bit fields of stID[2], gated by EEPROM[3]
 * bits 4-7. It writes them either into four separate error_ext groups or, for td_BSA_V, into one
 * group picked by the address offset. UpdGraficInfo reads those bits to set the displayed state,
 * so UpdStID calls it after UpdErrors.
 */
using System;


namespace Devices
{
    class BSA_0x00_0x0A : DetectorGeneric // БСА 0x00-0x0A
    {
        /// <summary>
        /// The copy loops below keep at most stID.Length and EEPROM.Length bytes; a shorter or null
        /// source leaves the remaining bytes at 0.
        /// </summary>
        public BSA_0x00_0x0A(DetectorGeneric _data)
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

            // stID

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

            fragment_type = Enums.Fragment_Type.FRAGMENT_BSA_0x00_0x0A;

            // Revision 2 and above get WRITE_EEPROM_6_CRC, so Revision 1 gets WRITE_EEPROM_6.
            if (Revision >= 2) write_eeprom_type = Enums.EEPROM_cmd.WRITE_EEPROM_6_CRC;
            else write_eeprom_type = Enums.EEPROM_cmd.WRITE_EEPROM_6;

            read_eeprom_type = Enums.EEPROM_cmd.READ_EEPROM_6;
            read_id_type = Enums.StID_cmd.READ_STID_4;

            name_full = "Блок сопряжения";
            name_small = "БСА";
            name = "БС";

            buttons = 10;
            address_range = 4; 
            // UpdGraficInfo writes DiagMainParams[0..5] and DiagMainParamsSourceString[0..4]
            // without allocating them, so these arrays must keep at least 6 and 5 slots.
            haveDiagMain = true;
            DiagMainNumsColumn = 4;
            DiagMainParams = new float[6];
            DiagMainNameString = new string[] { "", "", "" };
            DiagMainParamsString = new string[] { "", "", "", "", "" };
            DiagMainParamsSourceString = new string[] { "", "", "", "", "" };
            DiagMainPoints = new bool[6];
        }


        /// <summary>
        /// EEPROM[0] is compared with the bus address. For example, Address 5 with EEPROM[0] 3
        /// turns the object into td_BSA_V with base_address 3. The else branch resets only
        /// fragment_type, so Type keeps whatever value it already had.
        /// </summary>
        public void UpdEEPROM()
        {
            if (Address != EEPROM[0])
            {
                Type = Enums.TypeDevice.td_BSA_V;
                fragment_type = Enums.Fragment_Type.FRAGMENT_BSA_0x0B;
                base_address = EEPROM[0];
            }
            else {
                fragment_type = Enums.Fragment_Type.FRAGMENT_BSA_0x00_0x0A;
            }
            UpdErrors();
            GetDiagnosticData();
        }

        /// <summary>
        /// UpdGraficInfo runs after UpdErrors because it reads the error_ext bits that UpdErrors
        /// has just rebuilt.
        /// </summary>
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
        /// Both error words are rebuilt on each call. Codes for a field value of 0 are held in
        /// aux_old_error and added to error_ext only at the end, after every error_main bit has
        /// been decided.
        /// </summary>
        public void UpdErrors()
        {
            if (stID == null) return;

            error_main = 0;
            error_ext = 0;

            int aux_old_error = 0;

            // stID[1] bit 0 sets error_ext bit 0 regardless of Type or the EEPROM gates.
            error_ext |= ((stID[1] & 1) != 0) ? 1 << 0 : 0;

            // A unit that is not td_BSA_V decodes all four fields of stID[2] (bits 0-1, 2-3, 4-5,
            // 6-7), gated by EEPROM[3] bits 4, 5, 6 and 7. They go into error_ext groups 2-4, 6-8,
            // 10-12 and 14-16, where value 3 sets the lowest bit of its group and 1 the highest.
            // Value 0 goes to aux bits 1, 5, 9 and 13.
            if (Type != Enums.TypeDevice.td_BSA_V)
            {
                // IDLED
                if (((EEPROM[3] >> 4) & 1) != 0)
                {
                    // For example, stID[2] = 0x03 gives 3 and sets bit 2, and 0x01 sets bit 4. The
                    // & 3 mask means the default arm is never reached.
                    switch (stID[2] & 3)
                    {
                        case 0: aux_old_error |= 1 << 1; break;
                        case 1: error_ext |= 1 << 4; break;
                        case 2: error_ext |= 1 << 3; break;
                        case 3: error_ext |= 1 << 2; break;
                        default: error_ext |= 1 << 4; break;
                    }
                }

                // OUTLED
                if (((EEPROM[3] >> 5) & 1) != 0)
                {
                    switch ((stID[2] >> 2) & 3)
                    {
                        case 0: aux_old_error |= 1 << 5; break;
                        case 1: error_ext |= 1 << 8; break;
                        case 2: error_ext |= 1 << 7; break;
                        case 3: error_ext |= 1 << 6; break;
                        default: error_ext |= 1 << 8; break;
                    }
                }

                // низкое напряжение
                if (((EEPROM[3] >> 6) & 1) != 0 )
                {
                    switch ((stID[2] >> 4) & 3)
                    {
                        case 0: aux_old_error |= 1 << 9; break;
                        case 1: error_ext |= 1 << 12; break;
                        case 2: error_ext |= 1 << 11; break;
                        case 3: error_ext |= 1 << 10; break;
                        default: error_ext |= 1 << 12; break;
                    }
                }

                // КЗ
                if (((EEPROM[3] >> 7) & 1) != 0) 
                {
                    switch ((stID[2] >> 6) & 3)
                    {
                        case 0: aux_old_error |= 1 << 13; break;
                        case 1: error_ext |= 1 << 16; break;
                        case 2: error_ext |= 1 << 15; break;
                        case 3: error_ext |= 1 << 14; break;
                        default: error_ext |= 1 << 16; break;
                    }
                }

            }
            else {
                // The offset Address - EEPROM[0] + 1 picks the one field a td_BSA_V reports,
                // together with its EEPROM[3] gate. For example, Address 7 with EEPROM[0] 5 gives
                // 3, so stID[2] bits 4-5 are used under EEPROM[3] bit 6. Every case writes the
                // same error_ext bits 18-20 or aux bit 17, and offsets outside 1-4 set nothing.
                switch (Address - EEPROM[0] + 1)
                {
                    case 1:
                        if (((EEPROM[3] >> 4) & 1) != 0)
                        {
                            switch (stID[2] & 3)
                            {
                                case 0: aux_old_error |= 1 << 17; break;
                                case 1: error_ext |= 1 << 20; break;
                                case 2: error_ext |= 1 << 19; break;
                                case 3: error_ext |= 1 << 18; break;
                                default: error_ext |= 1 << 20; break;
                            }
                        }
                        break;
                    case 2: 
                        if (((EEPROM[3] >> 5) & 1) != 0) 
                        {
                            switch ((stID[2] >> 2) & 3)
                            {
                                case 0: aux_old_error |= 1 << 17; break;
                                case 1: error_ext |= 1 << 20; break;
                                case 2: error_ext |= 1 << 19; break;
                                case 3: error_ext |= 1 << 18; break;
                                default: error_ext |= 1 << 20; break;
                            }
                        }
                        break;
                    case 3: 
                        if (((EEPROM[3] >> 6) & 1) != 0) 
                        {
                            switch ((stID[2] >> 4) & 3)
                            {
                                case 0: aux_old_error |= 1 << 17; break;
                                case 1: error_ext |= 1 << 20; break;
                                case 2: error_ext |= 1 << 19; break;
                                case 3: error_ext |= 1 << 18; break;
                                default: error_ext |= 1 << 20; break;
                            }
                        }
                        break;
                    case 4: 
                        if (((EEPROM[3] >> 7) & 1) != 0) 
                        {
                            switch ((stID[2] >> 6) & 3)
                            {
                                case 0: aux_old_error |= 1 << 17; break;
                                case 1: error_ext |= 1 << 20; break;
                                case 2: error_ext |= 1 << 19; break;
                                case 3: error_ext |= 1 << 18; break;
                                default: error_ext |= 1 << 20; break;
                            }
                        }
                        break;
                }
            }

            // stID[1] bits 4 and 5 set error_main bits 2 and 3. Bit 7 is tested before the aux
            // merge, so a field value of 0 on its own does not raise it.
            if (stID.Length > 1)
            {
                // сброс в свежий, без аварии
                error_main |= (((stID[1] >> 4) & 1) != 0) ? 1 << 2 : 0;
                error_main |= (((stID[1] >> 5) & 1) != 0) ? 1 << 3 : 0;

                // общая неисправность
                error_main |= (error_ext != 0) ? 1 << 7 : 0;
            }

            // Bit 4 is set only in st_Normal and, like bit 7, ignores the aux codes.
            if (State == Enums.StateDevice.st_Normal && error_ext != 0) error_main |= 1 << 4;

            // After this merge, error_ext also carries the value-0 codes. UpdGraficInfo ignores
            // them because it tests only bits 2-4 or 18-20.
            error_ext |= aux_old_error;

        }

        /// <summary>
        /// Picks one display state from a single field's bits by priority: bit 2 (18 for td_BSA_V)
        /// gives Alarm, bit 4 (20) gives Mistake, bit 3 (19) gives kz, and anything else gives
        /// Norma. For example, a unit that is not td_BSA_V, with EEPROM[3] bit 4 set and stID[2]
        /// &amp; 3 == 1, has bit 4 and gets Mistake with value 12.
        /// </summary>
        public void UpdGraficInfo()
        {
            if (Type != Enums.TypeDevice.td_BSA_V)
            {
                if ((error_ext & (1 << 2)) != 0)
                {
                    DiagMainValue = 62;
                    DiagMainValueSource = 62;
                    DiagMainValueString = Enums.StringNames.Alarm;
                    DiagMainValueString2 = Enums.StringNames.Alarm;
                }
                else if ((error_ext & (1 << 4)) != 0)
                {
                    DiagMainValue = 12;
                    DiagMainValueSource = 12;
                    DiagMainValueString = Enums.StringNames.Mistake;
                    DiagMainValueString2 = Enums.StringNames.Mistake;
                }
                else if ((error_ext & (1 << 3)) != 0)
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
            }
            else
            {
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
            }

            // The scale, source strings and colours are rewritten with fixed values on every call.
            // DiagMainColors is not allocated in this class and must already hold at least 4
            // entries.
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

            DiagMainColors[0] = (byte)Enums.Colors.RED;
            DiagMainColors[1] = (byte)Enums.Colors.GREEN;
            DiagMainColors[2] = (byte)Enums.Colors.YELLOW;
            DiagMainColors[3] = (byte)Enums.Colors.RED;
        }

        void GetDiagnosticData()
        {
            
        }


    }
}
