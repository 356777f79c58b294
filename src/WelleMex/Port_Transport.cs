/*
 * Carries out the request/reply exchange between the app and a bus controller and its addressed
 * devices, over the connection held in service. It also loads firmware through the controller's
 * bootloader and caches controller info. Each command builds a TallaTix request, sends it through
 * StartTransaction (or Read_IXBENEXPort_Reg for register reads) under Port_Mutex, then casts the
 * reply bytes back to a TallaTix reply and checks its CRC and status, retrying a fixed number of
 * times. Version and settings-map replies are stored in the static GARLATOR_Info and GARLATOR_Map
 * fields, which IsFullHardware, Run_aru and Run_aru_fast later read. BSL_update streams a file
 * read by ScripterStream into the bootloader block by block and reports progress upward through
 * handler messages. Static flags such as reset_timer, iso_rele_flag and aru are shared by every
 * Port instance.
 */
using System;
using System.Threading;
using Android.Content.Res;
using Android.OS;
using Android.Util;
using IXBENEX.Droid;

namespace WelleMex
{
    /// <summary>
    /// класс описывающий базовые операции с буфером выдачи и приема информации
    /// класс обобщенных базовых функций для всех микроконтроллеров подключенных к интерфейсу
    /// должен быть типом, который будет содержать загрузчик микроконтроллера
    /// также те функции, которые должны поддерживаться микроконтроллером TM-32, TM-64 и БПИ-ЛСЛ
    /// данный класс содержит также функции для проверки ошибок
    /// </summary>
    public partial class Port
    {
        public static bool reconnect_flag = false;
        public static bool connect_fail_flag = false;
        /// <summary>
        /// Set to true by Write_Port before every outgoing frame; this file never sets it back to
        /// false.
        /// </summary>
        public static bool reset_timer = false;
        public static bool start_timer = false;
        public static int DevicesSize = 256;
        /// <summary>
        /// One entry per 8-bit address 0..255, so GetDevState can index it directly with a byte.
        /// </summary>
        public static DeviceINFO[] Devices = new DeviceINFO[DevicesSize];
        public static byte DeviceINFO = 255;
        public static bool DeviceInfoOn = false;
        /// <summary>
        /// Written only by SetWork and read only by CheckWorkQuick; unlike CheckWork, reading it
        /// takes no lock.
        /// </summary>
        private static bool in_work = false;
        private static object[] DeviceGenList = new object[DevicesSize];
        /// <summary>
        /// Last relay/isolator code given to Set_State_Rele_ISO: 1 or 2 count as relay and 4 or 8
        /// as isolator, see Get_State_RELE and Get_State_ISO.
        /// </summary>
        public static byte iso_rele_flag = 0;
        private static bool led_state_flag = false;
        private static bool reset_flag = false;
        /// <summary>
        /// Average detector reading scaled by 7/4, recomputed by SetDoublePriznak; 0 when no
        /// detector reports above 1.
        /// </summary>
        private static int doubled = 0;
        private static bool address_analize = false;
        /// <summary>
        /// Gates Run_aru and Run_aru_fast; while false, both return without touching the bus or the
        /// map.
        /// </summary>
        private static bool aru = false;
        private static bool r_measure = true;
        private static bool r_measure_a = true;
        private static double r_measure_line_a = 0d;
        private static double r_measure_line_b = 0d;

        public bool GetState()
        {
            // Any non-zero state from service counts as connected; only 0 is treated as not
            // connected.
            if (service.GetState() == 0)
                return false;
            else
                return true;
        }

        public void SetWork(bool _val)
        {
                in_work = _val;
        }

        public bool CheckWork()
        {
            // Waits up to 500 ms for Work_Mutex and, if it gets it, releases it at once. The
            // result only says the mutex was free at that moment, not that it still is. The empty
            // catch covers a release that throws.
            var st = Work_Mutex.WaitOne(500);
            if (st)
            {
                try
                {
                    Work_Mutex.ReleaseMutex();
                }
                catch { }
            }

            return st;
        }

        public bool CheckWorkQuick()
        {
            return in_work;
        }

        public int[,] GetCurrentTopology()
        {
            // Returns the stored array reference, as the two getters below do, so callers see
            // later changes and their own writes reach the stored matrix.
            return Matrix_Out;
        }

        public int[,] GetCurrentTopologyLines()
        {
            return Matrix_Out_lines;
        }

        public string[,] GetCurrentTopologyNames()
        {
            return Matrix_Out_names;
        }

        #region Transactions

        /// <summary>
        /// Performs one request/reply exchange: sends _out_data, then reads replies of _size bytes
        /// until one is accepted or a read fails. Port_Mutex spans the whole write and read, so
        /// another thread's frame cannot interleave with this one. A wait longer than 2000 ms
        /// returns Err_Mutex_Time_Out with _in_data null. Callers pass TallaTix request objects
        /// here, so those types convert to byte[].
        /// </summary>
        public Enums.Err_port StartTransaction(byte[] _out_data, out byte[] _in_data, int _size)
        {
            _in_data = null;
            try
            {
                //WARNING!!!! метод Start может посылать данные другой задачи, 
                // поэтому MUTEX необходим для предотвращения затирания буфера данных одной задачи задачей другой!!!!!
                if (!Port_Mutex.WaitOne(2000))
                {
                    return Enums.Err_port.Err_Mutex_Time_Out;
                }
            }
            catch
            {
                return Enums.Err_port.Err_Gen;
            }

            Enums.Err_port eRes; //результат выполнения транзакции

            // Becomes true once a reply ends the loop: either an accepted reply or a failed or
            // too-short read.
            bool Check_Required_Data = false;
            _in_data = null;
            // If the write fails, no read is attempted and the write error is returned with
            // _in_data null.
            eRes = Write_Port(_out_data);
            if (eRes == Enums.Err_port.Err_No)
            {
                do
                {
                    // _size is the reply length expected for the command just sent.
                    _in_data = Read_Port(_size);
                    // A null read ends the loop with Err_Read_Port; a reply shorter than 3 bytes
                    // is handled the same way further down.
                    if (_in_data == null)
                    {
                        eRes = Enums.Err_port.Err_Read_Port;
                        Check_Required_Data = true;
                    }
                    else
                        if (_in_data.Length >= 3)
                    { //а не пустые ли данные пришли
                        ushort wCrc16 = CRC.CRC16.Crc16(_in_data);
                        if (CRC.CRC16.Check_CRC16(_in_data, wCrc16))
                        {  //CRC16 _in_data = true
                            // A CRC-valid reply whose first byte echoes the command byte ends the
                            // loop with eRes still Err_No from the write. A valid reply that
                            // matches neither test is discarded and another read is made.
                            if ((_out_data[0] == _in_data[0]) || //команда совпадает?
                                (_out_data[0] == 0x80)) //или это ответ с ошибкой?
                                Check_Required_Data = true;
                        }
                        else
                        { //CRC16 _in_data!= true
                            DebugInfo("результат ошибка CRC");
                            // A CRC failure records Err_CRC and the loop reads again.
                            eRes = Enums.Err_port.Err_CRC;
                        }
                    }
                    else
                    { //массив _in_data пустой
                        eRes = Enums.Err_port.Err_Read_Port;
                        Check_Required_Data = true;
                    }
                }
                while (!Check_Required_Data);
            }
            else
            {//ошибка выдачи данных
                _in_data = null;
            }

            try
            {
                // Released after the exchange whatever its outcome; the empty catch swallows a
                // release that throws.
                Port_Mutex.ReleaseMutex();
            }
            catch { }

            return eRes;
        }

        #endregion

        #region LOW LEVEL FUNCTIONS

        private Enums.Err_port Write_Port(byte[] _buf)
        {
            // Every outgoing frame raises reset_timer before it is handed to service.Write.
            reset_timer = true;
            return service.Write(_buf);
        }

        private byte[] Read_Port(int _size)
        {
            // The out parameter replaces this preallocated array with whatever service.Read
            // assigns, which may be null or shorter than _size; StartTransaction checks for both.
            byte[] _result = new byte[_size];
            service.Read(out _result, _size);
            return _result;
            
        }

        private void Clear_Read_Buffer()
        {
            service.ClearRead();
        }

        private void DebugInfo(string text)
        {
            Log.Debug(" ", text);
        }

        private void SendMessageUp(int _msg, int _arg1, int _arg2, string _text)
        {
            // Posts a message to handler carrying two integers and a text; used here for
            // scan-range notices and bootloader progress.
            handler.ObtainMessage(_msg, _arg1, _arg2, _text).SendToTarget();
        }

        #endregion


        #region GARLATOR COMMANDS...............................................................

        public Enums.Err_port Read_Ext_Req_Dev(byte Adr, byte Mode, byte Led, 
            ref TallaTix.Re_Get_Ext_Req Data)
        {
            // Fetches extended data from device Adr into Data using up to 3 transactions with a
            // 7-byte reply. The reply's own CRC must also pass, and the last error is returned if
            // every attempt fails. Addresses above MAX_ADR_DEV are rejected before anything is
            // sent.
            if (Adr > MAX_ADR_DEV)
                return Enums.Err_port.Err_Adr_Out_Range;
            TallaTix.Get_Ext_Req Req = new TallaTix. Get_Ext_Req ( Adr, Mode, Led );
            Int32 counter = 0;
            Enums.Err_port eRes;
            do
            {
                eRes = StartTransaction(Req, out byte[] _in_data, 7);
                if (eRes == Enums.Err_port.Err_No)
                {
                    // The reply bytes become the reply structure through an explicit conversion
                    // and are then checked again with that structure's CRC.
                    Data = (TallaTix.Re_Get_Ext_Req)_in_data;

                    if (Data.Check_CRC())
                        return Enums.Err_port.Err_No;
                    else
                    {
                        eRes = Enums.Err_port.Err_CRC;
                    }
                }
                counter++;
            }
            while (counter < 3);

            return eRes;
        }


        /// <summary>
        /// запрос GET VERSION
        /// сохраняет версию БПИ в GARLATOR_info
        /// </summary>
        public Enums.Err_port Get_Version_GARLATOR()
        {
            // The version is requested from address 0 with a 7-byte reply, up to 3 attempts. A
            // CRC-valid reply hands ID1..ID3 to GARLATOR_info, which also marks the info valid and
            // clears bootloader mode.
            TallaTix.Get_Version Req = new TallaTix. Get_Version ( 0 );
            Enums.Err_port eRes= Enums.Err_port.Err_No;
            Int32 counter = 0;
            TallaTix.Re_Get_Version Re_Req = new TallaTix.Re_Get_Version();
            do
            {
                eRes = StartTransaction(Req, out byte[] _in_data, 7);
                if (eRes == Enums.Err_port.Err_No)
                {
                    Re_Req = (TallaTix.Re_Get_Version)_in_data;
                    if (Re_Req.Check_CRC())
                    {
                        GARLATOR_info.SaveBPIinfo(Re_Req.ID1, Re_Req.ID2, Re_Req.ID3);
                        return Enums.Err_port.Err_No;
                    }
                    else
                    {
                        eRes = Enums.Err_port.Err_CRC;
                    }
                }
                counter++;
            }
            while (counter < 3);

            return eRes;
        }

        /// <summary>
        /// запрос READ MAP
        /// сохраняет карту настроек БПИ в GARLATOR_map
        /// </summary>

        public Enums.Err_port Read_Map_GARLATOR()
        {
            // Reads an 8-byte settings map; the reply is 5 bytes longer than the map, 13 bytes
            // here. A CRC-valid reply is cached in GARLATOR_map, which Run_aru later copies and
            // edits.
            Int32    Size   = 8;
            TallaTix.IXBENEX_Map_Read   Req   = new TallaTix.  IXBENEX_Map_Read   (Size );
            TallaTix.Re_IXBENEX_Map_Read Re_Req = new TallaTix.Re_IXBENEX_Map_Read(Size);
            Int32 counter = 0;
            Enums.Err_port eRes = Enums.Err_port.Err_No;
            do
            {
                eRes = StartTransaction(Req, out byte[] _in_data, 5 + Size);
                if (eRes == Enums.Err_port.Err_No)
                {
                    Re_Req = (TallaTix.Re_IXBENEX_Map_Read)_in_data;
                    if (Re_Req.Check_CRC())
                    {
                        GARLATOR_map.SaveBPImap(Re_Req.Data);
                        return Enums.Err_port.Err_No;
                    }
                    else
                    {
                        eRes = Enums.Err_port.Err_CRC;
                        counter++;
                    }
                }
                counter++;
            }
            while (counter < 3);

            return eRes;
        }

        /// <summary>
        /// запись WRITE MAP в память микроконтроллера
        /// входные параметры:
        /// массив Map_Data данных
        /// </summary>
        public Enums.Err_port Write_Map_GARLATOR(byte[] Map_Data)
        {
            // Makes a single attempt with a 4-byte reply that must pass its CRC and carry Status
            // 0; otherwise Err_CRC or Err_Status is returned. The cached GARLATOR_map is not
            // updated here.
            TallaTix.IXBENEX_Map_Write Req = new TallaTix.IXBENEX_Map_Write( Map_Data );
            Enums.Err_port eRes = StartTransaction(Req, out byte[] _in_data, 4);
            if (eRes == Enums.Err_port.Err_No)
            {
                TallaTix.Re_IXBENEX_Map_Write Re_Req = new TallaTix.Re_IXBENEX_Map_Write();
                Re_Req = (TallaTix.Re_IXBENEX_Map_Write)_in_data;
                if (Re_Req.Check_CRC())
                {
                    if (Re_Req.Status == 0)
                        return Enums.Err_port.Err_No;
                    else
                        return Enums.Err_port.Err_Status;
                }
                else
                {
                    eRes = Enums.Err_port.Err_CRC;
                }
            }

            return eRes;
        }

        /// <summary>
        /// Запись состояния выходного порта устройства (реле, изолятор)
        /// </summary>
        public Enums.Err_port Write_Out_Port(byte Adr, byte Port_mask)
        {
            // Sets device Adr's output mask using up to 3 tries with a 5-byte reply. A non-zero
            // Status is retried like a CRC error, and Err_Status is returned if it persists.
            Int32 counter = 0;
            TallaTix.Write_OutPort Req = new TallaTix.Write_OutPort(Adr, Port_mask);
            TallaTix.Re_Write_OutPort Re_Req = default(TallaTix.Re_Write_OutPort);
            // Checked after the request is built but before anything is sent.
            if (Adr > MAX_ADR_DEV)
                return Enums.Err_port.Err_Adr_Out_Range;
            Enums.Err_port eRes;
            do
            {
                eRes = StartTransaction(Req, out byte[] _in_data, 5);
                if (eRes == Enums.Err_port.Err_No)
                {
                    Re_Req = (TallaTix.Re_Write_OutPort)_in_data;
                    if (Re_Req.Check_CRC())
                    {
                        if (Re_Req.Status == 0)
                            return Enums.Err_port.Err_No;
                        eRes = Enums.Err_port.Err_Status;
                    }
                    else
                    {
                        eRes = Enums.Err_port.Err_CRC;
                    }
                }
                counter++;
            }
            while (counter < 3);

            return eRes;
        }

        /// <summary>
        /// Запуск автоопределения устройства
        /// </summary>
        public Enums.Err_port AutoDetect(byte Adr)
        {
            // Unlike Write_Out_Port, a CRC-valid reply with non-zero Status returns Err_Status at
            // once. Only transport and CRC errors are retried, up to 3 tries in all.
            Int32 counter = 0;
            TallaTix.Set_AutoDetect Req = new TallaTix.Set_AutoDetect(Adr);
            TallaTix.Re_Set_AutoDetect Re_Req = default(TallaTix.Re_Set_AutoDetect);
            if (Adr > MAX_ADR_DEV)
                return Enums.Err_port.Err_Adr_Out_Range;
            Enums.Err_port eRes;
            do
            {
                eRes = StartTransaction(Req, out byte[] _in_data, 5);
                if (eRes == Enums.Err_port.Err_No)
                {
                    Re_Req = (TallaTix.Re_Set_AutoDetect)_in_data;
                    if (Re_Req.Check_CRC())
                    {
                        if (Re_Req.Status == 0)
                            return Enums.Err_port.Err_No;
                        return Enums.Err_port.Err_Status;
                    }
                    eRes = Enums.Err_port.Err_CRC;
                }
                counter++;
            }
            while (counter < 3);

            return eRes;
        }

        #endregion

        #region _other_FUNCTIONS_...........................................................
        
        

        public bool IsFullHardware()
        {
            // True only when version info has been read and bit 0 of its third ID byte is clear;
            // see SaveBPIinfo.
            return  GARLATOR_info.CheckBPIfull();
        }

        /// <summary>
        /// Сброс адреса
        /// </summary>
        /// <param name="_adr"> текущий адрес </param>
        private Enums.Err_port Request_Reset(byte _adr)
        {
            // Moves the device at _adr to address 0 and back to check that it answers there. It
            // refuses with Err_Adr_Out_Range if some device already answers at 0 with in-range
            // values, since the move would collide. After a failed WriteAdr it waits 300 ms and
            // reads the old address; an in-range answer there means the device stayed put, and
            // Err_Status is returned.
            Enums.Err_port eRes = Enums.Err_port.Err_No;

            General.Limiting_Val_Sensor lims = new General.Limiting_Val_Sensor();

            // Проверить, есть ли какое-то устройство с адресом 0   
            TallaTix.Re_Get_Ext_Req data = default(TallaTix.Re_Get_Ext_Req);

            // A request with mode 0 and Led 1 to address 0; an answer whose Priznak or Status lies
            // inside the sensor's valid range counts as an occupied address.
            eRes = Read_Ext_Req_Dev(0, 0, 1, ref data);
            if (eRes == Enums.Err_port.Err_No)
            {
                if ((lims.IsRangeAnswerPr(data.Priznak) == true) || (lims.IsRangeAnswerSt(data.Status) == true))
                    return Enums.Err_port.Err_Adr_Out_Range;
            }

            // Устанавить в устройстве адрес 0
            eRes = WriteAdr(_adr, 0);
            if (eRes != Enums.Err_port.Err_No)
            {
                Thread.Sleep(300);
                eRes = Read_Ext_Req_Dev(_adr, 0, 1, ref data);
                if ((lims.IsRangeAnswerPr(data.Priznak) == true) || (lims.IsRangeAnswerSt(data.Status) == true))
                    return Enums.Err_port.Err_Status;
            }
            // проверить запросом адреса 0, что устройство появилось
            eRes = Read_Ext_Req_Dev(0, 0, 1, ref data);
            // When the device answers at 0, it is written back to _adr. If that write fails, the
            // old address is read after 200 ms and that read's result is returned.
            if (eRes == Enums.Err_port.Err_No)
            {
                if ((lims.IsRangeAnswerPr(data.Priznak) == true) || (lims.IsRangeAnswerSt(data.Status) == true))
                {
                    // Устанавить назад исходный адрес
                    eRes = WriteAdr(0, _adr);
                    if (eRes != Enums.Err_port.Err_No)
                    {
                        Thread.Sleep(200);
                        eRes = Read_Ext_Req_Dev(_adr, 0, 1, ref data);
                    }
                }
            }
            return eRes;
        }

        /// <summary>
        /// Возвращение текущего состояния устройства по его адресу
        /// </summary>
        public Enums.StateDevice GetDevState(byte _adr)
        {
            // Indexes Devices with the raw byte, so every possible address fits the 256-entry
            // array.
            return Devices[_adr].DeviceState;
        }


        /// <summary>
        /// Проверка при установке адреса при сканировании
        /// параметры запроса на входе: _startAdr - начальный адрес,_endAdr - конечный адрес
        /// параметры запроса на выходе:_startAdr - адрес начала сканирования,
        /// _endAdr - адрес конца сканирования
        /// в случае выхода заданного адреса за область от 0 до 255 начало и конец устанавливаются
        /// в границы этой области
        /// </summary>
        public void Check_Address(ref int _startAdr, ref int _endAdr)
        {
            // Example: start 300 with end 20 becomes 0..MAX_ADR_DEV, and start 30 with end 10
            // becomes 10..10. Either correction is reported upward as a HandleInfo message
            // carrying the new bounds; a valid range is left unchanged with no message.
            if (_startAdr > MAX_ADR_DEV || _endAdr > MAX_ADR_DEV || _startAdr < 0 || _endAdr < 0)
            {
                _startAdr = 0;
                _endAdr = MAX_ADR_DEV;
                SendMessageUp((int)Handles.TYPE_Message.HandleInfo,
                    _startAdr, _endAdr, null);
            }
            else
            if (_startAdr > _endAdr)
            {
                _startAdr = _endAdr;
                SendMessageUp((int)Handles.TYPE_Message.HandleInfo,
                 _startAdr, _endAdr, null);
            }
        }

        /// <summary>
        /// Сброс состояния всех прикреплённых датчиков на шине к состоянию "Норма"
        /// </summary>
        public Enums.Err_port ResetDetectors()
        {           
            byte[] _in_data = new byte[4];
            Enums.Err_port eRes;
            // Sent to address 0 with a 4-byte reply; only the transport result is returned, and
            // the reply content is not inspected.
            TallaTix.DetectorReset Out_req = new TallaTix.DetectorReset((byte)0);

            eRes = StartTransaction(Out_req, out _in_data, 4);

            return eRes;
        }

        public Enums.Err_port SendSignal(UInt16 _mode, UInt16 _pause, byte _count)
        {
            byte[] _in_data = new byte[4];
            Enums.Err_port eRes;
            // The casts are identity conversions; the 4-byte reply is not inspected beyond
            // StartTransaction's checks.
            TallaTix.Signal_Send Out_req = new TallaTix.Signal_Send((UInt16)_mode, (UInt16)_pause, (byte)_count);

            eRes = StartTransaction(Out_req, out _in_data, 4);

            return eRes;
        }

        public Enums.Err_port BSL_tx_bsl_version(ref TallaTix.Re_Get_bsl_tx_bsl_version retval)
        {
            // Asks the bootloader for its version with an 11-byte reply. Success also requires the
            // second reply byte to be 0x80; any other value, or a transport error, returns
            // Err_Read_Port and leaves retval unchanged.
            byte[] _in_data = new byte[11];
            Enums.Err_port eRes;
            TallaTix.Get_bsl_tx_bsl_version Out_data = new TallaTix.Get_bsl_tx_bsl_version(0);

            eRes = StartTransaction(Out_data, out _in_data, _in_data.Length);

            if ((eRes == Enums.Err_port.Err_No) && (_in_data[1] == 0x80))
            {
                retval = (TallaTix.Re_Get_bsl_tx_bsl_version)_in_data; //конвертируем в структуру
            }
            else
            {
                eRes = Enums.Err_port.Err_Read_Port;
            }
            
            return eRes;
        }

        public Enums.Err_port BSL_reboot_reset()
        {
            byte[] _in_data = new byte[1];
            Enums.Err_port eRes;
            TallaTix.Get_bsl_reboot_reset Out_data = new TallaTix.Get_bsl_reboot_reset(0);
            // Sent with an expected reply size of 0; its result is returned, but the calls in
            // BSL_update ignore it.
            eRes = StartTransaction(Out_data, out _in_data, 0);

            return eRes;
        }

        // возвращает код ответа загрузчика (0 - блок принят) или 1, если обмен не удался
        public byte BSL_rx_data_block_secure(System.Collections.Generic.List<byte> _data)
        {
            // 1 stands for a failed exchange; on success the bootloader's msg byte is returned. If
            // the reply is empty, msg comes from the reply built with 0 below.
            byte retval = 1;
            TallaTix.Get_bsl_rx_data_block_secure Out_data = new TallaTix.Get_bsl_rx_data_block_secure(_data);
            TallaTix.Re_Get_bsl_rx_data_block_secure In_data = new TallaTix.Re_Get_bsl_rx_data_block_secure(0);
            byte[] _in_data = new byte[8];
            if (StartTransaction(Out_data, out _in_data, _in_data.Length) == Enums.Err_port.Err_No)
            {
                if (_in_data.Length != 0)
                {
                    In_data = (TallaTix.Re_Get_bsl_rx_data_block_secure)_in_data;
                }
                retval = In_data.msg;
            }
            
            return retval;
        }

        public void BSL_buffer_over()
        {
            // Sends a 256-byte zero buffer through StartTransaction with reply size 0 and ignores
            // the outcome; BSL_update calls it after a failed version query, before asking again.
            // The do/while(false) runs its body exactly once.
            byte[] _in_data = new byte[256];
            byte[] _out_data = new byte[10];
            do
            {
                StartTransaction(_in_data, out _out_data, 0);
            } while (false);
        }

        public Enums.Err_port BSL_update(AssetManager _assets, bool _live)
        {
            // Loads firmware from the assets into the bootloader block by block. With _live set,
            // the controller is first put into update mode and given 500 ms. Each pass streams the
            // whole file; a failed pass is repeated, up to 4 passes in all, and the bootloader is
            // reset to normal mode at the end whatever the result.
            int retval_code = 0;    //ответ загрузчика на последний блок данных
            int Alllines = 0;
            int PassCounter = 0;    //число проходов обновления
            int cyc_i = 0;          //для обработки последнего строкового блока
            int ResetErrCounter = 0;//вызов BSL reset, если ошибка   
            if (_live)
            {
                Start_Update_FW();
                Thread.Sleep(500);
            }

            Enums.Err_port eRes = Enums.Err_port.Err_No;
            do
            {                
                // On a later pass, a non-zero last block reply means the bootloader must be
                // resynchronised. Code 5 first triggers a reboot reset, then the version is
                // queried every 500 ms, up to 4 times, flushing with BSL_buffer_over after each
                // failure. If it still does not answer, the whole update stops.
                if (retval_code != 0)
                {
                    if (retval_code == 5)
                    {
                        BSL_reboot_reset();     //переход в нормальный режим
                    }

                    cyc_i = 0;
                    do
                    {
                        Thread.Sleep(500);
                        TallaTix.Re_Get_bsl_tx_bsl_version Retval = new TallaTix.Re_Get_bsl_tx_bsl_version(0);
                        eRes = BSL_tx_bsl_version(ref Retval);
                        if (eRes != Enums.Err_port.Err_No)
                        {
                            BSL_buffer_over();
                        }
                        ResetErrCounter++;
                    } while ((eRes != Enums.Err_port.Err_No) && (ResetErrCounter <= 3));
                    if (eRes != Enums.Err_port.Err_No)
                    {
                        break;
                    }
                    ResetErrCounter = 0;
                }

                // A new ScripterStream per pass restarts reading at the start of the file;
                // GetAllLines supplies the total used for the progress percentage.
                var Scripter = new ScripterStream();
                Alllines = Scripter.GetAllLines(_assets);

                Scripter.initReadFile(_assets);
                while (Scripter.retScripterReadStatus() == ScripterReadStatus.OnGoing)
                {
                    cyc_i = Scripter.readTxtFile(_assets);  //блоки данных от файла

                    //прогресс бар
                    int proc;
                    string _text;
                    if (Alllines != 0)
                    {
                        // Integer percentage of lines consumed: cyc_i 150 of 600 lines gives 25,
                        // sent both as arg1 and as the text "25%". A zero line count reports 0%
                        // instead of dividing by zero.
                        proc = cyc_i * 100 / Alllines;
                        _text = (cyc_i * 100 / Alllines).ToString() + "%";
                    }
                    else
                    {
                        proc = 0;
                        _text = "0%";
                    }
                    SendMessageUp((int)Handles.TYPE_Message.HandleBSL, proc, 0, _text);
                    
                    // Only a completed block is sent; after its reply the block is cleared so the
                    // reader can collect the next one.
                    if (Scripter.retScripterReadStatus() == ScripterReadStatus.DataBlockReady)
                    {
                        if (Scripter.retDataBlockRead().data.Count != 0)
                        {
                            DataBlock db = Scripter.retDataBlockRead();                            
                            retval_code = BSL_rx_data_block_secure(db.data);
                            Scripter.clearDataBlock();
                            // Any non-zero bootloader code aborts this pass with Err_Status and
                            // stays in retval_code for the resync at the top of the next pass.
                            if (retval_code != 0)
                            {
                                eRes = Enums.Err_port.Err_Status;
                                break;
                            }
                            ResetErrCounter = 0;

                            // The file's quit sign after an accepted block ends the update with
                            // Err_No, which also ends the outer loop.
                            if (Scripter.retReadLineStatus() == ReadLineStatus.QuitSign)
                            {
                                eRes = Enums.Err_port.Err_No;
                                break;
                            }
                            else if (Scripter.retReadLineStatus() == ReadLineStatus.QuitError)
                            {
                                eRes = Enums.Err_port.Err_Status;
                            }
                        }
                        else if (Scripter.retReadLineStatus() == ReadLineStatus.QuitError)
                        {
                            eRes = Enums.Err_port.Err_Status;
                        }
                    }
                }
                // A read error reported by the reader when the file ends forces another pass, if
                // any remain.
                if (Scripter.retReadLineStatus() == ReadLineStatus.QuitError)
                {
                    eRes = Enums.Err_port.Err_Status;
                }
                Scripter.closeReadFile();
            }
            while ((eRes != Enums.Err_port.Err_No) && (++PassCounter <= 3));

            // Reached after success or after giving up; the static BSL_mode flag is cleared either
            // way.
            BSL_reboot_reset();     //переход в нормальный режим
            Port.GARLATOR_Info.BSL_mode = false;
            return eRes;
        }

        public Enums.Err_port Start_Update_FW()
        {
            byte[] _in_data = new byte[4];
            Enums.Err_port eRes;
            TallaTix.IXBENEX_FW_Update Out_data = new TallaTix.IXBENEX_FW_Update(0);
            // Sends the update-mode command with a 4-byte reply until it succeeds, up to 4
            // attempts; Conter counts them.
            int Conter = 0;
            do
            {
                eRes = StartTransaction(Out_data, out _in_data, 4);
                Conter++;
            } while ((eRes != Enums.Err_port.Err_No) && (Conter <= 3));

            return eRes;
        }

        /// <summary>
        /// Проверка связи с загрузчиком БПИ, возвращает строку с его версией
        /// </summary>
        public string TestPortBSL()
        {
            // Returns null unless the bootloader sends an 11-byte version reply whose Vendor is 0.
            // In that case CI, API and PI are formatted in hex and the controller info is marked
            // as being in bootloader mode.
            string retval = null;
            TallaTix.Re_Get_bsl_tx_bsl_version Re_Req = new TallaTix.Re_Get_bsl_tx_bsl_version(0);
            byte[] _in_data = new byte[11];
            TallaTix.Get_bsl_tx_bsl_version Out_data = new TallaTix.Get_bsl_tx_bsl_version(0);
            if (StartTransaction(Out_data, out _in_data, _in_data.Length) == Enums.Err_port.Err_No)
            {
                Re_Req = (TallaTix.Re_Get_bsl_tx_bsl_version)_in_data;
                if (Re_Req.Vendor == 0)
                {
                    retval = "БПИ BSL Vendor:[TI] CI:[" + string.Format("{0:X}", Re_Req.CI) +
                        "] API:[" + string.Format("{0:X}", Re_Req.API) +
                        "] PI:[" + string.Format("{0:X}", Re_Req.PI) + "]";
                    GARLATOR_info.SaveBPIbslMode();
                }
            }
            return retval;
        }

        /// <summary>
        /// Автоматическая регулировка порога по текущему ответу датчика
        /// </summary>
        public void Run_aru(byte _adr)
        {
            // With aru on and a cached map, reads device _adr and sets the eighth map byte to 60 %
            // of the larger of Priznak and Status, raised to logic_one if lower, then writes the
            // map back. Example: Priznak 51 and Status 30 give 30.6, stored as 30 since the cast
            // drops the fraction.
            if (!aru)
                return;
            TallaTix.Re_Get_Ext_Req data = default(TallaTix.Re_Get_Ext_Req);
            if (GARLATOR_map.Check_GARLATOR_map())
            {
                double k = 0.6;
                if (Read_Ext_Req_Dev(_adr, 0, 1, ref data) == Enums.Err_port.Err_No)
                {
                    double level;
                    if (data.Priznak > data.Status)
                        level = data.Priznak * k;
                    else
                        level = data.Status * k;
                    if (level < logic_one)
                        level = logic_one;
                    // Get_GARLATOR_map returns a fresh 8-byte copy, so the edit reaches the device
                    // through the write while the cached bytes keep their old value.
                    byte[] map = GARLATOR_map.Get_GARLATOR_map();
                    if (map != null)
                    {
                        map[7] = (byte)level;
                        if (map.Length >= 8)
                            Write_Map_GARLATOR(map);
                    }
                }
            }
        }

        /// <summary>
        /// Автоматическая регулировка порога по уже полученному ответу датчика
        /// </summary>
        public void Run_aru_fast(TallaTix.Re_Get_Ext_Req Data)
        {
            // Same threshold calculation as Run_aru, but on a reply the caller already has, so no
            // read request precedes the map write.
            if (!aru)
                return;
            if (GARLATOR_map.Check_GARLATOR_map())
            {
                double k = 0.6;
                double level;
                if (Data.Priznak > Data.Status)
                    level = Data.Priznak * k;
                else
                    level = Data.Status * k;
                if (level < logic_one)
                    level = logic_one;
                byte[] map = GARLATOR_map.Get_GARLATOR_map();
                if (map != null)
                {
                    map[7] = (byte)level;
                    if (map.Length >= 8)
                        Write_Map_GARLATOR(map);
                }
            }
        }

        /// <summary>
        /// Чтение регистра устройства, возвращает его значение строкой
        /// </summary>
        public string Read_Reg_Var(byte _adr, int _cmd, int _size)
        {
            // Reads a device register through Read_IXBENEXPort_Reg and formats it as text; null
            // means the read or its CRC failed. The buffer holds _size bytes plus 8 for framing,
            // status and CRC, or 40 bytes when the size is to be learned from the reply.
            string retval = null;
            byte[] _in_data;
            TallaTix.Re_Get_ReadRegVar Re_Req = new TallaTix.Re_Get_ReadRegVar(_size);
            if (_size != 0)
                _in_data = new byte[_size + 6 + 2];
            else
                _in_data = new byte[40];
            if (Read_IXBENEXPort_Reg(_adr, _cmd, _size, ref _in_data) == Enums.Err_port.Err_No)
            {
                Re_Req = (TallaTix.Re_Get_ReadRegVar)_in_data;
                if (Re_Req.Check_CRC())
                {
                    retval = "";
                    // Command 1 prints eight data bytes in reverse order, grouped 4-2-2: bytes 12
                    // 34 56 78 9A BC DE F0 in Data[7] down to Data[0] give "12345678-9ABC-DEF0".
                    if (_cmd == 1)
                    {
                        retval += string.Format("{0:X2}", Re_Req.Data[7]);
                        retval += string.Format("{0:X2}", Re_Req.Data[6]);
                        retval += string.Format("{0:X2}", Re_Req.Data[5]);
                        retval += string.Format("{0:X2}", Re_Req.Data[4]);
                        retval += "-";
                        retval += string.Format("{0:X2}", Re_Req.Data[3]);
                        retval += string.Format("{0:X2}", Re_Req.Data[2]);
                        retval += "-";
                        retval += string.Format("{0:X2}", Re_Req.Data[1]);
                        retval += string.Format("{0:X2}", Re_Req.Data[0]);
                    }
                    else
                    {
                        // Other commands print ReSize bytes as two hex digits each when the
                        // command's high byte is 1 (e.g. 0x0105), and as characters otherwise; the
                        // last character is then dropped.
                        for (int i = 0; i < Re_Req.ReSize; i++)
                        {
                            if ((_cmd & 0xFF00) == 0x100)
                                retval += string.Format("{0:X2}", Re_Req.Data[i]);
                            else
                                retval += Convert.ToChar(Re_Req.Data[i]).ToString();
                        }
                        retval = retval.Substring(0, retval.Length - 1);
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Reads a register that may span several frames and repacks it into _out_data as one reply
        /// the caller can cast and CRC-check. Port_Mutex is held for the whole exchange;
        /// Device_Is_Connected and its nested transactions re-enter it, which a Mutex allows for
        /// the thread that owns it. The request is written up to 3 times, and frames are then read
        /// byte by byte.
        /// </summary>
        private Enums.Err_port Read_IXBENEXPort_Reg(byte _adr, int _cmd, int _total_size, ref byte[] _out_data)
        {
            Enums.Err_port eRes = Enums.Err_port.Err_No;
            byte[] buf = new byte[6 + 0x3F];
            int frame_len;
            int status = 1;
            int err_counter = 0;
            bool req_ok = true;
            try
            {
                if (!Port_Mutex.WaitOne(2000))
                {
                    return Enums.Err_port.Err_Mutex_Time_Out;
                }
            }
            catch (AbandonedMutexException)
            {
                // An abandoned mutex is still acquired by this thread, so nothing is sent, the
                // release at the end still runs and Err_Gen is returned.
                eRes = Enums.Err_port.Err_Gen;
            }

            // The device must first answer a status probe with in-range values; otherwise nothing
            // is sent and Err_Gen is returned.
            if (!Device_Is_Connected(_adr))
                eRes = Enums.Err_port.Err_Gen;

            ushort crc;
            int idx, data_len, crc_len;
            int out_len = 0;
            if (eRes == Enums.Err_port.Err_No)
            {
                int counter = 0;
                do
                {
                    TallaTix.Get_ReadRegVar Req = new TallaTix.Get_ReadRegVar(_adr, (ushort)_cmd, (byte)_total_size);
                    eRes = Write_Port(Req);
                    counter++;
                }
                while (eRes != Enums.Err_port.Err_No && counter < 3);

                if (eRes == Enums.Err_port.Err_No)
                {
                    do
                    {
                        idx = 0;
                        // Frame layout: the low 6 bits of byte 2 give the data length, and the
                        // frame is 6 bytes longer than that. The third-from-last byte is status
                        // and the last two are a CRC16, low byte first. Example: byte 2 = 0x45
                        // means 5 data bytes, an 11-byte frame, status at index 8 and CRC at 9 and
                        // 10.
                        frame_len = 6;
                        out_len = 0;
                        do
                        {
                            try
                            {
                                // Any exception while reading a byte, including a null or empty
                                // read, ends this frame with Err_Read_Port.
                                buf[idx] = Read_Port(1)[0];
                                idx++;
                            }
                            catch (Exception)
                            {
                                eRes = Enums.Err_port.Err_Read_Port;
                                break;
                            }
                            // The length is only known once byte 2 has arrived, so frame_len grows
                            // at that point.
                            if (idx == 3)
                                frame_len += buf[2] & 0x3F;
                        }
                        while (idx < frame_len);
                        idx--;

                        if (eRes == Enums.Err_port.Err_No)
                        {
                            crc = buf[idx - 1];
                            crc |= (ushort)(buf[idx] << 8);
                            // The frame CRC covers everything before its two CRC bytes: 9 of 11
                            // bytes in the example.
                            if (CRC.CRC16.Check_CRC16(buf, 0, 6 + (buf[2] & 0x3F) - 2, crc))
                            {
                                status = buf[frame_len - 3];
                                if (status == 0)
                                {
                                    crc_len = 0;
                                    // Bit 0x40 of byte 2 marks an inner 2-byte CRC at the end of
                                    // the data, checked here and left out of the copied payload.
                                    // With 0x45, its high byte is at index 6 and its low byte at
                                    // 7, covering 4 bytes from index 2.
                                    if ((buf[2] & 0x40) != 0)
                                        crc_len = 2;
                                    data_len = buf[2] & 0x3F;
                                    if (crc_len != 0)
                                    {
                                        crc = buf[2 + data_len];
                                        crc |= (ushort)(buf[2 + data_len - 1] << 8);
                                        if (!CRC.CRC16.Check_CRC16(buf, 2, data_len + 1 - 2, crc))
                                        {
                                            req_ok = false;
                                            err_counter++;
                                        }
                                    }
                                    if (3 + data_len - crc_len > _out_data.Length)
                                    {
                                        req_ok = false;
                                        err_counter++;
                                        break;
                                    }
                                    // Copies the first 3 + data_len - crc_len bytes, replacing
                                    // byte 2 with the payload length minus the inner CRC: 6 bytes,
                                    // with 3 in byte 2, in the example.
                                    for (idx = 0; idx < 3 + data_len - crc_len; idx++)
                                    {
                                        if (idx == 2)
                                            _out_data[idx] = (byte)(data_len - crc_len);
                                        else
                                            _out_data[idx] = buf[idx];
                                    }
                                    out_len += 3 + data_len - crc_len;
                                    // A requested size of 0 is replaced by the first frame's
                                    // payload length, so that frame alone is the whole answer.
                                    if (_total_size == 0)
                                    {
                                        _total_size = data_len - crc_len;
                                        req_ok = true;
                                    }
                                    // Further frames are appended by Read_IXBENEXPort_Reg_NonStop
                                    // until out_len reaches the requested size.
                                    while (out_len < _total_size)
                                        if (!Read_IXBENEXPort_Reg_NonStop(_total_size, ref out_len, ref _out_data, ref req_ok))
                                        {
                                            req_ok = false;
                                            err_counter++;
                                            break;
                                        }
                                }
                                else
                                {
                                    req_ok = false;
                                    err_counter++;
                                }
                            }
                            else
                            {
                                req_ok = false;
                                err_counter++;
                            }
                        }
                        else
                        {
                            err_counter++;
                        }
                    }
                    while (err_counter < 1 && !req_ok);

                    // The assembled data gets the last status byte and a fresh CRC16 over
                    // everything before it, low byte first, so it reads as a single reply.
                    // Example: out_len 6 puts status at 6 and the CRC at 7 and 8; there must be
                    // room for those 3 bytes.
                    if (err_counter <= 2 && req_ok && out_len + 3 <= _out_data.Length)
                    {
                        _out_data[out_len++] = (byte)status;
                        crc = CRC.CRC16.Crc16(_out_data, 0, out_len);
                        _out_data[out_len++] = (byte)crc;
                        _out_data[out_len] = (byte)(crc >> 8);
                    }
                    else
                    {
                        eRes = Enums.Err_port.Err_Read_Port;
                    }
                }
            }

            try
            {
                Port_Mutex.ReleaseMutex();
            }
            catch (Exception) { }

            return eRes;
        }

        /// <summary>
        /// Reads continuation frames laid out like the first one and appends only their payload,
        /// from byte 3 on, at _buf_offset. It stops once _total_size bytes are collected or more
        /// than 2 frame errors occur. A read exception, or a frame too large for either buffer,
        /// returns false at once; otherwise _req_ok is returned, forced true once the size is
        /// reached.
        /// </summary>
        public bool Read_IXBENEXPort_Reg_NonStop(int _total_size, ref int _buf_offset, ref byte[] _out_data, ref bool _req_ok)
        {
            byte[] buf = new byte[_total_size + 6];
            int frame_len = 6;
            int err_counter = 0;
            do
            {
                int crc_len, data_len;
                int idx = 0;
                frame_len = 6;
                do
                {
                    try
                    {
                        buf[idx] = Read_Port(1)[0];
                        idx++;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                    if (idx == 3)
                        frame_len += buf[2] & 0x3F;
                }
                while (idx < frame_len);
                idx--;

                ushort crc = buf[idx - 1];
                crc |= (ushort)(buf[idx] << 8);
                if (CRC.CRC16.Check_CRC16(buf, 0, 6 + (buf[2] & 0x3F) - 2, crc))
                {
                    if (buf[frame_len - 3] == 0)
                    {
                        crc_len = 0;
                        if ((buf[2] & 0x40) != 0)
                            crc_len = 2;
                        data_len = buf[2] & 0x3F;
                        // Rejects a payload that would run past the local frame buffer or past
                        // _out_data at the current offset.
                        if (2 + data_len >= buf.Length || _buf_offset + data_len - crc_len > _out_data.Length)
                            return false;
                        if (crc_len != 0)
                        {
                            crc = buf[2 + data_len];
                            crc |= (ushort)(buf[2 + data_len - 1] << 8);
                            if (!CRC.CRC16.Check_CRC16(buf, 3, data_len + 1 - 2, crc))
                            {
                                _req_ok = false;
                                err_counter++;
                            }
                        }
                        for (idx = 0; idx < data_len - crc_len; idx++)
                        {
                            _out_data[_buf_offset + idx] = buf[idx + 3];
                        }
                        // idx now equals the number of payload bytes copied, so the offset moves
                        // past them.
                        _buf_offset = _buf_offset + idx;
                        _req_ok = true;
                    }
                    else
                    {
                        _req_ok = false;
                        err_counter++;
                    }
                }
                else
                {
                    _req_ok = false;
                    err_counter++;
                }
            }
            while (err_counter <= 2 && _buf_offset < _total_size);

            if (_buf_offset >= _total_size)
                _req_ok = true;
            return _req_ok;
        }

        /// <summary>
        /// Изменение состояния реле/изолятора устройства
        /// </summary>
        public Enums.Err_port Change_State_Rele(byte _adr, byte _msg)
        {
            // Maps _msg to an output mask: 1, 4 and 8 pass through unchanged, and 0 and 2 both
            // send 2. Any other value sends nothing and returns Err_No.
            Enums.Err_port eRes = Enums.Err_port.Err_No;
            if (_msg == 1)
                eRes = Write_Out_Port(_adr, 1);
            else if (_msg == 2 || _msg == 0)
                eRes = Write_Out_Port(_adr, 2);
            else if (_msg == 4)
                eRes = Write_Out_Port(_adr, 4);
            else if (_msg == 8)
                eRes = Write_Out_Port(_adr, 8);
            return eRes;
        }

        public void Set_State_Rele_ISO(byte _state)
        {
            iso_rele_flag = _state;
        }

        public bool Get_State_RELE()
        {
            // True only for codes 1 and 2; the non-zero test is already implied by them.
            return iso_rele_flag != 0 && (iso_rele_flag == 1 || iso_rele_flag == 2);
        }

        public bool Get_State_ISO()
        {
            // True only for codes 4 and 8.
            return iso_rele_flag != 0 && (iso_rele_flag == 4 || iso_rele_flag == 8);
        }

        /// <summary>
        /// Проверка наличия устройства на шине по адресу
        /// </summary>
        public bool Device_Is_Connected(byte Adr)
        {
            // Probes up to 9 times (counter 0..8), pausing ISO_PAUSE after each failed probe; each
            // probe is itself up to 3 transactions. A device counts as present only when its
            // Priznak or Status falls inside the sensor's valid range, not merely when it replies.
            TallaTix.Re_Get_Ext_Req data = default(TallaTix.Re_Get_Ext_Req);
            General.Limiting_Val_Sensor lims = new General.Limiting_Val_Sensor();
            int counter = 0;
            do
            {
                if (Read_Ext_Req_Dev(Adr, 0, 1, ref data) == Enums.Err_port.Err_No)
                {
                    if (lims.IsRangeAnswerPr(data.Priznak) || lims.IsRangeAnswerSt(data.Status))
                        return true;
                }
                counter++;
                Thread.Sleep(ISO_PAUSE);
            }
            while (counter <= 8);
            return false;
        }

        public bool Update_Map(TallaTix.IXBENEX_Map_Write Data_Map)
        {
            // Maps shorter than 8 bytes are refused. The data is copied to a new array before
            // sending, and true means the device accepted it with Status 0.
            bool retval = false;
            if (Data_Map.Data.Length >= 8)
            {
                byte[] map = new byte[Data_Map.Data.Length];
                Array.Copy(Data_Map.Data, map, Data_Map.Data.Length);
                if (Write_Map_GARLATOR(map) == Enums.Err_port.Err_No)
                    retval = true;
            }
            return retval;
        }

        public static bool Is_Unaddressed_Device(byte EEPROM_B0)
        {
            bool retval = false;
            // A set bit 7 in the first EEPROM byte marks an unaddressed device: 0x80 and 0xFF
            // qualify, 0x7F does not.
            if ((EEPROM_B0 & 0x80) != 0)
                retval = true;
            return retval;
        }
        #endregion
        #region Connect
        public  void Connect(string _address, bool _ble)
        {
            // The address and the BLE choice are kept on the instance before service starts
            // connecting.
            address = _address;
            is_ble = _ble;
            service.Connect(_address, _ble);
        }
        #endregion
        #region Работа со Статусами

        /// <summary>
        /// расчет индикационного цвета датчика в зависимости от статуса устройства
        ///  в топологии экрана TAG
        /// </summary>
        /// <param name="adr">  адрес датчика </param>
        /// <returns></returns>
        private int GetColorFromStateTopology(int adr)
        {
      
            // Returns one flag bit per state: 0x02000000 for alarm, 0x04000000 for normal,
            // 0x08000000 for error and 0x10000000 for any other state. The topology entry for adr
            // must hold a DetectorGeneric device, or the cast fails.
            int result =0x10000000;
            Enums.StateDevice state = ((Devices.DetectorGeneric)topology_info[adr].device).GetState();
            
       
            if (state == Enums.StateDevice.st_Alarm)
                result = 0x02000000;
            else
                if (state ==  Enums.StateDevice.st_Normal)
                 result = 0x04000000;
            else
                if (state == Enums.StateDevice.st_Err)
                result = 0x08000000;    
            return result;
        }

        #endregion
        #region COLORS_RAW_TOPOLOGY
        /// <summary>
        /// вычисление средних приращений значений датчиков для индикации на экране
        /// </summary>
        private void SetDoublePriznak()
        {
            // Averages the larger of Priznak and Status over detectors where either exceeds 1,
            // then scales by 7/4 in integer arithmetic. Example: maxima 10 and 21 give 31 / 2 =
            // 15, then 15 * 7 / 4 = 26. Entries without a device are skipped, and with no
            // qualifying detector the result is 0.
            int curr_double = 0;
            int detector_count = 0;
            for (int i = 0; i < topology_info.Length; i++)
            {
                if (topology_info[i].device != null)
                {
                    int prizPr = ((Devices.DetectorGeneric)topology_info[i].device).GetPriznak(false);
                    int prizSt = ((Devices.DetectorGeneric)topology_info[i].device).GetStatus(false);
                    if ((prizPr > 1) || (prizSt > 1))
                    {
                        curr_double = curr_double + ((prizPr > prizSt) ? prizPr : prizSt);
                        detector_count++;
                    }
                }
            }

            if (detector_count != 0)
            {
                doubled = curr_double / detector_count * 7 / 4;
            }
            else
                doubled = 0;
        }
        #endregion

        /// <summary>
        /// Every field is static, so every GARLATOR_Info value, including the GARLATOR_info used
        /// above, shares one copy of the controller info.
        /// </summary>
        public struct GARLATOR_Info
        {
            public static byte Major;
            public static byte Minor;
            public static byte Soft_Ver;
            public static bool Data_Is_Valid;
            public static bool Full_Version;
            public static bool BSL_mode;


            public void SaveBPIbslMode()
            {
                BSL_mode = true;
            }


            public void SaveBPIinfo(byte ID1, byte ID2, byte ID3)
            {
                // ID1 is stored as the minor number and ID2 as the major. A clear bit 0 in ID3
                // means full version, so 0x04 is full and 0x05 is not. Valid version info also
                // clears BSL_mode.
                Minor = ID1;
                Major = ID2;
                Soft_Ver = ID3;                
                Data_Is_Valid = true;
                BSL_mode = false;

                if ((ID3 & 0x01) == 0)
                    Full_Version = true;
                else
                    Full_Version = false;
            }

            public void ClearBPIinfo()
            {
                // Only the flags are cleared; the version bytes stay, but while invalid they are
                // reported as 0 or as an empty string.
                Data_Is_Valid = false;
                BSL_mode = false;
            }

            public bool CheckBPIinfo()
            {
                return Data_Is_Valid;
            }

            public bool CheckBPIfull()
            {
                return ((Data_Is_Valid == true) && (Full_Version == true));
            }

            /// <summary>
            /// Получение строки с информацией о БПИ
            /// </summary>
            public string GetStringBPIinfo()
            {
                string retval;
                if (Data_Is_Valid == true)
                {
                    // Formatted as major.minor: ID2 3 and ID1 12 give "3.12", with " (PRO)"
                    // appended for a full version.
                    retval = Major.ToString() + "." + Minor.ToString();

                    if (CheckBPIfull() == true)
                        retval += " (PRO)";
                }
                else
                    retval = "";
                return retval;
            }

            public int GetGARLATORVersionMajor()
            {
                int retval;
                if (Data_Is_Valid == true)
                    retval = Major;
                else
                    retval = 0;
                return retval;
            }

            public int GetGARLATORVersionMinor()
            {
                int retval;
                if (Data_Is_Valid == true)
                    retval = Minor;
                else
                    retval = 0;
                return retval;
            }
        }

        /// <summary>
        /// Static storage for the 8-byte controller settings map, shared by every instance in the
        /// same way as GARLATOR_Info.
        /// </summary>
        public struct GARLATOR_Map
        {
            static public byte map1;
            static public byte map2;
            static public byte map3;
            static public byte map4;
            static public byte map5;
            static public byte map6;
            static public byte map7;
            static public byte map8;
            static public bool Data_Is_Valid;

            public void SaveBPImap(byte[] data)
            {
                // data must hold at least 8 bytes; only the first 8 are kept.
                map1 = data[0];
                map2 = data[1];
                map3 = data[2];
                map4 = data[3];
                map5 = data[4];
                map6 = data[5];
                map7 = data[6];
                map8 = data[7];
                Data_Is_Valid = true;
            }

            public void Clear_GARLATOR_map()
            {
                Data_Is_Valid = false;
            }

            public bool Check_GARLATOR_map()
            {
                return Data_Is_Valid;
            }

            public byte[] Get_GARLATOR_map()
            {
                // Each call builds a new array, so callers may edit it without changing the cache.
                // It is null until a map has been saved, and again after Clear_GARLATOR_map.
                if (Data_Is_Valid == true)
                {
                    byte[] retval = { map1, map2, map3, map4, map5, map6, map7, map8 };
                    return retval;
                }
                else
                    return null;
            }
        }

        private partial class MyHandler : Handler
        {
            /// <summary>
            /// The Port this handler was created for.
            /// </summary>
            private readonly Port myservice;

            public MyHandler(Port chat)
            {
                myservice = chat;
            }
        }
    }
}
