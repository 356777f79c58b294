/*
 * Builds the device object for revision 0x08 of the smoke detector: six EEPROM bytes, four stID
 * bytes, always the CRC write command, and a main diagram. The zero reference is always EEPROM[5]
 * and the alarm level EEPROM[2], scaled by 0.1/(zero - alarm). The diagram uses a fixed reversed
 * axis of 36 minus the reading. UpdEEPROM refreshes errors, diagram and diagnostic table in that
 * order. UpdStID only refreshes the error masks.
 */
using System;
using IXBENEX;

namespace Devices
{
    /// Детектор дыма, дипазон 0х08
    class IPDOTA_0x08 : DetectorGeneric
    {
        // конструктор от обычного детектора
        public IPDOTA_0x08(DetectorGeneric _data)
        {
            // заполняю информацией
            this.Address = _data.GetAddress();
            this.Type = _data.GetTypeDevice();
            this.Revision = _data.GetRevision();
            this.State = _data.GetState();
            this.Line = _data.GetLine(false);
            this.Priznak = _data.GetPriznak(false);
            this.Status = _data.GetStatus(false);

            // старые прибы не умеют работать вне адресного шлейфа
            this.unaddresed_support = true;
            
            // создаю и заполняю массив EEPROM
            this.EEPROM = new byte[6];
            // Source bytes are truncated or zero-padded to these lengths. A null source leaves the
            // array all zero.
            this.stID = new byte[4];
            byte[] _data_spare = _data.GetStID();
            if(_data_spare != null)
            {
                for(int cnt = 0;cnt < _data_spare.Length;cnt++)
                {
                    if(cnt < this.stID.Length)
                    {
                        this.stID[cnt] = _data_spare[cnt];
                    }
                }
            }
            
            // создаю и заполняю массив EEPROM
            _data_spare = _data.GetEEPROM();
            if(_data_spare != null)
            {
                for(int cnt = 0;cnt < _data_spare.Length;cnt++)
                {
                    if(cnt < this.EEPROM.Length)
                    {
                        this.EEPROM[cnt] = _data_spare[cnt];
                    }
                }
            }

            // определяю нафига нужен этот прибор
            this.fragment_type = Enums.Fragment_Type.FRAGMENT_IPDOTA_0x08;

            // определяю команду записи EEPROM для прибора
            this.write_eeprom_type = Enums.EEPROM_cmd.WRITE_EEPROM_6_CRC;

            // определяю команду чтения EEPROM для прибора
            this.read_eeprom_type = Enums.EEPROM_cmd.READ_EEPROM_6;

            // определяю команду чтения STATUS прибора
            this.read_id_type = Enums.StID_cmd.READ_STID_4;

            // вывод
            this.name_full = "Дымовой";
            this.name_small = "СПДОТА";
            this.name = "Д";

            this.buttons = 10;

            // поддержка диаграммы
            this.haveDiagMain = true;

            // настройки диаграммы
            // параметры
            this.DiagMainParams = new float[(int)Enums.DiagMainBorders.COUNT];
            // The labels match the 0x02-0x07 layout. UpdGraficInfo overwrites the MIN, MAX, NORM,
            // ALARM and MID1 entries of DiagMainParamsSourceString with numbers.
            this.DiagMainNameString = new String[]{// название параметра
                "D",
                "D, RAW", 
                "D, db/m"};
            this.DiagMainParamsString = new String[]{// перевод параметра
                "Min",
                "Max",
                "0",
                "0,1",
                ""};
            this.DiagMainParamsSourceString = new String[]{// перевод параметра источника
                "Min",
                "Max",
                "0",
                "0,1",
                ""};
            this.DiagMainPoints = new bool[]{
                false,
                false,
                false,
                false,
                false,
                false
                };
        }

        // выполнить обновления графика при новом значении EEPROM
        public void UpdEEPROM()
        {
            // после загрузки обновляем статус
            this.UpdErrors();

            this.UpdGraficInfo();

            this.GetDiagnosticData();
        }

        // выполнить обновления графика при новом значении stID
        public void UpdStID()
        {
            if(this.stID != null)
            {
                // Only the masks are refreshed here. The diagram and the diagnostic table keep the
                // values from the last UpdEEPROM call.
                this.UpdErrors();

            }
        }

        public void UpdGraficInfo()
        {
            // The axis top is fixed at 36. MIN therefore always works out to 0, and user_max 32
            // matches the error_ext bit 4 threshold in UpdErrors.
            float min = 36;
            float max = 36;

                // данные
            float user_min = 0;
            float user_max = 32;
            
            float user_level_zero = (float)EEPROM[5];
            float user_alarm_level = (float)EEPROM[2];
            
            float current_level = stID[3];
            // Unlike the 0x02-0x07 class, this value is not clamped, so a reading of 40 plots as
            // 36-40=-4.
            float current_level_reverse = max - stID[3];

            // Example: EEPROM[5]=30 and EEPROM[2]=20 give koef 0.01. A reading of 25 then shows
            // 0.05 in DiagMainValueString2.
            float koef = 0.1f/(user_level_zero - user_alarm_level);

            this.DiagMainValue = current_level_reverse;
            this.DiagMainValueSource = current_level_reverse;

            this.DiagMainValueString = current_level.ToString();
            this.DiagMainValueString2 = Math.Round(((user_level_zero - current_level) * koef), 3, MidpointRounding.AwayFromZero).ToString();

            // With zero 30 and alarm 20, the borders are MIN 0, MAX 36, NORM 6, ALARM 16 and MID2
            // -(32-30)=-2.
            this.DiagMainParams[(int)Enums.DiagMainBorders.MIN] = max-min;
            this.DiagMainParams[(int)Enums.DiagMainBorders.MAX] = max-user_min;
            this.DiagMainParams[(int)Enums.DiagMainBorders.NORM] = max-user_level_zero;
            this.DiagMainParams[(int)Enums.DiagMainBorders.ALARM] = max-user_alarm_level;
            this.DiagMainParams[(int)Enums.DiagMainBorders.MID1] = 0;
            this.DiagMainParams[(int)Enums.DiagMainBorders.MID2] = -(user_max-user_level_zero);

            // текст вывода параметров
            this.DiagMainParamsSourceString[(int)Enums.DiagMainBorders.MIN] = min.ToString();
            this.DiagMainParamsSourceString[(int)Enums.DiagMainBorders.MAX] = user_min.ToString();
            this.DiagMainParamsSourceString[(int)Enums.DiagMainBorders.NORM] = user_level_zero.ToString();
            this.DiagMainParamsSourceString[(int)Enums.DiagMainBorders.ALARM] = user_alarm_level.ToString();
            this.DiagMainParamsSourceString[(int)Enums.DiagMainBorders.MID1] = "";
        }

        /// <summary>
        /// Rebuilds both masks from zero. Only bit 4 of stID[1] is checked here, adding 4 to
        /// error_main.
        /// </summary>
        public void UpdErrors()
        {
            if(this.stID == null)
            {
                return;
            }

            // сбрасываю переменные
            this.error_main = 0;
            this.error_ext = 0;

            // error_ext gets 4 when stID[3] is above 32 and 8 when it is below the alarm byte
            // EEPROM[2]. For example, stID[3]=15 with EEPROM[2]=20 gives 8.
            if(this.stID.Length > 1)
            {
                /**************************************************/
                /* выставляю проверки СТАТУСА */
                // проверка наличия прежней ошибки перед KZ
                this.error_main |= ((this.stID[1] >> 4) & 1)!=0 ? 4 : 0;
                
            
                /**************************************************/
                /* выставляю проверки EEPROM */

                // проверка выше большого диапазона
                this.error_ext |= this.stID[3] > 32 ? 4 : 0;

                // проверка ниже 2 - неверная установка
                this.error_ext |= this.stID[3] < this.EEPROM[2] ? 8 : 0;

            }

            // Extended bits raise error_main 16 only while State is st_Normal.
            if (this.State == Enums.StateDevice.st_Normal && this.error_ext != 0)
            {
                this.error_main |= 16;
            }
        }

        /// <summary>
        /// Labels are literal strings rather than StringNames entries. koef is derived from the
        /// integer difference of the zero and alarm bytes.
        /// </summary>
        private void GetDiagnosticData()
        {
            float koef = (float)0.1/(EEPROM[5] - EEPROM[2]);

            int index = 0;
            // текущий уровень
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.TYPE] = "Тек.ур.дыма";
            // Byte subtraction is done in int before the float cast, so a reading above the zero
            // byte gives a negative value. With EEPROM[5]=30, stID[3]=35 and koef 0.01, the result
            // is -0.05.
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE] = Math.Round(((float)(EEPROM[5] - stID[3]) * koef), 3, MidpointRounding.AwayFromZero).ToString();
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_SOURCE] = stID[3].ToString();
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_MEAS] = ", db/m";
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.NECESSARY] = "";
            this.diag_list_txt[index++, (int)Enums.Diagnostic_index.ERROR] = (stID[3] != EEPROM[5]) ? "1" : "";
            
            // нулевой фоновый уровень 
            if(stID[3] != EEPROM[5])
            {
                // This row exists only when the reading differs from EEPROM[5]. Its VALUE is
                // always "0" because the byte is subtracted from itself.
                this.diag_list_txt[index, (int)Enums.Diagnostic_index.TYPE] = "Фон при 0";
                this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE] = Math.Round(((float)(EEPROM[5] - EEPROM[5]) * koef), 3, MidpointRounding.AwayFromZero).ToString();
                this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_SOURCE] = EEPROM[5].ToString();
                this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_MEAS] = ", db/m";
                this.diag_list_txt[index, (int)Enums.Diagnostic_index.NECESSARY] = "";
                this.diag_list_txt[index++, (int)Enums.Diagnostic_index.ERROR] = "";
            }

            // нулевой уровень
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.TYPE] = "Уровень '0'";
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE] = null;
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_SOURCE] = stID[2].ToString();
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_MEAS] = ", db/m";
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.NECESSARY] = "";
            this.diag_list_txt[index++, (int)Enums.Diagnostic_index.ERROR] = "";

            // уровень срабатывания
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.TYPE] = "Ур.тревоги";
            // For any differing zero and alarm bytes, this row shows 0.1, e.g. (30-20)*0.01.
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE] = Math.Round(((float)(EEPROM[5] - EEPROM[2]) * koef), 3, MidpointRounding.AwayFromZero).ToString();
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_SOURCE] = EEPROM[2].ToString();
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_MEAS] = ", db/m";
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.NECESSARY] = "";
            this.diag_list_txt[index++, (int)Enums.Diagnostic_index.ERROR] = "";
            
            // The end-marker row falls at index 3 or 4, depending on whether the background row
            // was written.
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.TYPE] = null;
        }
    }
}
