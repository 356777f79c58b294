/*
 * Builds an IPTMA_0x04_0xX device object from a generic DetectorGeneric record. It turns a raw
 * temperature byte and an EEPROM threshold into error flags, a graph and three diagnostic rows.
 * The constructor clamps stID to 4 bytes and EEPROM to 6 bytes, since the later methods read
 * stID[2], stID[3] and EEPROM[2]. UpdEEPROM runs UpdErrors, UpdGraficInfo and GetDiagnosticData,
 * because the threshold lives in EEPROM. UpdStID only reruns UpdErrors, so the graph and text
 * refresh only through UpdEEPROM.
 */
namespace Devices
{
    class IPTMA_0x04_0xX : DetectorGeneric
    {
        #region Конструкторы

        /// <summary>
        /// _data must be non-null because every field is read from it first.
        /// </summary>
        public IPTMA_0x04_0xX(DetectorGeneric _data)
        {
            this.Address = _data.GetAddress();
            this.Type = _data.GetTypeDevice();
            this.Revision = _data.GetRevision();
            this.State = _data.GetState();
            this.Line = _data.GetLine(false);
            this.Priznak = _data.GetPriznak(false);
            this.Status = _data.GetStatus(false);

            this.EEPROM = new byte[6];

            // stID is 4 bytes so that index 3 (the raw value) always exists. Short or null sources
            // leave missing bytes 0.
            this.stID = new byte[4];

            byte[] src = _data.GetStID();
            if (src != null)
            {
                for (int i = 0; i < src.Length; i++)
                {
                    if (i < this.stID.Length)
                        this.stID[i] = src[i];
                }
            }

            // EEPROM[2] serves as the threshold in UpdErrors and both display methods. A null
            // source leaves it 0.
            src = _data.GetEEPROM();
            if (src != null)
            {
                for (int i = 0; i < src.Length; i++)
                {
                    if (i < this.EEPROM.Length)
                        this.EEPROM[i] = src[i];
                }
            }

            this.fragment_type = Enums.Fragment_Type.FRAGMENT_IPTMA_0x04_0x0x;
            this.write_eeprom_type = Enums.EEPROM_cmd.WRITE_EEPROM_6_CRC;
            this.read_eeprom_type = Enums.EEPROM_cmd.READ_EEPROM_6;
            this.read_id_type = Enums.StID_cmd.READ_STID_4;

            this.name_full = "Тепловой";
            this.name_small = "ИПТМА";
            this.name = "Т";
            this.buttons = 10;
            this.unaddresed_support = true;

            this.haveDiagMain = true;

            this.Autodetect = true;

            this.DiagMainParams = new float[6];
            // These fixed axis and scale labels are the only entries in these arrays;
            // UpdGraficInfo later overwrites DiagMainParamsString[0..3].
            this.DiagMainNameString = new string[3] { "T", "T, RAW", "T, °C" };
            this.DiagMainParamsString = new string[5] { "Min", "Max", "0", "0,1", "" };
            this.DiagMainParamsSourceString = new string[5] { "Min", "Max", "0", "0,1", "" };
            this.DiagMainPoints = new bool[6];
        }

        #endregion

        #region Методы

        /// <summary>
        /// The threshold in EEPROM[2] feeds both the error test and the display, so all three steps
        /// rerun after an EEPROM read.
        /// </summary>
        public void UpdEEPROM()
        {
            this.UpdErrors();
            this.UpdGraficInfo();
            this.GetDiagnosticData();
        }

        /// <summary>
        /// Only the error flags are refreshed here; graph values and diagnostic rows keep their
        /// earlier contents.
        /// </summary>
        public void UpdStID()
        {
            if (this.stID != null)
            {
                this.UpdErrors();
            }
        }

        /// <summary>
        /// Plots raw stID[3] on a fixed scale from 0 to 0x1B, with stID[2] in slot 2 and the
        /// EEPROM[2] threshold in slot 3. Min, max and threshold are also shown through
        /// Get_TempMapNTC, while the source strings keep the raw numbers.
        /// </summary>
        public void UpdGraficInfo()
        {
            this.DiagMainValue = this.stID[3];
            this.DiagMainValueSource = this.stID[3];
            this.DiagMainValueString = this.stID[3].ToString();
            this.DiagMainValueString2 = General.Device.Get_TempMapNote(this.stID[3]).ToString();
            this.DiagMainParams[0] = 0;
            this.DiagMainParams[1] = 0x1B;
            this.DiagMainParams[2] = this.stID[2];
            this.DiagMainParams[3] = this.EEPROM[2];
            this.DiagMainParams[4] = 0;
            this.DiagMainParams[5] = 0;
            this.DiagMainParamsString[0] = General.Device.Get_TempMapNTC(0).ToString();
            this.DiagMainParamsString[1] = General.Device.Get_TempMapNTC(0x1B).ToString();
            this.DiagMainParamsString[2] = "";
            this.DiagMainParamsString[3] = General.Device.Get_TempMapNTC(this.EEPROM[2]).ToString();
            this.DiagMainParamsSourceString[0] = "0";
            // "27" is the decimal form of the 0x1B maximum written to DiagMainParams[1].
            this.DiagMainParamsSourceString[1] = "27";
            this.DiagMainParamsSourceString[2] = "";
            this.DiagMainParamsSourceString[3] = this.EEPROM[2].ToString();
            this.DiagMainParamsSourceString[4] = "";
        }

        /// <summary>
        /// Both error bytes are cleared on each call. Bit 4 of stID[1] adds 4 to error_main.
        /// </summary>
        public void UpdErrors()
        {
            if (this.stID == null)
                return;

            this.error_main = 0;
            this.error_ext = 0;

            if (this.stID.Length > 1)
            {
                this.error_main |= (this.stID[1] >> 4 & 0x01) == 0x01 ? (byte)4 : (byte)0;

                // error_ext is set when the raw value reaches the threshold. For example, stID[3]
                // = 20 with EEPROM[2] = 20 sets it, and in st_Normal error_main then gains 0x10;
                // with stID[3] = 19 it stays 0.
                this.error_ext |= this.stID[3] >= this.EEPROM[2] ? (byte)1 : (byte)0;

                if ((this.State == Enums.StateDevice.st_Normal) && (this.error_ext != 0x00))
                    this.error_main |= 0x10;
            }
        }

        /// <summary>
        /// Writes three rows: the raw stID[2], the current stID[3] and the EEPROM[2] threshold.
        /// idx++ on column 5 advances to the next row, and column 0 of the fourth row is set to
        /// null.
        /// </summary>
        private void GetDiagnosticData()
        {
            int idx = 0;

            this.diag_list_txt[idx, 0] = Enums.StringNames.Current_lvl_zero;
            this.diag_list_txt[idx, 1] = null;
            this.diag_list_txt[idx, 2] = this.stID[2].ToString();
            this.diag_list_txt[idx, 3] = "";
            this.diag_list_txt[idx, 4] = "";
            this.diag_list_txt[idx++, 5] = "";

            this.diag_list_txt[idx, 0] = Enums.StringNames.Current_temp_x_tmp;
            // Shows the mapped temperature followed by its note in parentheses, with the raw byte
            // in column 2. The alarm row below repeats this format for EEPROM[2].
            this.diag_list_txt[idx, 1] = General.Device.Get_TempMapNTC(this.stID[3]) + "(" + General.Device.Get_TempMapNote(this.stID[3]) + ")";
            this.diag_list_txt[idx, 2] = this.stID[3].ToString();
            this.diag_list_txt[idx, 3] = ", °C";
            this.diag_list_txt[idx, 4] = "";
            this.diag_list_txt[idx++, 5] = "";

            this.diag_list_txt[idx, 0] = Enums.StringNames.Lvl_alarm_x_tmp;
            this.diag_list_txt[idx, 1] = General.Device.Get_TempMapNTC(this.EEPROM[2]) + "(" + General.Device.Get_TempMapNote(this.EEPROM[2]) + ")";
            this.diag_list_txt[idx, 2] = this.EEPROM[2].ToString();
            this.diag_list_txt[idx, 3] = ", °C";
            this.diag_list_txt[idx, 4] = "";
            this.diag_list_txt[idx++, 5] = "";

            this.diag_list_txt[idx, 0] = null;
        }

        #endregion
    }
}
