/*
 * Builds the device object for the later smoke-detector range. It keeps six EEPROM bytes and nine
 * stID bytes, which add signed contamination, zero level, offset, temperature, diode current and
 * voltage readings. The axis is not reversed: the raw reading stID[3] is plotted directly, with
 * EEPROM[1] as the base and EEPROM[2] as the alarm level. Values are scaled by
 * 0.1/(EEPROM[2]-EEPROM[1]). Bits 5 to 7 of stID[1] form a three-bit contamination code that
 * UpdErrors, GetErrorExtInt and GetErrorExtString all decode. UpdStID refreshes temperature,
 * errors and the diagnostic table. UpdEEPROM refreshes errors, diagram and table.
 */
using System;
using IXBENEX;

namespace Devices
{
    /// Детектор дыма, продвинутый, добавлена звуковая индикация, диапазон 0х09-0х0A
    class IPDOTA_0x09_0x0A : DetectorGeneric
    {
        // смещение
        private float offset;
 
        // коэффициент диаграммы
        private float koef;

        // конструктор от обычного детектора
        public IPDOTA_0x09_0x0A(DetectorGeneric _data)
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
            // Nine stID bytes are kept, since GetDiagnosticData reads indices up to 8. Shorter
            // sources leave the tail at zero.
            this.stID = new byte[9];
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

            // определяю возвращаемый типа EEPROM (важна последовательность)
            this.fragment_type = Enums.Fragment_Type.FRAGMENT_IPDOTA_0x09_0x0A;

            // определяю команду записи EEPROM для прибора
            this.write_eeprom_type = Enums.EEPROM_cmd.WRITE_EEPROM_6_CRC;

            // определяю команду чтения EEPROM для прибора
            this.read_eeprom_type = Enums.EEPROM_cmd.READ_EEPROM_x;

            // определяю команду чтения STATUS прибора
            this.read_id_type = Enums.StID_cmd.READ_STID_x;

            // вывод
            this.name_full = "Дымовой";
            this.name_small = "СПДОТА";
            this.name = "Д";

            // старые прибы не умеют работать вне адресного шлейфа
            // тут нельзя так убить другие приборы с одинаковым кодом
            this.unaddresed_support = true;

            this.buttons = 43;

            // просвечивает
            this.haveIsolator = true;

            // просвечивает
            if(this.Revision >= 10)
            {
                // Serial and firmware flags are set only from Revision 10 upward. Lower revisions
                // leave them untouched here.
                this.haveSerial = true;
                this.haveFW = true;
            }

            // поддержка диаграммы
            this.haveDiagMain = true;

            // настройки диаграммы
            // параметры
            this.DiagMainParams = new float[(int)Enums.DiagMainBorders.COUNT];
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

            // UpdErrors runs before this because UpdGraficInfo reads error_ext to choose its
            // extended text.
            this.UpdGraficInfo();

            this.GetDiagnosticData();
        }

        // выполнить обновления графика при новом значении stID
        public void UpdStID()
        {
            if(this.stID != null)
            {
                // температура
                Temperature = stID[6];

                this.UpdErrors();

                this.GetDiagnosticData();
            }
        }

        /// <summary>
        /// Plots stID[3] as it is and stores stID[5] in the offset field. MAX is stID[4] minus that
        /// offset, NORM the base EEPROM[1], ALARM EEPROM[2], and MID2 minus half the base. stID[2]
        /// is reinterpreted as signed for DiagMainExtSource, so 0xFE becomes -2. The short
        /// contamination text is set only when error_ext is nonzero.
        /// </summary>
        public void UpdGraficInfo()
        {
            float max = stID[3];
            this.offset = (float)stID[5];
            float top = offset;
            float user_max = (float)stID[4];
            float user_min = (float)EEPROM[1];
            float user_zero = (float)EEPROM[2];

            // This local koef hides the field of the same name, so the field is set only by
            // GetDiagnosticData. Example: base 10 and alarm 30 give 0.005, and a reading of 20
            // shows (20-10)*0.005=0.05.
            float koef = 0.1f/(user_zero - user_min);

            this.DiagMainValue = max;
            this.DiagMainValueSource = max;

            this.DiagMainValueString = stID[3].ToString();
            this.DiagMainValueString2 = Math.Round(((stID[3] - user_min) * koef), 3, MidpointRounding.AwayFromZero).ToString();

            
            this.DiagMainParams[(int)Enums.DiagMainBorders.MIN] = 0;
            this.DiagMainParams[(int)Enums.DiagMainBorders.MAX] = user_max - offset;
            this.DiagMainParams[(int)Enums.DiagMainBorders.NORM] = user_min;
            this.DiagMainParams[(int)Enums.DiagMainBorders.ALARM] = user_zero;
            this.DiagMainParams[(int)Enums.DiagMainBorders.MID1] = 0;
            this.DiagMainParams[(int)Enums.DiagMainBorders.MID2] = -user_min/2;

            // текст вывода параметров
            this.DiagMainParamsSourceString[(int)Enums.DiagMainBorders.MIN] = "["+user_max.ToString()+"]";
            // The bracketed labels show stID[4] under MIN and the stID[5] offset under MAX, not
            // the border numbers set above.
            this.DiagMainParamsSourceString[(int)Enums.DiagMainBorders.MAX] = "["+top.ToString()+"]";
            this.DiagMainParamsSourceString[(int)Enums.DiagMainBorders.NORM] = user_min.ToString();
            this.DiagMainParamsSourceString[(int)Enums.DiagMainBorders.ALARM] = user_zero.ToString();
            this.DiagMainParamsSourceString[(int)Enums.DiagMainBorders.MID1] = "";

            // коэффициент смещения прибора
            this.DiagMainExtSource = (sbyte)stID[2];

            // получение текстовой ошибки
            this.DiagMainExtString = (this.error_ext != 0) ? this.GetErrorExtString(false) : "";
        }

        /// <summary>
        /// Rebuilds both masks from zero. The EEPROM checks come first so that the status section
        /// can fold any error_ext into error_main 128.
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

            // error_ext 4 is set when stID[3] is below half the base, using integer division
            // (EEPROM[1]=25 gives 12). error_ext 8 is set when stID[3] is above EEPROM[2].
            // error_ext 16 is set when stID[7] falls outside EEPROM[3] plus or minus a quarter,
            // computed by a shift of 2; EEPROM[3]=100 allows 75 to 125.
            if(this.EEPROM != null)
            {
                /**************************************************/
                /* выставляю проверки EEPROM */
                // 4. CFG_EEPROM_OUT_OF_RANGE_ERR - неверные EEPROM[1-5] значения
                // - уровень меньше генерального значения = (EEPROM[1] / 2)
                this.error_ext |= stID[3] < (EEPROM[1]/2) ? 4 : 0;

                // - уровень тревоги выше текущего уровня или
                this.error_ext |= stID[3] > EEPROM[2] ? 8 : 0;

                // 4. CFG_EEPROM_MESS_SMALL_ERR - ошибка отклонения MESS от 25% значения
                // если отклонение больше 25%, то выдается предупреждение
                this.error_ext |= (stID[7] < (EEPROM[3] - (EEPROM[3] >> 2)) || 
                    stID[7] > (EEPROM[3] + (EEPROM[3] >> 2))) ? 16 : 0;

                // This is decided before the contamination bit 2 is added below. Contamination
                // alone therefore never raises error_main 16, though it does raise 128.
                if (this.State == Enums.StateDevice.st_Normal && this.error_ext != 0)
                {
                    this.error_main |= 16;
                }

                // - степень загрязнения отличается от нормы
                this.error_ext |= ((stID[1] >> 5) & 7) != 0b011 ? 2 : 0;
                if((this.error_ext & 2) != 0)
                {
                    // Stores the long text and the raw code, e.g. code 5 gives "Средне 50%" and 5.
                    // Otherwise the text is cleared and the code reset to 3.
                    this.error_ext_txt = this.GetErrorExtString(true);
                    this.error_ext_source = this.GetErrorExtInt(true);
                }
                else
                {
                    this.error_ext_txt = null;
                    this.error_ext_source = 3;
                }
            }

            // error_main gets 1 from bit 2 of stID[1], 2 from bit 3 and 4 from bit 4. It gets 128
            // when any error_ext bit is set, including contamination.
            if(this.stID.Length > 1)
            {
                /**************************************************/
                /* выставляю проверки STATUS */
                // 0. NEW_DEV - новый сенсор
                this.error_main |= ((this.stID[1] >> 2) & 1)==0 ? 0 : 1;

                // 3. SMOKE_SENSOR_BAD_ACCIDENT - грязный прибор
                this.error_main |= ((this.stID[1] >> 3) & 1)!=0 ? 2 : 0;
                
                // 4. Ошибка KZ
                this.error_main |= ((this.stID[1] >> 4) & 1)!=0 ? 4 : 0;

                // проверка EEPROM выставляется ОБЩАЯ ОШИБКА - 128
                this.error_main |= this.error_ext!=0 ? 128 : 0;
            }
        }

        /// <summary>
        /// With _source true, returns the raw code 0 to 7. Otherwise maps it to a signed percent.
        /// Code 3 has no case and returns 0, and stID[1]=0xA0 gives code 5 and 50.
        /// </summary>
        public int GetErrorExtInt(bool _source)
        {
            int data = 0;
            if (_source)
            {
                return ((this.stID[1] >> 5) & 7);
            }

            switch ((this.stID[1] >> 5) & 7)
            {
                case 0:
                    data = -100;
                    break;

                case 1:
                    data = -50;
                    break;

                case 2:
                    data = -25;
                    break;

                case 4:
                    data = 25;
                    break;

                case 5:
                    data = 50;
                    break;

                case 6:
                    data = 75;
                    break;

                case 7:
                    data = 100;
                    break;
            }

            return data;
        }

        // получить строку ошибки
        public String GetErrorExtString(bool _full)
        {
            // The & 7 mask limits the code to 0 to 7, and each of those has a case, so the result
            // always has a percent part. _full only adds the leading word.
            String data = "";

            switch((this.stID[1] >> 5) & 7)
            {
                    case 0:
                        data = (_full ? "Нет сигнала " : "") + "-100%";
                        break;

                    case 1:
                        data = (_full ? "Средне " : "") + "-50%";
                        break;

                    case 2:
                        data = (_full ? "Низко " : "") + "-25%";
                        break;

                    case 3:
                        data = (_full ? "Норма " : "") + "0%";
                        break;

                    case 4:
                        data = (_full ? "Низко " : "") + "25%";
                        break;

                    case 5:
                        data = (_full ? "Средне " : "") + "50%";
                        break;

                    case 6:
                        data = (_full ? "Сильно " : "") + "75%";
                        break;

                    case 7:
                        data = (_full ? "Чистка! " : "") + "100%";
                        break;
            }

            return data;
        }

        /// <summary>
        /// Fills nine rows: reading, background, contamination, zero level, offset, alarm,
        /// temperature, diode current and voltage. The field koef is set only here, from the base
        /// and alarm bytes.
        /// </summary>
        private void GetDiagnosticData()
        {
            int index = 0;
            double temp = 0;
            
            // When the alarm byte is 0, the method returns without touching the table, so the
            // previous rows and end marker stay in place.
            if(EEPROM[2] != 0)
            {
                // Example: EEPROM[1]=10 and EEPROM[2]=30 give koef 0.005.
                this.koef = (float)0.1/(EEPROM[2] - EEPROM[1]);
            }
            else
            {
                return;
            }

            this.diag_list_txt[index, (int)Enums.Diagnostic_index.TYPE] = "Тек.ур.дыма"; 
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE] = Math.Round(((float)(stID[3] - EEPROM[1]) * koef), 3, MidpointRounding.AwayFromZero).ToString();
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_SOURCE] = stID[3].ToString();
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_MEAS] = ", db/m";
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.NECESSARY] = "";
            // Any reading other than the base byte marks this row "1".
            this.diag_list_txt[index++, (int)Enums.Diagnostic_index.ERROR] = (stID[3] != EEPROM[1]) ? "1" : "";
            
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.TYPE] = "Фон при 0"; 
            // The base minus itself is always 0, so the background VALUE is always null; only its
            // VALUE_SOURCE shows the base byte.
            temp = Math.Round(((float)(EEPROM[1] - EEPROM[1]) * koef), 3, MidpointRounding.AwayFromZero);
            if(temp != 0)
            {
                this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE] = temp.ToString();
            }
            else
            {
                this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE] = null;
            }
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_SOURCE] = EEPROM[1].ToString();
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_MEAS] = ", db/m";
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.NECESSARY] = "";
            this.diag_list_txt[index++, (int)Enums.Diagnostic_index.ERROR] = "";

            this.diag_list_txt[index, (int)Enums.Diagnostic_index.TYPE] = "Загрязнение"; 
            // The contamination byte is read as signed. For example, 0xEC is -20, which times
            // 0.005 gives -0.1. A zero result in either column is shown as null rather than "0".
            temp = Math.Round((((sbyte)stID[2]) * koef), 3, MidpointRounding.AwayFromZero); 
            if(temp != 0)
            {
                this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE] = temp.ToString();
            }
            else
            {
                this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE] = null;
            }
            temp = (sbyte)stID[2]; 
            if(temp != 0)
            {
                this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_SOURCE] = temp.ToString();
            }
            else
            {
                this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_SOURCE] = null;  
            }
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_MEAS] = ", db/m";
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.NECESSARY] = "";
            this.diag_list_txt[index++, (int)Enums.Diagnostic_index.ERROR] = "";

            this.diag_list_txt[index, (int)Enums.Diagnostic_index.TYPE] = "Уровень '0'"; 
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE] = null;
            // Zero level and offset are shown as raw stID[4] and stID[5] bytes with no scaled
            // value.
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_SOURCE] = stID[4].ToString();
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_MEAS] = ", db/m";
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.NECESSARY] = "";
            this.diag_list_txt[index++, (int)Enums.Diagnostic_index.ERROR] = "";

            this.diag_list_txt[index, (int)Enums.Diagnostic_index.TYPE] = "Смещение"; 
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE] = null;
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_SOURCE] = stID[5].ToString();
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_MEAS] = ", db/m";
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.NECESSARY] = "";
            this.diag_list_txt[index++, (int)Enums.Diagnostic_index.ERROR] = "";

            this.diag_list_txt[index, (int)Enums.Diagnostic_index.TYPE] = "Ур.тревоги"; 
            // For any nonzero alarm byte different from the base, this row shows 0.1, e.g.
            // (30-10)*0.005.
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE] = Math.Round(((float)(EEPROM[2] - EEPROM[1]) * koef), 3, MidpointRounding.AwayFromZero).ToString();
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_SOURCE] = EEPROM[2].ToString();
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_MEAS] = ", db/m";
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.NECESSARY] = "";
            this.diag_list_txt[index++, (int)Enums.Diagnostic_index.ERROR] = "";

            this.diag_list_txt[index, (int)Enums.Diagnostic_index.TYPE] = "Температура"; 
            // The last three rows put GetConvertValue's output for the raw byte and conversion
            // kind in VALUE, and the raw stID[6], stID[7] and stID[8] bytes in VALUE_SOURCE.
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE] = General.Device.GetConvertValue(stID[6], 0, Enums.Convert_Type.CELCIY, false, false);
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_SOURCE] = stID[6].ToString() ;
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_MEAS] = ", °C";
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.NECESSARY] = "";
            this.diag_list_txt[index++, (int)Enums.Diagnostic_index.ERROR] = "";

            this.diag_list_txt[index, (int)Enums.Diagnostic_index.TYPE] = "Ток ик.диода"; 
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE] = General.Device.GetConvertValue(stID[7], 0, Enums.Convert_Type.AMPER, false, false);
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_SOURCE] = stID[7].ToString();
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_MEAS] = ", A";
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.NECESSARY] = "";
            this.diag_list_txt[index++, (int)Enums.Diagnostic_index.ERROR] = "";

            this.diag_list_txt[index, (int)Enums.Diagnostic_index.TYPE] = "Напряжение"; 
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE] = General.Device.GetConvertValue(stID[8], 0, Enums.Convert_Type.VOLTx3, false, false);
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_SOURCE] = stID[8].ToString() ;
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_MEAS] = ", B";
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.NECESSARY] = "";
            this.diag_list_txt[index++, (int)Enums.Diagnostic_index.ERROR] = "";
        
            // The end-marker row falls at index 9, after all nine filled rows.
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.TYPE] = null;
        }
    }
}
