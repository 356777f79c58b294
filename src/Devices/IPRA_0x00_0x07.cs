/*
 * Builds an IPRA_0x00_0x07 device object from a generic DetectorGeneric record and turns its
 * status bytes into error flags and main-diagnostic display values. The constructor copies
 * identity fields, clamps stID to 4 bytes and EEPROM to 6 bytes, and fixes command kinds, labels
 * and display arrays. UpdStID runs UpdErrors, UpdGraficInfo and GetDiagnosticData in that order.
 * UpdEEPROM calls only GetDiagnosticData, so error flags change only through UpdStID or a direct
 * UpdErrors call. The error flags do not depend on State.
 */
namespace Devices
{
    class IPRA_0x00_0x07 : DetectorGeneric
    {
        #region Конструкторы

        /// <summary>
        /// _data is read for every field, so it must be non-null.
        /// </summary>
        public IPRA_0x00_0x07(DetectorGeneric _data)
        {
            this.Address = _data.GetAddress();
            this.Type = _data.GetTypeDevice();
            this.Revision = _data.GetRevision();
            this.State = _data.GetState();
            this.Line = _data.GetLine(false);
            this.Priznak = _data.GetPriznak(false);
            this.Status = _data.GetStatus(false);

            this.EEPROM = new byte[6];

            // stID is capped at 4 bytes; source bytes beyond that are dropped, and short or null
            // sources leave zeros.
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

            // EEPROM is copied the same way into 6 bytes.
            src = _data.GetEEPROM();
            if (src != null)
            {
                for (int i = 0; i < src.Length; i++)
                {
                    if (i < this.EEPROM.Length)
                        this.EEPROM[i] = src[i];
                }
            }

            this.fragment_type = Enums.Fragment_Type.FRAGMENT_IPRA_0x00_0x07;
            this.write_eeprom_type = Enums.EEPROM_cmd.WRITE_EEPROM_6_CRC;
            this.read_eeprom_type = Enums.EEPROM_cmd.READ_EEPROM_x;
            this.read_id_type = Enums.StID_cmd.READ_STID_x;

            this.name_full = "Ручной";
            this.name_small = "СПРА";
            this.name = "Р";
            this.buttons = 10;
            this.unaddresed_support = true;

            this.haveDiagMain = true;

            this.DiagMainParams = new float[6];
            this.DiagMainNameString = new string[3] { "", "", "" };
            this.DiagMainParamsString = new string[5] { "", "", "", "", "" };
            this.DiagMainParamsSourceString = new string[5] { "", "", "", "", "" };
            this.DiagMainPoints = new bool[6];
        }

        #endregion

        #region Методы

        /// <summary>
        /// Error flags are not recomputed here, so they keep whatever the last UpdErrors call
        /// produced.
        /// </summary>
        public void UpdEEPROM()
        {
            this.GetDiagnosticData();
        }

        public void UpdStID()
        {
            if (this.stID != null)
            {
                this.UpdErrors();
                this.UpdGraficInfo();
                this.GetDiagnosticData();
            }
        }

        /// <summary>
        /// Both error bytes are zeroed first. If stID has one byte or fewer, they simply stay 0.
        /// </summary>
        public void UpdErrors()
        {
            if (this.stID == null)
                return;


            this.error_main = 0;
            this.error_ext = 0;
            
            if (this.stID.Length > 1)
            {
                // Bit 0 of stID[1] sets error_ext. Bit 4 adds 4 to error_main, and a set error_ext
                // adds 128 whatever the State is. For example, stID[1] = 0x11 gives error_ext 1
                // and error_main 132, while 0x10 gives error_main 4.
                this.error_ext |= (this.stID[1] & 0x01) == 0x01 ? (byte)1 : (byte)0;

                this.error_main |= (this.stID[1] >> 4 & 0x01) == 0x01 ? (byte)4 : (byte)0;
                this.error_main |= (this.error_ext != 0x00) ? (byte)128 : (byte)0;
            }
        }

        /// <summary>
        /// st_Alarm yields 75, st_Err yields 15 and any other state yields 45, each with one fixed
        /// label in both strings. The parameter slots get the same constants on every call.
        /// </summary>
        public void UpdGraficInfo()
        {
            if (this.State == Enums.StateDevice.st_Alarm)
            {
                this.DiagMainValue = 75;
                this.DiagMainValueSource = 75;
                this.DiagMainValueString = "Тревога";
                this.DiagMainValueString2 = "Тревога";
            }
            else if (this.State == Enums.StateDevice.st_Err)
            {
                this.DiagMainValue = 15;
                this.DiagMainValueSource = 15;
                this.DiagMainValueString = "Ошибка";
                this.DiagMainValueString2 = "Ошибка";
            }
            else
            {
                this.DiagMainValue = 45;
                this.DiagMainValueSource = 45;
                this.DiagMainValueString = "Норма";
                this.DiagMainValueString2 = "Норма";
            }

            this.DiagMainParams[0] = 0;
            this.DiagMainParams[1] = 90;
            this.DiagMainParams[2] = 30;
            this.DiagMainParams[3] = 60;
            this.DiagMainParams[4] = 0;
            this.DiagMainParams[5] = 0;

            this.DiagMainParamsSourceString[0] = "";
            this.DiagMainParamsSourceString[1] = "";
            this.DiagMainParamsSourceString[2] = "";
            this.DiagMainParamsSourceString[3] = "";
            this.DiagMainParamsSourceString[4] = "";
        }

        private void GetDiagnosticData()
        {

        }

        #endregion
    }
}
