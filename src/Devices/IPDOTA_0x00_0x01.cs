/*
 * Builds a device object for this smoke-detector family from a generic detector record. It copies
 * the identity fields and truncates or zero-pads the stID and EEPROM bytes to four each, then sets
 * the command kinds, names and button count. On new stID data, UpdStID first rebuilds the error
 * bit masks and then refills the diagnostic text table. The order matters because the table's
 * first row reads error_ext. UpdEEPROM and UpdGraficInfo are empty here, so loading EEPROM alone
 * changes neither errors nor diagnostics until the next stID update.
 */
using System;
using IXBENEX;

namespace Devices
{
    /// Детектор дыма, дипазон 0х00-0х01
    class IPDOTA_0x00_0x01 : DetectorGeneric
    {
        // конструктор от обычного детектора
        public IPDOTA_0x00_0x01(DetectorGeneric _data)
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
            // stID is fixed at four bytes. The copy loop takes at most that many from the source,
            // so a 9-byte source keeps only bytes 0 to 3. A shorter source leaves the tail at
            // zero, and a null source leaves all four bytes zero.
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
            // The same truncate-or-pad rule applies to the four EEPROM bytes. The temporary
            // variable is reused for the second source array.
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

            // старые прибы не умеют работать вне адресного шлейфа
            this.unaddresed_support = true;

            // определяю нафига нужен этот прибор
            this.fragment_type = Enums.Fragment_Type.FRAGMENT_IPDOTA_0x00_0x01;

            // определяю команду записи EEPROM для прибора
            this.write_eeprom_type = Enums.EEPROM_cmd.WRITE_EEPROM_4;

            // определяю команду чтения EEPROM для прибора
            this.read_eeprom_type = Enums.EEPROM_cmd.READ_EEPROM_4;

            // определяю команду чтения STATUS прибора
            this.read_id_type = Enums.StID_cmd.READ_STID_4;

            // авто определение
            this.Autodetect = true;

            // вывод
            this.name_full = "Дымовой";
            this.name_small = "СПДОТА";
            this.name = "Д";

            this.buttons = 10;
        }

        // выполнить обновления графика при новом значении EEPROM
        public void UpdEEPROM()
        {
        }

        // выполнить обновления графика при новом значении stID
        public void UpdStID()
        {
 
            // UpdErrors must run before GetDiagnosticData, because the first diagnostic row marks
            // its ERROR column from bit 1 of error_ext.
            if(this.stID != null)
            {
                this.UpdErrors();
                
                this.GetDiagnosticData();
            }
        }

        public void UpdGraficInfo()
        {
        }

        /// <summary>
        /// Rebuilds both masks from zero on each call. error_ext gets 1 or 2 from comparing the
        /// alarm byte EEPROM[2] with stID[3] and stID[2]. When stID has more than one byte, bits 4
        /// and 5 of stID[1] add 4 and 8 to error_main, and any nonzero error_ext adds 128.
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

            // проверка диаметра камеры
            if (this.EEPROM[2] > this.stID[3])
            {
                // Set when the alarm byte exceeds the current reading, e.g. EEPROM[2]=20 and
                // stID[3]=15. In that case the rise check below is skipped.
                this.error_ext |= 1;
            }
            else
            {
                // если выше, то проверяю быстроту роста
                if(this.stID[3] > this.stID[2] || (this.stID[3] - 1) <= this.EEPROM[2])
                {
                    // Bit 2 is only set for revisions below 4. Example: EEPROM[2]=20, stID[3]=21,
                    // stID[2]=30. Here 21-1=20 is at most 20, so a revision-3 device gets
                    // error_ext 2, while a revision-4 device with the same bytes gets nothing.
                    if(this.Revision<4)
                    {
                        this.error_ext |= 2;
                    }
                } 
            }

            // проверка дополнительных флагов
            if(this.stID.Length > 1)
            {
                // проверка наличия прежней ошибки перед KZ
                this.error_main |= ((this.stID[1] >> 4) & 1)!=0 ? 4 : 0;
                
                // проверка наличия прежней ошибки перед CLEAN
                this.error_main |= ((this.stID[1] >> 5) & 1)!=0 ? 8 : 0;

                // если что-то найдено в дополнительных - ошибка
                this.error_main |= this.error_ext!=0 ? 128 : 0;

            }



        }

        /// <summary>
        /// Fills diag_list_txt row by row, with columns TYPE, VALUE, VALUE_SOURCE, VALUE_MEAS,
        /// NECESSARY and ERROR. index advances only on the ERROR write, so ERROR must stay the last
        /// column set for each row. The three rows show the raw bytes stID[3], stID[2] and
        /// EEPROM[2], with VALUE left null.
        /// </summary>
        private void GetDiagnosticData()
        {
            int index = 0;

            // текущий уровень дыма
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.TYPE] = Enums.StringNames.Current_lvl_smoke;
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE] = null;
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_SOURCE] = this.stID[3].ToString();
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_MEAS] = "";
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.NECESSARY] = "";
            // Marked "1" only for the error_ext bit 1 case from UpdErrors, i.e. when the alarm
            // byte is above the current reading.
            this.diag_list_txt[index++, (int)Enums.Diagnostic_index.ERROR] = (this.error_ext & 1) != 0 ? "1" : "";

            // нулевой уровень
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.TYPE] = Enums.StringNames.Lvl_zero;
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE] = null;
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_SOURCE] = this.stID[2].ToString();
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_MEAS] = "";
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.NECESSARY] = "";
            this.diag_list_txt[index++, (int)Enums.Diagnostic_index.ERROR] = "";

            // уровень срабатывания
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.TYPE] = Enums.StringNames.Lvl_alarm;
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE] = null;
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_SOURCE] = this.EEPROM[2].ToString();
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.VALUE_MEAS] = "";
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.NECESSARY] = "";
            this.diag_list_txt[index++, (int)Enums.Diagnostic_index.ERROR] = "";

            // After the three rows, the next row (index 3) gets a null TYPE, which ends the list.
            this.diag_list_txt[index, (int)Enums.Diagnostic_index.TYPE] = null;
        }
    }
}
