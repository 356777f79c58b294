using System;
using IXBENEX;

namespace Devices
{
    /// Тепловой детектор пламени , добавлена звуковая индикация, диапазон 0х00-0х04
    class IPPA_0x00_0x04 : DetectorGeneric
    {
        // конструктор от обычного детектора
        public IPPA_0x00_0x04(DetectorGeneric _data)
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
            this.EEPROM = new byte[4];
            // Both arrays are fixed at 4 bytes. Only stID[1] is read below, and missing bytes stay
            // zero.
            this.stID = new byte[4];
            byte[] _data_temp = _data.GetStID();
            if(_data_temp != null)
            {
                for(int cnt = 0;cnt < _data_temp.Length;cnt++)
                {
                    if(cnt < this.stID.Length)
                    {
                        this.stID[cnt] = _data_temp[cnt];
                    }
                }
            }

            // создаю и заполняю массив EEPROM
            _data_temp = _data.GetEEPROM();
            if(_data_temp != null)
            {
                for(int cnt = 0;cnt < _data_temp.Length;cnt++)
                {
                    if(cnt < this.EEPROM.Length)
                    {
                        this.EEPROM[cnt] = _data_temp[cnt];
                    }
                }
            }

            // определяю возвращаемый типа EEPROM (важна последовательность)
            this.fragment_type = Enums.Fragment_Type.FRAGMENT_IPPA_0x00_0x04;

            // определяю команду записи EEPROM для прибора
            this.write_eeprom_type = Enums.EEPROM_cmd.WRITE_EEPROM_4;

            // определяю команду чтения EEPROM для прибора
            this.read_eeprom_type = Enums.EEPROM_cmd.READ_EEPROM_4;

            // определяю команду чтения STATUS прибора
            this.read_id_type = Enums.StID_cmd.READ_STID_4;

            this.name_full = "Пламени";
            this.name_small = "СППТА";
            this.name = "П";

            // старые прибы не умеют работать вне адресного шлейфа
            // тут нельзя так убить другие приборы с одинаковым кодом
            this.unaddresed_support = true;

            this.buttons = 10;

            // поддержка диаграммы
            this.haveDiagMain = true;

            // для теплового оникса диаграммы нету. там все индицирование
            // полностью лицевая панель
            this.DiagMainParams = new float[(int)Enums.DiagMainBorders.COUNT];
            // All captions are empty because this detector shows only a state word on the graph.
            this.DiagMainNameString = new String[]{// название параметра
                "",
                "", 
                ""};
            this.DiagMainParamsString = new String[]{// перевод параметра
                "",
                "",
                "",
                "",
                ""};
            this.DiagMainParamsSourceString = new String[]{// перевод параметра источника
                "",
                "",
                "",
                "",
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
            // A new EEPROM only refreshes the flags, since the graph here depends on State and not
            // on EEPROM.
            this.UpdErrors();
        }

        // выполнить обновления графика при новом значении stID
        public void UpdStID()
        {
            if(this.stID != null)
            {
                this.UpdErrors();

                // Runs after the flags are reset and set again from the new stID.
                this.UpdGraficInfo();
            }
        }

        /// <summary>
        /// Only bit 4 (error 4) and bit 5 (error 8) of stID[1] are checked, and error_ext always
        /// stays 0.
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

            // обязательно проверяется количество полученных байт
            if(this.stID.Length > 1)
            {
                /**************************************************/
                /* выставляю проверки СТАТУСА */
                // проверка наличия прежней ошибки перед KZ
                this.error_main |= ((this.stID[1] >> 4) & 1)!=0 ? 4 : 0;
                
                // проверка наличия прежней ошибки перед MUTE
                this.error_main |= ((this.stID[1] >> 5) & 1)!=0 ? 8 : 0;
            }
        }

        public void UpdGraficInfo()
        {
            // The value depends only on State: alarm is 75, error 15, and anything else 45. On the
            // fixed 0..90 scale with NORM 30 and ALARM 60, alarm lands above the alarm border,
            // error below the norm border, and normal between the two.
            if(State == Enums.StateDevice.st_Alarm)
            {
                this.DiagMainValue = 75;
                this.DiagMainValueSource = 75;
                this.DiagMainValueString = "Тревога";
                this.DiagMainValueString2 = "Тревога";
            }
            else if(State == Enums.StateDevice.st_Err)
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

            // The borders are constants that match the fixed values above. Moving them would shift
            // where the three states fall.
            this.DiagMainParams[(int)Enums.DiagMainBorders.MIN] = 0;
            this.DiagMainParams[(int)Enums.DiagMainBorders.MAX] = 90;
            this.DiagMainParams[(int)Enums.DiagMainBorders.NORM] = 30;
            this.DiagMainParams[(int)Enums.DiagMainBorders.ALARM] = 60;
            this.DiagMainParams[(int)Enums.DiagMainBorders.MID1] = 0;
            this.DiagMainParams[(int)Enums.DiagMainBorders.MID2] = 0;

            // текст вывода параметров
            this.DiagMainParamsSourceString[(int)Enums.DiagMainBorders.MIN] = "";
            this.DiagMainParamsSourceString[(int)Enums.DiagMainBorders.MAX] = "";
            this.DiagMainParamsSourceString[(int)Enums.DiagMainBorders.NORM] = "";
            this.DiagMainParamsSourceString[(int)Enums.DiagMainBorders.ALARM] = "";
            this.DiagMainParamsSourceString[(int)Enums.DiagMainBorders.MID1] = "";
        }
    }
}
