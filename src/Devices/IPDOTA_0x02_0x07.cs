/*
 * Builds the device object for the next revision range of the smoke detector, with six EEPROM
 * bytes and four stID bytes, and configures a main diagram. UpdEEPROM runs UpdErrors,
 * UpdGraficInfo and GetDiagnosticData in that order; UpdStID skips the diagram. The zero reference
 * is EEPROM[1] for Revision below 3 and EEPROM[5] otherwise, and EEPROM[2] is the alarm level.
 * Both the diagram and the table scale raw differences by 0.1/(zero - alarm), so a reading equal
 * to the alarm level shows as 0.1. The diagram axis is reversed: it plots max minus the reading,
 * so a smaller raw reading sits higher.
 */
using System;
using IXBENEX;

namespace Devices
{
    /// Детектор дыма, дипазон 0х02-0х07
    class IPDOTA_0x02_0x07 : DetectorGeneric
    {
        // конструктор от обычного детектора
        public IPDOTA_0x02_0x07(DetectorGeneric _data)
        {
            // заполняю информацией
            this.Address = _data.GetAddress();
            this.Type = _data.GetTypeDevice();
            this.Revision = _data.GetRevision();
            this.State = _data.GetState();
            this.Line = _data.GetLine(false);
            this.Priznak = _data.GetPriznak(false);
            this.Status = _data.GetStatus(false);

            // создаю и заполняю массив EEPROM
            this.EEPROM = new byte[6];
            // Both arrays are filled by truncating or zero-padding the source bytes. A null source
            // leaves that array all zero.
            this.stID = new byte[4];
         
            // заполняю текущие данные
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
            this.fragment_type = Enums.Fragment_Type.FRAGMENT_IPDOTA_0x02_0x07;

            // определяю команду записи EEPROM для прибора
            if(this.Revision == 2)
            {
                // Only Revision exactly 2 uses the plain six-byte write. Every other revision,
                // lower or higher, uses the CRC variant.
                this.write_eeprom_type = Enums.EEPROM_cmd.WRITE_EEPROM_6;
            }
            else
            {
                this.write_eeprom_type = Enums.EEPROM_cmd.WRITE_EEPROM_6_CRC;
            }
            // определяю команду чтения EEPROM для прибора
            this.read_eeprom_type = Enums.EEPROM_cmd.READ_EEPROM_6;

            // определяю команду чтения STATUS прибора
            this.read_id_type = Enums.StID_cmd.READ_STID_4;

            // старые прибы не умеют работать вне адресного шлейфа
            this.unaddresed_support = true;

            // авто определение
            this.Autodetect = true;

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
            // The name array holds three entries and each parameter-label array five.
            // DiagMainParams is sized by DiagMainBorders.COUNT. UpdGraficInfo later overwrites the
            // MIN, MAX, NORM, ALARM and MID1 entries of DiagMainParamsSourceString with numbers.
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

            // UpdGraficInfo runs only from here, so a stID-only update leaves the diagram showing
            // the reading from the last EEPROM load.
            this.UpdGraficInfo();

            this.GetDiagnosticData();
        }

        // выполнить обновления графика при новом значении stID
        public void UpdStID()
        {
            if(this.stID != null)
            {
                this.UpdErrors();

                this.GetDiagnosticData();
            }
        }

        public void UpdGraficInfo()
        {
            float min = 0;
            float max = 0;

            // min and max are always equal: 37 when stID[2] is strictly between 27 and 45,
            // otherwise 27. For example, stID[2]=30 gives 37, and stID[2]=45 gives 27 because the
            // bounds are exclusive.
            if (this.stID[2] > 27 && this.stID[2]<45)
            {
                min = 37;
                max = 37;
            }
            else
            {
                min = 27;
                max = 27;
            }

                // данные
            float user_min = 0;
            // The same stID[2] window picks 31 or 25. These are also the thresholds UpdErrors uses
            // for error_ext bit 4.
            float user_max = (this.stID[2] > 27 && this.stID[2] < 45) ? 31 : 25;
            
            // Revisions 0 to 2 keep the zero reference in EEPROM[1]; later revisions keep it in
            // EEPROM[5].
            float user_level_zero = (Revision < 3) ? EEPROM[1] : EEPROM[5];
            float user_alarm_level = (float)EEPROM[2];
            
            float current_level = stID[3];

            float current_level_reverse = max - stID[3];
            // A reading above max would plot below the axis, so it is clamped. With max 37 and
            // stID[3]=40, 37-40=-3 becomes 0.
            if(current_level_reverse < 0)
            {
                current_level_reverse = (float)0;
            }

            // Example: zero 30 and alarm 20 give koef 0.01. A reading of 25 then shows
            // (30-25)*0.01=0.05 in DiagMainValueString2, and a reading of 20 shows 0.1.
            float koef = 0.1f/(user_level_zero - user_alarm_level);

            this.DiagMainValue = current_level_reverse;
            this.DiagMainValueSource = current_level_reverse;

            this.DiagMainValueString = current_level.ToString();
            this.DiagMainValueString2 = Math.Round(((user_level_zero - current_level) * koef), 3, MidpointRounding.AwayFromZero).ToString();

            // Borders are in reversed coordinates. MIN is max-min, which is 0 because the two are
            // equal, and MAX is max itself. With max 37, zero 30 and alarm 20, NORM is 7 and ALARM
            // is 17.
            this.DiagMainParams[(int)Enums.DiagMainBorders.MIN] = max-min;
            this.DiagMainParams[(int)Enums.DiagMainBorders.MAX] = max-user_min;
            this.DiagMainParams[(int)Enums.DiagMainBorders.NORM] = max-user_level_zero;
            this.DiagMainParams[(int)Enums.DiagMainBorders.ALARM] = max-user_alarm_level;
            this.DiagMainParams[(int)Enums.DiagMainBorders.MID1] = 0;
            this.DiagMainParams[(int)Enums.DiagMainBorders.MID2] = -(user_max-user_level_zero);

            // An alarm byte of 0 would put ALARM exactly on MAX. Decrementing it keeps the two
            // borders one unit apart, e.g. 37 becomes 36.
            if(this.DiagMainParams[(int)Enums.DiagMainBorders.MAX] == this.DiagMainParams[(int)Enums.DiagMainBorders.ALARM])
            {
                this.DiagMainParams[(int)Enums.DiagMainBorders.ALARM]--;
            }

            // текст вывода параметров
            this.DiagMainParamsSourceString[(int)Enums.DiagMainBorders.MIN] = min.ToString();
            // The MAX label shows user_min, i.e. 0, because on the reversed axis the top border
            // corresponds to raw 0. The MIN label shows the raw max of 37 or 27.
            this.DiagMainParamsSourceString[(int)Enums.DiagMainBorders.MAX] = user_min.ToString();
            this.DiagMainParamsSourceString[(int)Enums.DiagMainBorders.NORM] = user_level_zero.ToString();
            this.DiagMainParamsSourceString[(int)Enums.DiagMainBorders.ALARM] = user_alarm_level.ToString();
            this.DiagMainParamsSourceString[(int)Enums.DiagMainBorders.MID1] = "";
        }

        /// <summary>
        /// Rebuilds error_main and error_ext from zero. The order matters: error_main 16 is derived
        /// from error_ext at the end.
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

            // error_main gets 4 from bit 4 of stID[1] and 8 from bit 5. error_ext gets 4 when
            // stID[3] exceeds 31 inside the stID[2] window or 25 outside it; e.g. stID[2]=30 with
            // stID[3]=32 sets it. error_ext gets 8 when stID[3] is below the alarm byte EEPROM[2].
            if(this.stID.Length > 1)
            {
                /**************************************************/
                /* выставляю проверки СТАТУСА */
                // проверка наличия прежней ошибки перед KZ
                this.error_main |= ((this.stID[1] >> 4) & 1)!=0 ? 4 : 0;
                
                // проверка наличия прежней ошибки перед CLEAN
                this.error_main |= ((this.stID[1] >> 5) & 1)!=0 ? 8 : 0;

                /**************************************************/
                /* выставляю проверки EEPROM */

                // проверка диаметра камеры
                this.error_ext |= (this.stID[2] <= 27 || this.stID[2] >= 45) ?
                    (this.stID[3] > 25 ? 4 : 0) : (this.stID[3] > 31 ? 4 : 0);

                // проверка ниже 2 - неверная установка
                this.error_ext |= this.stID[3] < this.EEPROM[2] ? 8 : 0;

            }

            // Extended bits reach error_main as 16 only while State is st_Normal. In alarm or
            // other states they stay in error_ext alone.
            if (this.State == Enums.StateDevice.st_Normal && this.error_ext != 0)
            {
                this.error_main |= 16;
            }
        }

        // получить строку ошибки интовый вариант
        public int GetErrorExtInt(bool _source)
        {
            if(!_source)
            {
                return 0;
            }

            int data = 0;

            return data;
        }

        // получить строку ошибки текстовый вариант
        public String GetErrorExtString(bool _full)
        {
            if(!_full)
            {
                return "";
            }

            String data = "";

            return data;
        }

        /// <summary>
        /// The row set varies with the data: a background row is inserted only when the reading
        /// differs from the zero reference. Row positions after the first therefore shift by one in
        /// that case.
        /// </summary>
        private void GetDiagnosticData()
        {
            float koef = (float)0.1/(((Revision < 3) ? EEPROM[1] : EEPROM[5]) - EEPROM[2]);
            float user_level_zero = ((Revision < 3) ? EEPROM[1] : EEPROM[5]);

            int index = 0;
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.TYPE] = Enums.StringNames.Current_lvl_smoke; 
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE] = Math.Round(((user_level_zero - stID[3]) * koef), 3, MidpointRounding.AwayFromZero).ToString();
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_SOURCE] = stID[3].ToString();
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_MEAS] = "";
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.NECESSARY] = "";
            // This compares the byte reading exactly with the float zero reference; any difference
            // at all marks the row "1".
            this.diag_list_txt[index++, (int)Enums.Diagnostic_index.ERROR] = (stID[3] != user_level_zero) ? "1" : "";
              
            if(stID[3] != user_level_zero)
            {
                this.diag_list_txt[index, (int)Enums.Diagnostic_index.TYPE] = Enums.StringNames.Background_zero; 
                // zero minus zero always gives 0, so this row's VALUE is always "0". Only its
                // VALUE_SOURCE carries information.
                this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE] = Math.Round(((user_level_zero - user_level_zero) * koef), 3, MidpointRounding.AwayFromZero).ToString();
                // A zero reference byte of exactly 9 is displayed as 23; any other value is shown
                // as its own number.
                this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_SOURCE] = ((Revision < 3) ? EEPROM[1] : EEPROM[5]) == 9 ? "23" :((Revision < 3) ? EEPROM[1] : EEPROM[5]).ToString();
                this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_MEAS] = "";
                this.diag_list_txt[index, (int)Enums.Diagnostic_index.NECESSARY] = "";
                this.diag_list_txt[index++, (int)Enums.Diagnostic_index.ERROR] = "";
            }

            // нулевой уровень
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.TYPE] = Enums.StringNames.Lvl_zero;
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE] = null;
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_SOURCE] = stID[2].ToString();
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_MEAS] = ", db/m";
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.NECESSARY] = "";
            this.diag_list_txt[index++, (int)Enums.Diagnostic_index.ERROR] = "";

            // уровень срабатывания
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.TYPE] = Enums.StringNames.Lvl_alarm;
            // Scaled with the same koef, this row shows 0.1 whenever zero and alarm differ, e.g.
            // (30-20)*0.01.
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE] = Math.Round(((user_level_zero - EEPROM[2]) * koef), 3, MidpointRounding.AwayFromZero).ToString();
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_SOURCE] = EEPROM[2].ToString();
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_MEAS] = ", db/m";
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.NECESSARY] = "";
            this.diag_list_txt[index++, (int)Enums.Diagnostic_index.ERROR] = "";

            // The terminating null TYPE lands at index 3 or 4, depending on whether the background
            // row was added.
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.TYPE] = null;
        }
    }
}
