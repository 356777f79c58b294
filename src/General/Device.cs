/*
 * Turns raw device data into values and display text for sensors on the line. Device is a set of
 * static helpers. Its lookup tables map packet indexes to temperatures, voltages and timings. ID
 * byte nibbles map to a device type and a revision. GetConvertValue sends each Convert_Type either
 * to one of those tables or to an inline formula. Req_2_StateDevice builds a default
 * Limiting_Val_Sensor and combines its two inclusive range checks into a StateDevice.
 * Limiting_Val_Sensor holds the bounds, and its byte overloads multiply the raw byte by
 * Device.CVT_2_mA before comparing.
 */
using Enums;

namespace General
{
    /// <summary>
    /// Класс для работы с настройками устройств
    /// </summary>
    public class Device
    {
        /// <summary>
        /// Factor that the byte overloads of Limiting_Val_Sensor multiply a raw answer byte by
        /// before the range check.
        /// </summary>
        public const double CVT_2_mA = 0.1960784;
        public const double Rs = 4.99;
        public const double Rl = 3989;
        public const double Ru = 180;
        public const int CST_BASE_TEMP = 0;
        public const int CST_DIG_TEMP = 2;
        /// <summary>
        /// Таблица значений температуры датчика при оцифровке АЦП
        /// </summary>
        private static readonly int[] TempMapNTC =
        {
            -149, -11, 4, 14, 22, 28, 35, 39, 40, 42, 45, 46, 50, 54, 55, 57, 60, 61, 65, 69, 70, 73, 76, 77, 81, 86, 91, 96
        };
        /// <summary>
        /// таблица значений температуры, отображаемых на плане помещения
        /// </summary>
        private static readonly int[] TempMapNote = 
        {
            -50, -36, -23, -9, 5, 19, 33, 43, 46, 53, 60, 63, 74, 84, 88, 94, 101, 105, 115, 125, 129, 136, 143, 146, 156, 167, 177, 187
        };
        /// <summary>
        /// 28 entries indexed 0..27; the fallback to index 27 in Get_SettingValue_0_27 relies on
        /// this length.
        /// </summary>
        private static readonly double[] SettingValue_0_27 =
        {
            0, .13, .28, .41, .55, .69, .83, .93, .96, 1.03, 1.1, 1.13, 1.24, 1.34, 1.38, 1.44, 1.51, 1.55, 1.65, 1.75, 1.79, 1.86, 1.93, 1.96, 2.06, 2.17, 2.27, 2.37
        };

        /// <summary>
        /// Three 8-entry tables indexed 0..7 by a packet field. Their getters return entry 0 for
        /// any index outside that range, so an invalid index reads the same as index 0.
        /// </summary>
        private static readonly int[] BKA_Dlitelnost = { 0, 10, 20, 50, 100, 200, 500, 1000 };
        private static readonly int[] BKA_pulse_w = { 10, 14, 18, 22, 26, 30, 34, 38 };
        private static readonly int[] BKA_wait_start = { 16, 32, 48, 64, 80, 96, 112, 128 };

        /// <summary>
        /// Scales an 8-bit reading over 256 steps of 3.3 V: ADC 128 gives 1.65.
        /// </summary>
        public static double Calc_VTCAtADC(byte ADC)
        {
            double vtc = ((double)ADC * 3.3) / 256.0;
            return vtc;
        }

        /// <summary>
        /// _CAPS picks the upper-case full word, otherwise a short or mixed-case form is returned.
        /// Any state without a case here yields an empty string.
        /// </summary>
        public static string State_2_String(StateDevice _state, bool _CAPS)
        {
            string rez;
            switch (_state)
            {
                case StateDevice.st_Unknow: rez = _CAPS ? "НЕ ОПРЕДЕЛЕНО" : "Не определено"; break;
                case StateDevice.st_UnConnect: rez = _CAPS ? "НЕ ПОДКЛЮЧЕН" : "Не подкл."; break;
                case StateDevice.st_Normal: rez = _CAPS ? "НОРМА" : "Норма"; break;
                case StateDevice.st_Err: rez = _CAPS ? "НЕИСПРАВНОСТЬ" : "Неиспр."; break;
                case StateDevice.st_Alarm: rez = _CAPS ? "ТРЕВОГА" : "Тревога"; break;   
                default: rez = ""; break;
            }
            return rez;
        }

        /// <summary>
        /// Combines two inclusive range checks against the default 3..25 bounds. Priznak and Status
        /// both in range give st_Alarm, only Priznak gives st_Normal, only Status gives st_Err, and
        /// neither gives st_UnConnect. The field types of the request decide which IsRangeAnswer
        /// overload runs, and so whether the value is first scaled by CVT_2_mA.
        /// </summary>
        public static StateDevice Req_2_StateDevice(TallaTix.Re_Get_Ext_Req _data)
        {
            Limiting_Val_Sensor lvs = new Limiting_Val_Sensor();
            StateDevice stateDevice = StateDevice.st_Unknow;     // По умолчанию
            if (lvs.IsRangeAnswerPr(_data.Priznak))
            {
                if (lvs.IsRangeAnswerSt(_data.Status)) stateDevice = StateDevice.st_Alarm;
                else stateDevice = StateDevice.st_Normal;
            }
            else
            {
                if (lvs.IsRangeAnswerSt(_data.Status)) stateDevice = StateDevice.st_Err;
                else stateDevice = StateDevice.st_UnConnect;
            }
            return stateDevice;
        }

        /// <summary>
        /// Same decision table as the Re_Get_Ext_Req overload, applied to a Re_Get_Request; a
        /// change to one needs the same change in the other.
        /// </summary>
        public static StateDevice Req_2_StateDevice(TallaTix.Re_Get_Request _data)
        {
            Limiting_Val_Sensor lvs = new Limiting_Val_Sensor();
            StateDevice stateDevice = StateDevice.st_Unknow;     // По умолчанию
            if (lvs.IsRangeAnswerPr( _data.Priznak ))
            {
                if (lvs.IsRangeAnswerSt( _data.Status )) stateDevice = StateDevice.st_Alarm;
                else stateDevice = StateDevice.st_Normal;
            }
            else
            {
                if (lvs.IsRangeAnswerSt( _data.Status )) stateDevice = StateDevice.st_Err;
                else stateDevice = StateDevice.st_UnConnect;
            }
            return stateDevice;
        }

    /// <summary>
    /// Возвращает значение из таблицы значений температуры датчика при оцифровке АЦП
    /// </summary>
    /// <param name="x">АЦП из пекета</param>
    /// <returns> Значение температуры </returns>
        public static int Get_TempMapNTC(int x)
        {
            // Returns -1 for an index outside 0..27 instead of throwing; index 5 gives 28.
            if (x >= TempMapNTC.Length || x < 0) return -1;
            else return TempMapNTC[x];
        }

        /// <summary>
        /// Возвращает значение из таблицы значений температуры, отображаемых на плане помещения
        /// </summary>
        /// <param name="x"> АЦП из пакета </param>
        /// <returns> Значение температуры </returns>
        public static int Get_TempMapNote(int x)
        {
            // Same bounds rule as Get_TempMapNTC, and index 5 gives 19. The two tables share
            // indexes, which lets IPTMA_NTC_MAP print both for one value.
            if (x >= TempMapNote.Length || x < 0) return -1;
            else return TempMapNote[x];
        }

        /// <summary>
        /// Возвращает значение из таблицы напряжений ИК55.1
        /// </summary>
        /// <param name="x"> АЦП из пакета </param>
        /// <param name="volt_3_3"> Пересчитать в отсчеты АЦП при 3.3 В </param>
        /// <returns> Значение напряжения </returns>
        public static double Get_SettingValue_0_27(int x, bool volt_3_3)
        {
            double sv;
            // An out-of-range index falls back to the last entry (2.37) rather than to an error
            // value.
            sv = (x < SettingValue_0_27.Length && x >= 0) ? SettingValue_0_27[x] : SettingValue_0_27[27];
            // Converts to a truncated count over 255 steps of 3.3 V: index 12 gives 1.24 * 255 /
            // 3.3 = 95.8, stored as 95.0.
            if (volt_3_3) sv = (int)((sv * 255) / 3.3);
            return sv;
        }
      
        /// <summary>
        /// Возвращает индекс в массиве SettingValue_0_27, ближайшего к указанному значению напряжения
        /// </summary>
        /// <param name="x"> Напряжение </param>
        /// <returns> индекс в массиве </returns>
        public static int GetNearestRange_0_27(double x)
        {
            // Linear scan that keeps the index with the smallest distance; the strict < keeps the
            // lower index on a tie. Example: x = 1.0 is 0.04 from index 8 (0.96) and 0.03 from
            // index 9 (1.03), so 9 is returned. Values above 2.37 give 27 and values below 0 give
            // 0.
            int y = 0;
            for(int i=0; i< SettingValue_0_27.Length;i++)
            {
                if (System.Math.Abs(x - SettingValue_0_27[i]) < System.Math.Abs(x - SettingValue_0_27[y])) y = i;
            }

            return y;
        }
        

        /// <summary>
        /// Возвращает значение из таблицы значений временем ожидания передачи извещения БКА [0х3]
        /// </summary>
        /// <param name="x"> АЦП из пакета </param>
        /// <returns> Значение времени, мс </returns>
        public static double Get_BKA_Dlitelnost(int x)
        {
            // Indexes outside 0..7 return entry 0 (0 ms); index 3 gives 50.
            return (x < BKA_Dlitelnost.Length && x >= 0) ? BKA_Dlitelnost[x] : BKA_Dlitelnost[0];
        }
        /// <summary>
        /// Возвращает значение из таблицы значений Длительностть импульсов БКА [0х4]
        /// </summary>
        /// <param name="x"> АЦП из пакета </param>
        /// <returns> Значение длительности, мс </returns>
        public static double Get_BKA_Pulse_width(int x)
        {
            // Out-of-range indexes return entry 0 (10); index 3 gives 22.
            return (x < BKA_pulse_w.Length && x >= 0) ? BKA_pulse_w[x] : BKA_pulse_w[0];
        }
        /// <summary>
        /// Возвращает значение из таблицы значений Задержка при подаче ОПР БКА [0х5]
        /// </summary>
        /// <param name="x"> АЦП из пакета </param>
        /// <returns> Значение задержки, мс </returns>
        public static double Get_BKA_Start_wait(int x)
        {
            // Out-of-range indexes return entry 0 (16); index 3 gives 64.
            return (x < BKA_wait_start.Length && x >= 0) ? BKA_wait_start[x] : BKA_wait_start[0];
        }
        /// <summary>
        /// Возвращает тип устройства на основании старших 4 бит ID1
        /// </summary>
        /// <param name="_ID1">ID1 устройства</param>
        /// <returns>тип устройства</returns>
        public static TypeDevice ID_2_TypeDevice(byte _ID1)
        {
            TypeDevice td = TypeDevice.td_UnConnect;
            // Switches on the high nibble, which for a byte is 0..15: 0x9x gives td_BKA, while
            // 0xA, 0xB, 0xE and 0xF fall to the default.
            switch (_ID1 >> 4)
            {
                case 0x0: td = TypeDevice.td_Unknow; break;
                case 0x1: td = TypeDevice.td_IPDOTA; break;
                case 0x2: td = TypeDevice.td_IPTMA; break;
                case 0x3: td = TypeDevice.td_IPTMDA; break;
                case 0x4: td = TypeDevice.td_IPRA_NO; break;
                case 0x5: td = TypeDevice.td_IPRA_NC; break;
                case 0x6: 
                    // Only the 0x6 family also looks at the low nibble: 0x6B gives td_BSA_V, and
                    // any other 0x6x, such as 0x63, gives td_BSA.
                    if (((_ID1 & 0x0F) == 0x0B)) td = TypeDevice.td_BSA_V; 
                    else td = TypeDevice.td_BSA; 
                    break;
                case 0x7:  td = TypeDevice.td_BSK; break;
                case 0x8: td = TypeDevice.td_IPPA; break;
                case 0x9: td = TypeDevice.td_BKA; break;
                case 0xC: td = TypeDevice.td_BPKPA; break;
                case 0xD: td = TypeDevice.td_IPGTA; break;
                default: td = TypeDevice.td_Unknow; break;
            }
            return td;
        }
        /// <summary>
        /// Возвращает имя типа ИП
        /// </summary>
        /// <param name="_dev">Тип ИП (device)</param>
        /// <param name="_full">полный/сокращенный</param>
        /// <returns></returns>
        public static string Type_2_String(TypeDevice _dev, bool _full)
        {
            string rezult = "";
            // Short names are not unique (td_IPRA_NC and td_IPRA_NO both give СПРА) and neither
            // are full names (td_IPTMA and td_IPTMDA both give Тепловой), so the text cannot be
            // mapped back to a type.
            switch(_dev)
            {
                case TypeDevice.td_UnConnect: rezult = (!_full) ? "Не подкл" : "Устройство не подключено"; break;
                case TypeDevice.td_IPDOTA: rezult = (!_full) ? "СПДОТА" : "Дымовой"; break;
                case TypeDevice.td_IPTMA: rezult = (!_full) ? "ИПТМА" : "Тепловой"; break;
                case TypeDevice.td_IPTMDA: rezult = (!_full) ? "СПТТА" : "Тепловой"; break;
                case TypeDevice.td_IPGTA: rezult = (!_full) ? "СПГТА" : "Газовый"; break;
                case TypeDevice.td_IPPA: rezult = (!_full) ? "СППТА" : "Пламени"; break;
                case TypeDevice.td_IPRA_NC: rezult = (!_full) ? "СПРА" : "Ручной(н.зам)"; break;
                case TypeDevice.td_IPRA_NO: rezult = (!_full) ? "СПРА" : "Ручной(н.раз)"; break;
                case TypeDevice.td_BPKPA: rezult = (!_full) ? "БПКПА" : "БПКПА"; break;
                case TypeDevice.td_BKA: rezult = (!_full) ? "БКА" : "Блок коммутации"; break;
                case TypeDevice.td_BSA: rezult = (!_full) ? "БСА" : "Блок сопряжения"; break;
                case TypeDevice.td_BSA_V: rezult = (!_full) ? "БСА(V)" : "Блок сопряжения виртуальный"; break;
                case TypeDevice.td_BSK: rezult = (!_full) ? "БСК" : "Блок сопряжения квартирный"; break;
                // td_Unknow and any unlisted value share the default text.
                case TypeDevice.td_Unknow:
                default: rezult = (!_full) ? "Не определено" : "Устройство не определено"; break;
            }
            return rezult;
        }
        /// <summary>
        /// Возвращает ревизию ИП, на основании последних 4 бит ID
        /// </summary>
        /// <param name="_ID1">ID1 устройства</param>
        /// <returns>ревизия</returns>
        public static int ID_2_Revision(byte _ID1)
        {
            // Low nibble of ID1, 0..15; ID1 0x6B gives revision 11, alongside td_BSA_V from
            // ID_2_TypeDevice.
            return (_ID1 & 0x0F);
        }

        /// <summary>
        /// Конвертация полученного значения в текст для вывода в логах
        /// </summary>
        /// <param name="value"> значение </param>
        /// <param name="dop_value"> Дополнительное значение для коверсии "Протокол времени и скорости ИП ТМДА" </param>
        /// <param name="type"> Тип значения для конвертации </param>
        /// <param name="raw_data"> отображать только RAW </param>
        /// <param name="show_type"> Отображать единицы измерения </param>
        /// <returns> Конвертированное текстовое значение </returns>
        public static string GetConvertValue(double value, double dop_value, Convert_Type type, bool raw_data, bool show_type)
        {
            string rez = "";
            // In raw mode most branches print the value as a space, a bracket and three
            // zero-padded digits, so 5 gives " [005]". Number text follows the current culture, so
            // the decimal separator may differ. A type without a case returns an empty string.
            switch (type)
            {
                case Convert_Type.AMPER:
                    // 255 counts give 255 * 3.3 / 255 / 1.5 = 2.20.
                    rez = (raw_data) ? " [" + value.ToString("000") + "]" : ((value * 3.3 / 255.0) / 1.5).ToString("0.00") + ((show_type) ? " А" : "");
                    break;
                case Convert_Type.VOLT:
                    // Divides by 256 like Calc_VTCAtADC, while AMPER and VOLTx3 divide by 255.
                    rez = (raw_data) ? " [" + value.ToString("000") + "]" : ((value * 3.3) / 256.0).ToString("0.00") + ((show_type) ? " В" : "");
                    break;
                case Convert_Type.VOLT_NORAW:
                    // Ignores raw_data and show_type and always appends the unit.
                    rez = ((value * 3.3) / 256.0).ToString("0.00") + " В";
                    break;
                case Convert_Type.VOLTx3:
                    // Value 100 gives 100 * 3.3 / 255 * 3.5 = 4.53, printed as "04.5".
                    rez = (raw_data) ? " [" + value.ToString("000") + "]" : ((value * 3.3 / 255.0) * 3.5).ToString("00.0") + ((show_type) ? " В" : "");
                    break;
                case Convert_Type.US:
                    // Value 15 gives (16 * 128 / 16) + 8 = 136.
                    rez = (raw_data) ? " [" + value.ToString("000") + "]" : (((value + 1.0) * 128.0 / 16.0) + 8.0).ToString() + ((show_type) ? " мкс" : "");
                    break;
                case Convert_Type.PROCENT:
                    // Zero is special-cased to 10%, and its raw form has no leading space.
                    // Otherwise the value is truncated: 1 gives 1 * 90 / 7 + 10 = 22.86, shown as
                    // 22, and 7 gives 100.
                    if (value == 0) rez = (raw_data) ? "[000]" : "10" + ((show_type) ? "%" : "");
                    else rez = (raw_data) ? " [" + value.ToString("000") + "]" : ((int)(value * (90.0 / 7.0) + 10.0)).ToString("") + ((show_type) ? "%" : "");
                    break;
                case Convert_Type.CELCIY:
                    rez = (raw_data) ? " [" + value.ToString("000") + "]" : value.ToString() + ((show_type) ? "°C" : "");
                    break;
                case Convert_Type.BKA_TIME:
                    // Left-pads the table entry to four characters: value 3 gives "  50".
                    rez = (raw_data) ? " [" + value.ToString("000") + "]" : string.Format("{0,4}", Get_BKA_Dlitelnost((int)value)) + ((show_type) ? " мс" : "");
                    break;
                case Convert_Type.BKA_PW:
                    rez = (raw_data) ? " [" + value.ToString("000") + "]" : string.Format("{0,4}", Get_BKA_Pulse_width((int)value)) + ((show_type) ? " мс" : "");
                    break;
                case Convert_Type.BKA_ST:
                    rez = (raw_data) ? " [" + value.ToString("000") + "]" : string.Format("{0,4}", Get_BKA_Start_wait((int)value)) + ((show_type) ? " мс" : "");
                    break;
                case Convert_Type.RANGE_0_27:
                    rez = (raw_data) ? " [" + value.ToString("000") + "]" : Get_SettingValue_0_27((int)value, false).ToString() + ((show_type) ? " В" : "");
                    break;
                case Convert_Type.RANGE_0_27_3V:
                    // No unit is appended here, whatever show_type is; value 12 gives 95.
                    rez = (raw_data) ? " [" + value.ToString("000") + "]" : Get_SettingValue_0_27((int)value, true).ToString();
                    break;
                case Convert_Type.IPDOTA_TIME:
                    // Truncates (2.2 + value) * 14 and always appends the unit: value 3 gives
                    // 72.8, printed as 72.
                    rez = (raw_data) ? " [" + value.ToString("000") + "]" : ((int)((2.2 + value) * 14.0)).ToString() + " мкс";
                    break;
                case Convert_Type.IPTMA_MAP:
                    rez = (raw_data) ? " [" + value.ToString("000") + "]" : Get_TempMapNote((int)value).ToString();
                    break;
                case Convert_Type.IPTMA_NTC:
                    rez = (raw_data) ? " [" + value.ToString("000") + "]" : Get_TempMapNTC((int)value).ToString();
                    break;
                case Convert_Type.IPTMA_NTC_MAP:
                    // Prints both tables for one index: value 5 gives "28(19)", and an index
                    // outside 0..27 gives "-1(-1)".
                    rez = (raw_data) ? " [" + value.ToString("000") + "]" : Get_TempMapNTC((int)value).ToString() + "(" + Get_TempMapNote((int)value).ToString() + ")";
                    break;
                case Convert_Type.IPTMDA_CELCIY:
                    // Value 51 gives 25.5.
                    rez = (raw_data) ? " [" + value.ToString("000") + "]" : ((value / 2.0) + 0.0).ToString() + ((show_type) ? "°C" : "");
                    break;
                case Convert_Type.IPTMDA_LIGHT:
                    // Value 2 gives 2 * 5 + 25 = 35.
                    rez = (raw_data) ? " [" + value.ToString("000") + "]" : ((value * 5.0) + 20.0 + 5.0).ToString() + ((show_type) ? " мкс" : "");
                    break;
                case Convert_Type.IPTMDA_SPEED:
                    // Halves the value, multiplies by 60 and divides by dop_value, with no unit:
                    // value 10 with dop_value 5 gives 60.00. A dop_value of 0 gives an infinite or
                    // NaN text, because double division does not throw.
                    rez = (raw_data) ? " [" + value.ToString("000") + "]" : (((value / 2.0) + 0.0) * 60.0 / dop_value).ToString("0.00");
                    break;
                case Convert_Type.IPTMDA_TIME:
                    double t = value;
                    // dop_value -1 shows the value as is. Otherwise each step of value >> 5 adds 4
                    // to a multiplier, with 0 raised to 1, and the low five bits plus dop_value
                    // plus 1 are multiplied by it. Example: value 0x45 (69) with dop_value 2 gives
                    // a multiplier of 8 and (5 + 2 + 1) * 8 = 64; value 10 with dop_value 0 gives
                    // 11.
                    if (dop_value != -1)
                    {
                        t = (((int)value) >> 5) * 4;
                        if (t == 0) t = 1;
                        t = ((((int)value) & 0x1F) + dop_value + 1) * t;
                    }
                    // Raw mode still prints the original value, not t.
                    rez = (raw_data) ? " [" + value.ToString("000") + "]" : t.ToString() + ((show_type) ? " сек" : "");
                    break;
                case Convert_Type.IPTMDA_WDT:
                    // Value 3 gives 10.
                    rez = (raw_data) ? " [" + value.ToString("000") + "]" : ((value * 2.0) + 4.0).ToString() + ((show_type) ? " мс" : "");
                    break;
                case Convert_Type.IPTMDA_DELAY:
                    // Shows the value plus one, with no unit.
                    rez = (raw_data) ? " [" + value.ToString("000") + "]" : (value + 1.0).ToString();
                    break;
                case Convert_Type.NULL:
                    rez = (raw_data) ? " [" + value.ToString("000") + "]" : value.ToString();
                    break;
            }

            return rez;
        }
    }


    /// <summary>
    /// Класс опердеяния границ допустимых значений ответов датчика для определения его состояния
    /// </summary>
    public class Limiting_Val_Sensor
    {
        /// <summary>
        /// Границы ответов
        /// </summary>
        private double Answer_Pr_Min;
        private double Answer_Pr_Max;
        private double Answer_St_Min;
        private double Answer_St_Max;

        //Максимальные значения ответов ИП
        private static double Answer_Min_Pr = 3;
        /// <summary>
        /// Defaults that the parameterless constructor copies into each instance; Req_2_StateDevice
        /// relies on them.
        /// </summary>
        private static double Answer_Max_Pr = 25;
        private static double Answer_Min_St = 3;
        private static double Answer_Max_St = 25;

        /// <summary>
        ///      Конструктор, создается объект с дефолтными значениями
        /// </summary>
        public Limiting_Val_Sensor()
        {
            this.Answer_Pr_Min = Limiting_Val_Sensor.Answer_Min_Pr;
            this.Answer_Pr_Max = Limiting_Val_Sensor.Answer_Max_Pr;
            this.Answer_St_Min = Limiting_Val_Sensor.Answer_Min_St;
            this.Answer_St_Max = Limiting_Val_Sensor.Answer_Max_St;
        }

        /// <summary>
        ///      Конструктор, создается объект с заданными значениями
        /// </summary>
        public Limiting_Val_Sensor(double _pr_min, double _pr_max,
            double _st_min, double _st_max)
        {
            // There is no ordering check: if a min is above its max, no value falls in that range.
            this.Answer_Pr_Min = _pr_min;
            this.Answer_Pr_Max = _pr_max;
            this.Answer_St_Min = _st_min;
            this.Answer_St_Max = _st_max;
        }

        /// <summary>
        ///  Проверка входит ли значение ответа в диапазон значений ответа "Признака"
        /// </summary>
        /// <param name="Val">Ответ ИП</param>
        /// <returns>Состояние входимости</returns>
        public bool IsRangeAnswerPr(double Val)
        {
            // Both bounds are inclusive, so with the default limits 3 and 25 pass.
            if ((this.Answer_Pr_Min <= Val) && (Val <= this.Answer_Pr_Max)) return true;
            else return false;
        }
        /// <summary>
        /// A byte argument selects this overload over the double one. With the default limits, raw
        /// bytes 16 to 127 pass: 16 * CVT_2_mA = 3.14 and 127 gives 24.90, while 15 gives 2.94 and
        /// 128 gives 25.10.
        /// </summary>
        public bool IsRangeAnswerPr(byte _Val)
        {
            double val = Device.CVT_2_mA * _Val;
            if ((this.Answer_Pr_Min <= val) && (val <= this.Answer_Pr_Max)) return true;
            else return false;
        }

        public bool IsRangeAnswerSt(double Val)
        {
            if ((this.Answer_St_Min <= Val) && (Val <= this.Answer_St_Max)) return true;
            else return false;
        }

        /// <summary>
        /// Same scaling as the byte overload of IsRangeAnswerPr, compared against the status
        /// bounds.
        /// </summary>
        public bool IsRangeAnswerSt(byte _Val)
        {
            double val = Device.CVT_2_mA * _Val;
            if ((this.Answer_St_Min <= val) && (val <= this.Answer_St_Max)) return true;
            else return false;
        }
    }
}
