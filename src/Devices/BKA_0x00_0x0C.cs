/*
 * Wraps a generic detector record as a switching unit with a 4-byte status block (stID) and a
 * 6-byte EEPROM image, and turns the status bytes into error flags and a gauge reading. The
 * constructor copies identity and both byte arrays from the source record. UpdStID then runs
 * UpdErrors, then UpdGraficInfo, then GetDiagnosticData. UpdGraficInfo reads the error_ext that
 * UpdErrors has just built, so it must run after it. GetErrorType and GetErrorOtherType work out
 * the same flags from stID without writing any fields.
 */
using System;
using Enums;

namespace Devices
{
    internal class BKA_0x00_0x0C : DetectorGeneric
    {
        /// <summary>
        /// Takes identity, state and status from the source record. Its status and EEPROM bytes are
        /// copied into arrays of this class's own fixed size, so a longer source is cut short and a
        /// shorter one leaves the remaining bytes at zero.
        /// </summary>
        public BKA_0x00_0x0C(DetectorGeneric _data)
        {
            Address = _data.GetAddress();
            Type = _data.GetTypeDevice();
            Revision = _data.GetRevision();
            State = _data.GetState();
            Line = _data.GetLine(false); 
            Priznak = _data.GetPriznak(false);
            Status = _data.GetStatus(false);

            // These sizes set the upper bound for every stID and EEPROM index used below; stID[3]
            // is the last status byte read.
            EEPROM = new byte[6];
            stID = new byte[4];
            address_range = 4;

            fragment_type = Fragment_Type.FRAGMENT_BKA_0x00_0x0C;
            write_eeprom_type = EEPROM_cmd.WRITE_EEPROM_6_CRC;
            read_eeprom_type = EEPROM_cmd.READ_EEPROM_6;
            read_id_type = StID_cmd.READ_STID_x;

            name_full = "Блок коммутации";
            name_small = "БКА";
            name = "БК";
            buttons = 14;

            // A null source array leaves the freshly allocated array all zeros; with a 6-byte
            // source only stID[0..3] are filled.
            byte[] temp = _data.GetStID();
            if (temp != null)
                for (int i = 0; i < temp.Length; i++) if (i < stID.Length) stID[i] = temp[i];

            temp = _data.GetEEPROM();
            if (temp != null)
                for (int i = 0; i < temp.Length; i++)
                    if (i < EEPROM.Length)
                        EEPROM[i] = temp[i];


            haveDiagMain = true;

            // The gauge parameter arrays get DiagMainNumsColumn + 2 = 6 slots, which matches
            // DiagMainParams[0..5] written in UpdGraficInfo.
            DiagMainNumsColumn = 4;//Колличество колонок отображения данных
            DiagMainParams = new float[DiagMainNumsColumn + 2];
            DiagMainNameString = new string[] { String.Empty, String.Empty, String.Empty };
            DiagMainParamsString = new string[] { String.Empty, String.Empty, String.Empty, String.Empty, String.Empty };
            DiagMainParamsSourceString = new string[] { String.Empty, String.Empty, String.Empty, String.Empty, String.Empty };
            DiagMainPoints = new bool[DiagMainNumsColumn + 2];
        }

        /// <summary>
        /// Refreshes the error flags from the current stID and then runs the EEPROM-based
        /// diagnostics.
        /// </summary>
        public void UpdEEPROM()
        {
            UpdErrors();
            GetDiagnosticData();
        }

        /// <summary>
        /// The order matters: UpdGraficInfo picks its reading from the error_ext that UpdErrors has
        /// just rebuilt.
        /// </summary>
        public void UpdStID()
        {
            if (stID == null) return;
            UpdErrors();
            UpdGraficInfo();
            GetDiagnosticData();
        }

        /// <summary>
        /// Rebuilds error_main and error_ext from scratch. Example: with stID[2] = 0x53 and stID[3]
        /// = 0x40, the B2 selector (0x53 &gt;&gt; 4) &amp; 3 = 1 sets 0x0008 and the low nibble 3
        /// sets 0x0200. That gives error_ext = 0x0208, plus ATTENTION in the normal state and
        /// ERROR_OTHER.
        /// </summary>
        public void UpdErrors()
        {
            if (stID == null) return;
            error_main = 0;
            error_ext = 0;
            int temp_main = 0;

            // An alarm state is demoted to an error state when bit 0 of stID[1] is clear.
            if (State == StateDevice.st_Alarm)
                if ((stID[1] & 0x01) != 0x01)
                    State = StateDevice.st_Err;


            //Перегрузка Б2 П3
            if ((stID[3] & 0b01000000) != 0)
                switch ((stID[2] >> 4) & 0x03)
                {
                    // The B2 overload is used only when stID[3] bit 6 is set; bits 4-5 of stID[2]
                    // say where it is. Selector 0 (the whole loop) goes to temp_main, so it does
                    // not count towards the attention check below.
                    case 0: temp_main |= 0b0000000000000001; break;//Шлейф 
                    case 1: error_ext |= 0b0000000000001000; break;//Полшлейф 1 
                    case 2: error_ext |= 0b0000000000000100; break;//Подшлейф 2
                    case 3: error_ext |= 0b0000000000000010; break;//Подшлейф 3
                    default: error_ext |= 0b0000000000001000; break;//Шлейф 
                }

            //Перегрузка Б1 П3
            if ((stID[3] & 0b10000000) != 0)
                switch ((stID[2] >> 6) & 0x03)
                {
                    // Same as for B2, but enabled by stID[3] bit 7 and selected by bits 6-7 of
                    // stID[2].
                    case 0: temp_main |= 0b0000000000010000; break;//Шлейф 
                    case 1: error_ext |= 0b0000000010000000; break;//Полшлейф 1 
                    case 2: error_ext |= 0b0000000001000000; break;//Подшлейф 2 
                    case 3: error_ext |= 0b0000000000100000; break;//Подшлейф 3 
                    default: error_ext |= 0b0000000010000000; break;//Шлейф 
                }

            //П3
            switch (stID[2] & 0x0F)
            {
                // The low nibble of stID[2] gives the loop state. Only 0 goes to temp_main; any
                // value other than 0, 3, 12 or 15 is flagged with the same bit as 12.
                case 0: temp_main |= 0b0000100000000000; break;//Норма
                case 3: error_ext |= 0b0000001000000000; break;//Обрыв
                case 12: error_ext |= 0b0000000100000000; break;//Короткое замыкание
                case 15: error_ext |= 0b0000010000000000; break;//Запуск
                default: error_ext |= 0b0000000100000000; break;//неисправен
            }

            // ATTENTION is raised only in the normal state, and only from the error_ext bits set
            // so far, before the temp_main bits are merged in.
            if (State == StateDevice.st_Normal)
            {
                if (error_ext != 0)
                    error_main |= (int)DeviceErrors.ERROR_ATTENTION;//включение сигнала Предупреждение
            }

            // Merging after the attention check keeps the whole-loop overload and normal bits
            // visible in error_ext without raising attention. Example: stID[2] = 0x00 and stID[3]
            // = 0xC0 give temp_main = 0x0811 and no attention.
            error_ext |= temp_main;


            if (stID.Length > 1)
            {

                //Дополнительная информация B1 ext
                if (IsHaveIsolator())
                {
                    // The isolator bits 2 and 3 of stID[1] count only when IsHaveIsolator reports
                    // an isolator.
                    error_main |= (((stID[1] >> 2) & 1) == 0 ? 0 : (int)DeviceErrors.ERROR_ISO);//включение сигнала Предупреждение
                    error_main |= (((stID[1] >> 3) & 1) != 0 ? (int)DeviceErrors.ERROR_ISO_PR : 0);//включение сигнала Предупреждение
                }
                error_main |= (((stID[1] >> 4) & 1) != 0 ? (int)DeviceErrors.ERROR_EEPROM : 0);//включение сигнала Предупреждение
                // ERROR_OTHER ignores exactly the bits that came from temp_main. In the 0x0811
                // example error_ext & ~0x0811 is 0, so no flag is raised.
                error_main |= ((error_ext & ~temp_main) != 0 ? (int)DeviceErrors.ERROR_OTHER : 0);//включение сигнала Предупреждение
            }

        }

        /// <summary>
        /// Chooses one reading by priority: run (0x0400), then break (0x0200), then fault (0x0100),
        /// else normal. When several bits are set, the first match in this order wins.
        /// </summary>
        public void UpdGraficInfo()
        {
            if ((error_ext & 0b0000010000000000) != 0)
            {
                DiagMainValue = 62;
                DiagMainValueSource = 62;
                DiagMainValueString = StringNames.Run;
                DiagMainValueString2 = StringNames.Run;
            }
            else
            if ((error_ext & 0b0000001000000000) != 0)
            {
                DiagMainValue = 12;
                DiagMainValueSource = 12;
                DiagMainValueString = StringNames.Break_;
                DiagMainValueString2 = StringNames.Break_;
            }
            else
             if ((error_ext & 0b0000000100000000) != 0)
            {
                DiagMainValue = 87;
                DiagMainValueSource = 87;
                DiagMainValueString = StringNames.Mistake;
                DiagMainValueString2 = StringNames.Mistake;
            }
            else
            {
                DiagMainValue = 37;
                DiagMainValueSource = 37;
                DiagMainValueString = StringNames.Norma;
                DiagMainValueString2 = StringNames.Norma;
            }


            // The gauge runs from 0 to 100 with marks at 25, 50 and 75, and the chosen value (62,
            // 12, 87 or 37) is drawn on this scale.
            DiagMainParams[0] = 0; //from
            DiagMainParams[1] = 100;//to
            DiagMainParams[2] = 25;
            DiagMainParams[3] = 50;
            DiagMainParams[4] = 75;
            DiagMainParams[5] = 0;
            DiagMainParamsSourceString[0] = String.Empty;
            DiagMainParamsSourceString[1] = String.Empty;
            DiagMainParamsSourceString[2] = String.Empty;
            DiagMainParamsSourceString[3] = String.Empty;
            DiagMainParamsSourceString[4] = String.Empty;
        }

        /// <summary>
        /// Only checks EEPROM for null; it produces no diagnostic rows for this unit.
        /// </summary>
        private void GetDiagnosticData()
        {
            if (EEPROM == null) return;
        }

        /// <summary>
        /// Returns the error_main flags without ATTENTION and without touching any field.
        /// ERROR_OTHER comes from GetErrorOtherType rather than from the stored error_ext.
        /// </summary>
        public int GetErrorType()
        {
            if (stID == null) return 0;
            int temp_main = 0;

            if (stID.Length > 1)
            {
                //Дополнительная информация B1 ext
                if (IsHaveIsolator())
                {
                    temp_main |= (((stID[1] >> 2) & 1) == 0 ? 0 : (int)DeviceErrors.ERROR_ISO);//включение сигнала Предупреждение
                    temp_main |= (((stID[1] >> 3) & 1) != 0 ? (int)DeviceErrors.ERROR_ISO_PR : 0);//включение сигнала Предупреждение
                }
                temp_main |= (((stID[1] >> 4) & 1) != 0 ? (int)DeviceErrors.ERROR_EEPROM : 0);//включение сигнала Предупреждение
                temp_main |= (GetErrorOtherType() != 0 ? (int)DeviceErrors.ERROR_OTHER : 0);//включение сигнала Предупреждение
            }

            return temp_main;
        }

        /// <summary>
        /// Uses the same bit layout as UpdErrors but sets only fault bits. Whole-loop selectors and
        /// nibble 0 add nothing, and unlike UpdErrors a nibble other than 3, 12 or 15 adds nothing
        /// either. So stID[2] = 0x05 gives 0 here but 0x0100 in UpdErrors.
        /// </summary>
        public int GetErrorOtherType()
        {
            if (stID == null) return 0;
            int temp_main = 0;
            //Перегрузка Б2 П3
            if ((stID[3] & 0b01000000) != 0)
                switch ((stID[2] >> 4) & 0x03)
                {
                    case 1: temp_main |= 0b0000000000001000; break;//Полшлейф 1 
                    case 2: temp_main |= 0b0000000000000100; break;//Подшлейф 2
                    case 3: temp_main |= 0b0000000000000010; break;//Подшлейф 3
                }

            //Перегрузка Б1 П3
            if ((stID[3] & 0b10000000) != 0)
                switch ((stID[2] >> 6) & 0x03)
                {
                    case 1: temp_main |= 0b0000000010000000; break;//Полшлейф 1 
                    case 2: temp_main |= 0b0000000001000000; break;//Подшлейф 2 
                    case 3: temp_main |= 0b0000000000100000; break;//Подшлейф 3 
                }

            //П3
            switch (stID[2] & 0x0F)
            {
                case 3: temp_main |= 0b0000001000000000; break;//Обрыв
                case 15: temp_main |= 0b0000010000000000; break;//Запуск
                case 12: temp_main |= 0b0000000100000000; break;//Короткое замыкание
            }

            return temp_main;
        }

        /// <summary>
        /// Gives text only for nibbles 3, 15 and 12 of stID[2], and an empty string for every other
        /// value.
        /// </summary>
        internal string GetErrorOtherTypeString()
        {
            string str = "";

            //П3
            switch (stID[2] & 0x0F)
            {
                case 3: str = "Обрыв цепи упр., нет питания"; break;//Обрыв
                case 15: str = "Запуск"; break;//Запуск
                case 12: str = "Неисправность"; break;//Короткое замыкание
            }
            return str;
        }
    }
}
