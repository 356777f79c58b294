using System;
using IXBENEX;

namespace Devices
{
    /// Газовый детектор дыма, диапазон 0х00-0х01
    class IPGTA_0x00_0x01 : DetectorGeneric
    {
        // конструктор от обычного детектора
        public IPGTA_0x00_0x01(DetectorGeneric _data)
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
            // stID is 9 bytes and EEPROM is 6. Longer sources are cut, and shorter ones leave the
            // remaining bytes at zero.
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
            this.fragment_type = Enums.Fragment_Type.FRAGMENT_IPGTA_0x00_0x01;

            // определяю команду записи EEPROM для прибора
            this.write_eeprom_type = Enums.EEPROM_cmd.WRITE_EEPROM_6_CRC;

            // определяю команду чтения EEPROM для прибора
            this.read_eeprom_type = Enums.EEPROM_cmd.READ_EEPROM_x;

            // определяю команду чтения STATUS прибора
            this.read_id_type = Enums.StID_cmd.READ_STID_x;

            this.name_full = "Газовый";
            this.name_small = "СПГТА";
            this.name = "Г";

            this.buttons = 11;

            // старые прибы не умеют работать вне адресного шлейфа
            // тут нельзя так убить другие приборы с одинаковым кодом
            this.unaddresed_support = true;

            // просвечивает
            this.haveIsolator = true;
        }

        /// <summary>
        /// This method is empty, so loading EEPROM computes no errors, diagram or diagnostic rows
        /// for this device. The constructor does not set haveDiagMain.
        /// </summary>
        public void UpdEEPROM()
        {
        }
    }
}
