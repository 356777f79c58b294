using System;
using System.Threading;
using Android.Content;
using Android.OS;
using General;
using IXBENEX.Droid;

namespace WelleMex
{
    public partial class Port
	{
        //Мьютекс для ограничения доступа к вызову методов
        private static Mutex Port_Mutex = null;
        /// <summary>
        /// Both mutexes are static and recreated by every constructor, so all Port instances share
        /// the pair created last. StartTest, StartDiagnostic and SearchDevices wait at most 2000 ms
        /// for Work_Mutex.
        /// </summary>
        private static Mutex Work_Mutex = null;

        /// <summary>
        /// Its major and minor version numbers decide whether a line reset uses ResetDetectors or
        /// per-address polling.
        /// </summary>
        public GARLATOR_Info GARLATOR_info;
        public GARLATOR_Map GARLATOR_map;

        /// <summary>
        /// Static, so the handler of the most recently constructed Port is the one kept.
        /// </summary>
        protected static Handler handler;
        /// <summary>
        /// Created with a MyHandler wrapping this instance; Stop and Dispose forward to it, and a
        /// failed search calls its ConnectionLost.
        /// </summary>
        private readonly Threads.AndroidThreads service;

		public static string address;
        public static bool is_ble;
        public const string Message = "message";

        /// <summary>
        /// Holds the last answer of the device selected for detailed info; GetDeviceReq and
        /// GetDeviceReqStatus read it.
        /// </summary>
        public static TallaTix.Re_Get_Ext_Req DeviceREQ = new TallaTix.Re_Get_Ext_Req();
        private DeviceTopologyINFO[] topology_info = new DeviceTopologyINFO[128];
        /// <summary>
        /// Minimum time in milliseconds that each address takes in StartDiagnostic; a faster
        /// address is padded with a sleep up to this value.
        /// </summary>
        private static int timeout = 2000;
        private static int logic_one = 31;
        /// <summary>
        /// Each long operation compares the requested line with this value and, on mismatch, writes
        /// the new line and saves it under the LineType setting.
        /// </summary>
        private static byte used_line = (byte)Enums.TypeLine.tl_STADARD;
        /// <summary>
        /// Set by TestResetStatus(true) and read by StartTest at the start of each pass and inside
        /// the address loop, where it cuts the pass short so that the reset runs first.
        /// </summary>
        private bool reset_progon_flag;
        private Timer myTimer;

        public static int service_cmd;
        public static byte[] service_eeprom;
        public static byte service_new_adr;

        /// <summary>
        /// Four rows of six values, each value in 0..3.
        /// </summary>
        private static int[,] Matrix_Out = { { 0, 0, 1, 1, 2, 3 }, { 1, 1, 0, 0, 3, 2 }, { 2, 3, 3, 2, 0, 0 }, { 3, 2, 2, 3, 1, 1 } };
        /// <summary>
        /// Four rows of three numbers that cover 0..11 exactly once; row r holds r, r + 8 and r +
        /// 4.
        /// </summary>
        private static int[,] Matrix_Out_lines = { { 0, 8, 4 }, { 1, 9, 5 }, { 2, 10, 6 }, { 3, 11, 7 } };
        /// <summary>
        /// Same 4×3 shape as Matrix_Out_lines, with one label per cell: the row number appears in
        /// each label and the columns use the letters а, б, в.
        /// </summary>
        private static string[,] Matrix_Out_names = { { "а1", "б1", "в1" }, { "а2", "б2", "в2" }, { "а3", "б3", "в3" }, { "а4", "б4", "в4" } };
        /// <summary>
        /// Also serves as a sentinel: DeviceINFO equal to it means no info device, a base address
        /// equal to it means no linked base, and TestResetStatus and TestResetSound loop only below
        /// it (0..254).
        /// </summary>
        private const int MAX_ADR_DEV = 255;
        public const int COUNT_REPEAT = 3;
        public const byte STATUS_OK = (byte)(Enums.Err_port.Err_No); /*0x00 Ответ прочитан удачно*/
        private const int ISO_PAUSE = 250;
        /// <summary>
        /// Number of counted repeat failures after which StartTest treats a device as persistently
        /// faulty and reads its ID; it also caps the counter for the Err case.
        /// </summary>
        private const int ERROR_CNT = 8;
        private const double LINE_OPEN_MAX = 50000;    // линия обременена более 50кОм

        /// <summary>
        /// The mutexes, service and timer are set up here; the timer starts ticking at once but
        /// does nothing until StartTimer(true).
        /// </summary>
        public Port(Handler _handler, Context _content)
		{
            Port_Mutex = new Mutex();
            Work_Mutex = new Mutex();

            service = new Threads.AndroidThreads(new MyHandler(this), _content);
            handler = _handler;

			TimerState state = new TimerState();
			// Fires immediately and then every 500 ms on a thread-pool thread, with the same
			// TimerState object each time, so the tick counter persists.
			myTimer = new Timer(CheckStatus, state, 0, 500);
        }

        #region ~Port
        /// <summary>
        /// Disposes the service and the timer; the static mutexes are left as they are.
        /// </summary>
        public void Dispose()
		{
			service.Dispose();
			myTimer.Dispose();
		}
        #endregion

        public void Stop()
		{
            service.Stop();
		}

		/// <summary>
		/// Enabling also requests a counter reset, so the first tick after StartTimer zeroes the
		/// counter instead of counting.
		/// </summary>
		public void StartTimer(bool _enable)
		{
			start_timer = _enable;
			reset_timer = true;
		}

        #region CheckStatus
        /// <summary>
        /// Trace after StartTimer(true): tick 1 increments, then the pending reset sets the counter
        /// to 0. Ticks 2 to 7 raise it to 6, the version query or port test runs, and the counter
        /// returns to 0. The action therefore repeats about every 3 s (6 × 500 ms). While disabled,
        /// neither the counter nor a pending reset is touched.
        /// </summary>
        public void CheckStatus(object state)
		{
			TimerState stat = (TimerState)state;

			if (start_timer)
				stat.counter++;
			else
				return;

			if (reset_timer)
			{
				stat.counter = 0;
				reset_timer = false;
				return;
			}

			if (stat.counter >= 6)
			{
				// With valid GARLATOR data the version is refreshed; otherwise the port is probed
				// through TestPortBSL.
				if (GARLATOR_Info.Data_Is_Valid)
					Get_Version_GARLATOR();
				else
					TestPortBSL();

				stat.counter = 0;
			}
		}
        #endregion

        #region StartTest()
        /// <summary>
        /// Polls enabled detectors from _startAdr to _endAdr, once or repeatedly when _repeat is
        /// set, until in_work is cleared. _progon selects test mode, with alarm and error
        /// bookkeeping and *_4_Testing messages. Otherwise it runs search mode, where the state is
        /// only classified and *_4_Search messages are sent. It ends with a stop message carrying
        /// 1, even when the mutex could not be taken.
        /// </summary>
        public void StartTest(byte _startAdr, byte _endAdr, bool _repeat, bool _progon, byte _line)
		{
            // 255 means no info device; TestDeviceInfo later selects another address and turns
            // DeviceInfoOn on.
            DeviceINFO = MAX_ADR_DEV;
            // Before the first pass, every enabled device gets zero errors, alarms enabled and
            // Normal state; passing false leaves reset_progon_flag untouched.
            TestResetStatus(false);

            bool first = true;
            bool out_work = false;
            bool LED_ON = false;
            bool show_all = false;

            // Test mode reads LED_ON from pm_demo and show_all from pm_showAll; search mode reads
            // LED_ON from tm_led and keeps show_all false. LED_ON makes non-alarm devices be
            // polled with third argument 3 instead of 2.
            if (_progon)
            {
                LED_ON = MainActivity.Config.GetBoolean("pm_demo", false);
                show_all = MainActivity.Config.GetBoolean("pm_showAll", false);
            }
            else
                LED_ON = MainActivity.Config.GetBoolean("tm_led", false);

            if (used_line != _line)
            {
                 Write_IXBENEX_Line(_line);
                 MainActivity.ConfigEditor.PutInt("LineType", _line);
                 MainActivity.ConfigEditor.Commit();
            }

            try
            {
                // A timeout or exception skips all polling, but the tail below still clears
                // in_work, tries to release the mutex and sends the stop message.
                if (!Work_Mutex.WaitOne(2000))
                    out_work = true;
            }
            catch (Exception ignore)
            {
                out_work = true;
            }

            if (!out_work)
            {
                in_work = true;
                // Detailed info reporting stays off until TestDeviceInfo selects an address during
                // the run.
                DeviceInfoOn = false;

                do
                {
                    // Checked at the top of each pass, so clearing in_work from elsewhere ends a
                    // repeating run.
                    if (!in_work)
                    {
                        out_work = true;
                        break;
                    }

                    if (reset_progon_flag)
                    {
                        // The version test passes for major above 3, or major 3 with minor above
                        // 6. For example, 3.7 or 4.0 uses ResetDetectors. 3.6 polls each enabled
                        // device in range with third argument 3 and then 2.
                        if (GARLATOR_info.GetGARLATORVersionMajor() > 3 || (GARLATOR_info.GetGARLATORVersionMajor() == 3 && GARLATOR_info.GetGARLATORVersionMinor() > 6))
                            ResetDetectors();
                        else
                        {
                            for (byte i = _startAdr; i <= _endAdr; i++)
                            {
                                if (!in_work)
                                    break;

                                if (Devices[i].DeviceEnable)
                                {
                                    // An enabled address above 60 is polled as address 127, and
                                    // the loop then continues from 128.
                                    if (i > 60) i = 127;

                                    TallaTix.Re_Get_Ext_Req _rr = new TallaTix.Re_Get_Ext_Req();
                                    Read_Ext_Req_Dev(i, 0, 3, ref _rr);
                                    Read_Ext_Req_Dev(i, 0, 2, ref _rr);
                                }
                            }
                        }

                        // After the reset, every address in range has alarms enabled again,
                        // including those turned off by TestResetSound or by first-pass
                        // unconnected handling.
                        for (byte i = _startAdr; i <= _endAdr; i++)
                            Devices[i].DeviceAlarmEnable = true;

                        reset_progon_flag = false;
                    }

                    for (byte i = _startAdr; i <= _endAdr; i++)
                    {
                        // A reset requested mid-pass aborts the pass; with _repeat, the next pass
                        // performs the reset first.
                        if (!in_work || reset_progon_flag)
                            break;

                        if (Devices[i].DeviceEnable)
                        {
                            if (i > 60) i = 127;

                            TallaTix.Re_Get_Ext_Req _req = new TallaTix.Re_Get_Ext_Req();
                            string desc;

                            // While DeviceInfoOn is set, the selected device is re-read before
                            // each enabled address, so its readings refresh as often as the loop
                            // advances.
                            if (DeviceInfoOn)
                            {
                                Read_Ext_Req_Dev(DeviceINFO, 0, 3, ref _req);

                                Devices[DeviceINFO].DeviceLine = _req.Line;
                                Devices[DeviceINFO].DevicePriznak = _req.Priznak;
                                Devices[DeviceINFO].DeviceStatus = _req.Status;

                                DeviceREQ.Line = _req.Line;
                                DeviceREQ.Priznak = _req.Priznak;
                                DeviceREQ.Status = _req.Status;

                                if (_progon)
                                    SendMessageUp((int)Serv_msgs.msg_Req_4_Testing, DeviceINFO, 0, null);
                                else
                                    SendMessageUp((int)Serv_msgs.msg_Req_4_Search, DeviceINFO, 0, null);

                                // The 9-byte ID read gives type and revision from ID[0].
                                TallaTix.Re_Get_ID_Var _id_dev = new TallaTix.Re_Get_ID_Var(9);
                                Read_Id_Dev_Var(DeviceINFO, (byte)_id_dev.ID.Length, ref _id_dev);
                                desc = General.Device.Type_2_String(General.Device.ID_2_TypeDevice(_id_dev.ID[0]), false);

                                if (_progon)
                                    SendMessageUp((int)Serv_msgs.msg_ID_4_Testing, DeviceINFO, General.Device.ID_2_Revision(_id_dev.ID[0]), desc);
                                else
                                    SendMessageUp((int)Serv_msgs.msg_ID_4_Search, DeviceINFO, General.Device.ID_2_Revision(_id_dev.ID[0]), desc);

                                // The setup text comes from GetR(2) after Request_Update_R has
                                // refreshed it.
                                Request_Update_R();
                                desc = GetR(2);

                                if (_progon)
                                    SendMessageUp((int)Serv_msgs.msg_Setup_4_Testing, DeviceINFO, 0, desc);
                                else
                                    SendMessageUp((int)Serv_msgs.msg_Setup_4_Search, DeviceINFO, 0, desc);
                            }

                            // Devices already latched in Alarm are polled with third argument 1;
                            // others use 3 when LED_ON is set and 2 otherwise.
                            if (Devices[i].DeviceState != Enums.StateDevice.st_Alarm)
                            {
                                if (LED_ON)
                                    Read_Ext_Req_Dev(i, 0, 3, ref _req);
                                else
                                    Read_Ext_Req_Dev(i, 0, 2, ref _req);
                            }
                            else
                                Read_Ext_Req_Dev(i, 0, 1, ref _req);


                            Devices[i].DeviceLine = _req.Line;
                            Devices[i].DevicePriznak = _req.Priznak;
                            Devices[i].DeviceStatus = _req.Status;


                            if (_progon)
                            {
                                // A device with alarms disabled is not classified; it only gets
                                // msg_Set_Error.
                                if (Devices[i].DeviceAlarmEnable)
                                {
                                    switch (General.Device.Req_2_StateDevice(_req))
                                    {
                                        case Enums.StateDevice.st_Alarm:
                                        {
                                            if (!Devices[i].DeviceAlarmEnable)
                                                break;

                                            TallaTix.Re_Get_ID_Var st = new TallaTix.Re_Get_ID_Var(9);
                                            Read_Id_Dev_Var(i, (byte)st.ID.Length, ref st);

                                            // Bit 0 of ID[1] decides the outcome: when it is set,
                                            // the Alarm state is latched; when it is clear,
                                            // msg_Set_AlarmHW_SW is sent and the state returns to
                                            // Normal.
                                            if ((st.ID[1] & 0x01) == 0x01)
                                            {
                                                SendMessageUp((int)Serv_msgs.msg_Set_Alarm, i, 0, null);
                                                Devices[i].DeviceState = Enums.StateDevice.st_Alarm;
                                            }
                                            else
                                            {
                                                SendMessageUp((int)Serv_msgs.msg_Set_AlarmHW_SW, i, 0, null);
                                                Devices[i].DeviceState = Enums.StateDevice.st_Normal;
                                            }

                                            break;
                                        }
                                        case Enums.StateDevice.st_Err:
                                        {
                                            // Only repeat failures count: a Normal device's first
                                            // Err leaves the counter at 0, and the count stops at
                                            // ERROR_CNT. Trace: starting from Normal, pass 1
                                            // leaves 0 and passes 2 to 9 raise the count to 8.
                                            // From pass 9 on, each pass also reads the ID and
                                            // sends msg_Connect.
                                            if (Devices[i].DeviceState == Enums.StateDevice.st_Err ||
                                                Devices[i].DeviceState == Enums.StateDevice.st_UnConnect)
                                            {
                                                if (Devices[i].DeviceError < ERROR_CNT)
                                                    Devices[i].DeviceError++;
                                            }

                                            Devices[i].DeviceState = Enums.StateDevice.st_Err;
                                            SendMessageUp((int)Serv_msgs.msg_Set_Error, i, 0, null);

                                            if (Devices[i].DeviceError >= ERROR_CNT)
                                            {
                                                TallaTix.Re_Get_ID_Var error = new TallaTix.Re_Get_ID_Var(9);
                                                Read_Id_Dev_Var(i, (byte)error.ID.Length, ref error);
                                                Devices[i].DeviceID0 = error.ID[0];

                                                // Bit 2 of ID[1] selects argument 1 for msg_Connect;
                                                // otherwise 0 is sent.
                                                if (((error.ID[1] >> 2) & 0x01) == 0x01)
                                                    SendMessageUp((int)Serv_msgs.msg_Connect, i, 1, null);
                                                else
                                                    SendMessageUp((int)Serv_msgs.msg_Connect, i, 0, null);
                                            }

                                            break;
                                        }
                                        case Enums.StateDevice.st_UnConnect:
                                        default:
                                            // On the first pass without show_all, a silent device
                                            // is marked UnConnect and its alarms disabled. Later
                                            // passes then send it only msg_Set_Error until a reset
                                            // re-enables alarms.
                                            if (first && !show_all)
                                            {
                                                Devices[i].DeviceAlarmEnable = false;
                                                Devices[i].DeviceState = Enums.StateDevice.st_UnConnect;
                                                SendMessageUp((int)Serv_msgs.msg_Set_UnConnect, i, 0, null);
                                            }
                                            else
                                            {
                                                // Later passes count repeat misses like the Err
                                                // case, but without the cap; from the eighth counted
                                                // miss on, each pass reads the ID and sends
                                                // msg_Set_UnConnect.
                                                if (Devices[i].DeviceState == Enums.StateDevice.st_Err ||
                                                    Devices[i].DeviceState == Enums.StateDevice.st_UnConnect)
                                                {
                                                    Devices[i].DeviceError++;
                                                }

                                                Devices[i].DeviceState = Enums.StateDevice.st_UnConnect;

                                                if (Devices[i].DeviceError >= ERROR_CNT)
                                                {
                                                    TallaTix.Re_Get_ID_Var error = new TallaTix.Re_Get_ID_Var(9);
                                                    Read_Id_Dev_Var(i, (byte)error.ID.Length, ref error);
                                                    Devices[i].DeviceID0 = error.ID[0];
                                                    SendMessageUp((int)Serv_msgs.msg_Set_UnConnect, i, 0, null);
                                                }
                                            }
                                            // Sent for every unconnected result, in both branches
                                            // above.
                                            SendMessageUp((int)Serv_msgs.msg_Set_Error, i, 0, null);
                                            break;

                                        case Enums.StateDevice.st_Normal:
                                            // A Normal answer clears the error count and reports
                                            // msg_Set_AlarmHW_SW unless the device is latched in
                                            // Alarm or has reached ERROR_CNT. Those devices keep
                                            // their state and counter until TestResetStatus.
                                            if (Devices[i].DeviceState != Enums.StateDevice.st_Alarm &&
                                                    Devices[i].DeviceError < ERROR_CNT)
                                            {
                                                SendMessageUp((int)Serv_msgs.msg_Set_AlarmHW_SW, i, 0, null);
                                                Devices[i].DeviceError = 0;
                                            }
                                            break;
                                    }
                                }
                                else
                                    SendMessageUp((int)Serv_msgs.msg_Set_Error, i, 0, null);
                            }
                            else
                            {
                                // Search mode stores the classification directly, with no counters
                                // or alarm handling.
                                Devices[i].DeviceState = General.Device.Req_2_StateDevice(_req);
                                SendMessageUp((int)Serv_msgs.msg_State_4_Search, i, 0, null);
                            }

                            // Same reporting as the info block, but based on this pass's answer;
                            // DeviceREQ is replaced by the whole _req.
                            if (i == DeviceINFO)
                            {
                                DeviceREQ = _req;

                                if (_progon)
                                    SendMessageUp((int)Serv_msgs.msg_Req_4_Testing, i, 0, null);
                                else
                                    SendMessageUp((int)Serv_msgs.msg_Req_4_Search, i, 0, null);

                                TallaTix.Re_Get_ID_Var _id_dev = new TallaTix.Re_Get_ID_Var(9);
                                Read_Id_Dev_Var(i, (byte)_id_dev.ID.Length, ref _id_dev);
                                desc = General.Device.Type_2_String(General.Device.ID_2_TypeDevice(_id_dev.ID[0]), false);

                                if (_progon)
                                    SendMessageUp((int)Serv_msgs.msg_ID_4_Testing, i, General.Device.ID_2_Revision(_id_dev.ID[0]), desc);
                                else
                                    SendMessageUp((int)Serv_msgs.msg_ID_4_Search, i, General.Device.ID_2_Revision(_id_dev.ID[0]), desc);

                                Request_Update_R();
                                desc = GetR(2);

                                if (_progon)
                                    SendMessageUp((int)Serv_msgs.msg_Setup_4_Testing, i, 0, desc);
                                else
                                    SendMessageUp((int)Serv_msgs.msg_Setup_4_Search, i, 0, desc);
                            }

                            // Pause between enabled addresses comes from the Timeout setting
                            // (default 200 ms); disabled addresses are skipped without a pause.
                            Thread.Sleep(MainActivity.Config.GetInt("Timeout", 200));
                        }
                    }

                    // From the second pass on, unconnected devices are counted instead of being
                    // disabled at once.
                    first = false;
                }
                while (_repeat && in_work);
            }

            // Cleared whether or not the polling loop ran.
            in_work = false;

            try
            {
                // Also runs when the wait failed; releasing a mutex that this thread does not own
                // throws, and the catch absorbs it.
                Work_Mutex.ReleaseMutex();
            }
            catch (Exception ignore)
            {
            }

            if (_progon)
                SendMessageUp((int)Serv_msgs.msg_Stop_Testing, 1, 0, null);
            else
                SendMessageUp((int)Serv_msgs.msg_Stop_Search, 1, 0, null);
        }
        #endregion

        #region StartDiagnostic(int _startAdr, int _endAdr, bool _stopFirst, bool _read_serial, bool _read_fw, byte _line)
        /// <summary>
        /// Walks the addresses one by one and fills DeviceGenList for each. It reads each
        /// detector's state, IDs, EEPROM and base-address link, and optionally its firmware and
        /// serial strings. It sends msg_Diagnostic per address and a final success or error text.
        /// It returns silently if in_work is already set or the mutex cannot be taken within 2 s.
        /// </summary>
        public void StartDiagnostic(int _startAdr, int _endAdr, bool _stopFirst, bool _read_serial, bool _read_fw, byte _line)
        {
            if (in_work)
                return;

            if (used_line != _line)
            {
                Write_IXBENEX_Line(_line);
                MainActivity.ConfigEditor.PutInt("LineType", _line);
                MainActivity.ConfigEditor.Commit();
            }

            try
            {
                if (!Work_Mutex.WaitOne(2000))
                    return;
            }
            catch (Exception ignore)
            {
                return;
            }

            in_work = true;

            TallaTix.Re_Get_Ext_Req req = new TallaTix.Re_Get_Ext_Req();
            TallaTix.Re_Get_Ext_Req req1up = new TallaTix.Re_Get_Ext_Req();
            Limiting_Val_Sensor limits = new Limiting_Val_Sensor();

            // Check_Address receives both bounds by reference before they are narrowed to bytes.
            Check_Address(ref _startAdr, ref _endAdr);

            Enums.Err_port err;
            byte startAdr = (byte)_startAdr, endAdr = (byte)_endAdr;
            bool out_work;

            do
            {
                // Start time of this address, used for the pacing at the end of the iteration.
                DateTime now = DateTime.UtcNow;
                out_work = false;

                // A failed first read skips the address. continue in a do-while jumps straight to
                // the loop condition, so a skipped address gets no msg_Diagnostic and no pacing
                // sleep.
                err = Read_Ext_Req_Dev(startAdr, 0, 2, ref req1up);

                if (err != Enums.Err_port.Err_No)
                {
                    startAdr++; out_work = false;
                    continue;
                }

                // Only answers whose Priznak or Status lies within the sensor limits get the full
                // diagnosis; others are recorded from the first answer alone.
                if (limits.IsRangeAnswerPr(req1up.Priznak) || limits.IsRangeAnswerSt(req1up.Status))
                {
                    err = Read_Ext_Req_Dev(startAdr, 0, 3, ref req);
                    // The entry is built from the first answer even if this second read fails, and
                    // that failure aborts the whole run with the error text.
                    DeviceGenList[startAdr] = new Devices.DetectorGeneric(req1up);

                    if (err != Enums.Err_port.Err_No)
                    {
                        out_work = true;
                        break;
                    }

                    // Read_StID(.., 1) is tried up to four times: after attempts 1, 2 and 3, a is
                    // at most 3 and the call is retried; after attempt 4, a is 4 and the loop
                    // ends.
                    int a = 0;
                    do
                    {
                        err = Read_StID(startAdr, 1);
                        a++;
                    } while (err != Enums.Err_port.Err_No && a <= 3);

                    if (err != Enums.Err_port.Err_No)
                    {
                        startAdr++; out_work = false;
                        continue;
                    }

                    // The slot is passed by reference and may be replaced, which is why later
                    // lines cast the slot again instead of keeping a local.
                    UpdateDeviceList(ref DeviceGenList[startAdr], false);

                    // An autodetect failure ends the whole run with the error text, unlike the
                    // other step failures, which skip only this address.
                    if (((Devices.DetectorGeneric)DeviceGenList[startAdr]).GetAutodetect())
                    {
                        out_work = AutoDetect(startAdr) != Enums.Err_port.Err_No;
                        if (out_work) break;
                    }

                    out_work = Read_StID(startAdr, 0) != Enums.Err_port.Err_No;

                    if (out_work)
                    {
                        startAdr++; out_work = false;
                        continue;
                    }

                    out_work = Read_EEPROM(startAdr) != Enums.Err_port.Err_No;

                    if (out_work)
                    {
                        startAdr++; out_work = false;
                        continue;
                    }

                    // A base address equal to the detector's own address, or equal to 255, means
                    // there is no linked base.
                    byte ex_adr = (byte)((Devices.DetectorGeneric)DeviceGenList[startAdr]).GetBaseAddress();

                    if (ex_adr != startAdr && ex_adr != MAX_ADR_DEV)
                    {
                        // A missing base entry is created from a read with third argument 1 and
                        // typed via Read_StID(.., 1); if that read fails, the slot stays null and
                        // the linking step is skipped.
                        if (DeviceGenList[ex_adr] == null)
                        {
                            TallaTix.Re_Get_Ext_Req ureq1 = new TallaTix.Re_Get_Ext_Req();
                            err = Read_Ext_Req_Dev(ex_adr, 0, 1, ref ureq1);

                            if (err == Enums.Err_port.Err_No)
                            {
                                DeviceGenList[ex_adr] = new Devices.DetectorGeneric(ureq1);
                                err = Read_StID(ex_adr, 1);

                                if (err == Enums.Err_port.Err_No)
                                    UpdateDeviceList(ref DeviceGenList[ex_adr], false);
                            }
                        }

                        if (DeviceGenList[ex_adr] != null)
                        {
                            // The result of this read is not checked; the base's StID is copied
                            // either way.
                            err = Read_StID(ex_adr, 0);

                            ((Devices.DetectorGeneric)DeviceGenList[startAdr]).SetBaseStID(((Devices.DetectorGeneric)DeviceGenList[ex_adr]).GetStID());
                            ((Devices.DetectorGeneric)DeviceGenList[startAdr]).UpdStID();
                        }
                    }

                    ((Devices.DetectorGeneric)DeviceGenList[startAdr]).UpdGrafic();

                    // Firmware uses Read_Reg_Var(adr, 2, 0) and the serial number uses
                    // Read_Reg_Var(adr, 1, 0). Each is read only when requested and supported by
                    // the detector; otherwise null is passed to UpdateFW_SN.
                    string FWstr = null;
                    if (_read_fw && ((Devices.DetectorGeneric)DeviceGenList[startAdr]).IsHaveFW())
                        FWstr = Read_Reg_Var(startAdr, 2, 0);

                    string SNstr = null;
                    if (_read_serial && ((Devices.DetectorGeneric)DeviceGenList[startAdr]).IsHaveSerial())
                        SNstr = Read_Reg_Var(startAdr, 1, 0);

                    ((Devices.DetectorGeneric)DeviceGenList[startAdr]).UpdateFW_SN(FWstr, SNstr);
                }
                else
                    DeviceGenList[startAdr] = new Devices.DetectorGeneric(req1up);

                // With _stopFirst, the first detector whose type is not td_UnConnect clears
                // in_work, so the loop ends after this address's message.
                if (_stopFirst && ((Devices.DetectorGeneric)DeviceGenList[startAdr]).GetTypeDevice() != Enums.TypeDevice.td_UnConnect)
                    in_work = false;

                SendMessageUp((int)Serv_msgs.msg_Diagnostic, (int)startAdr, 0, null);
                startAdr++;

                // Holds milliseconds despite its name. For example, 700 ms elapsed gives a 1300 ms
                // sleep; more than 2000 ms gives no sleep.
                double secs = (DateTime.UtcNow - now).TotalMilliseconds;

                if (secs < timeout)
                    Thread.Sleep(timeout - (int)secs);

            } while (startAdr <= endAdr && in_work);

            // out_work is true only when a break ended the loop; skipped addresses still count as
            // success.
            if (!out_work)
                SendMessageUp((int)Serv_msgs.msg_Mess, _startAdr, 0, "Операция завершена успешно");
            else
                SendMessageUp((int)Serv_msgs.msg_Mess, _startAdr, 0, "Операция завершилась ошибкой");

            in_work = false;

            try
            {
                Work_Mutex.ReleaseMutex();
            }
            catch (Exception ignore)
            {
            }
        }
        #endregion

        #region TestDeviceEnable(byte adr, bool in)
        public void TestDeviceEnable(byte _adr, bool _in)
        {
            Devices[_adr].DeviceEnable = _in;
        }
        #endregion

        #region TestDeviceAlarmEnable(byte adr, bool in)
        public void TestDeviceAlarmEnable(byte _adr, bool _in)
        {
            Devices[_adr].DeviceAlarmEnable = _in;
        }
        #endregion

        #region GetTestDeviceAlarmEnable(byte adr)
        public bool GetTestDeviceAlarmEnable(byte _adr)
        {
            return Devices[_adr].DeviceAlarmEnable;
        }
        #endregion

        #region TestDeviceInfo(byte adr)
        /// <summary>
        /// Selecting 255 sets DeviceINFO but does not turn DeviceInfoOn off; the flag keeps its
        /// previous value.
        /// </summary>
        public void TestDeviceInfo(byte _adr)
        {
            DeviceINFO = _adr;
            if (_adr != MAX_ADR_DEV)
                DeviceInfoOn = true;
        }
        #endregion

        #region SetDeviceIDbtn(byte adr, int id)
        public void SetDeviceIDbtn(byte _adr, int _id)
        {
            Devices[_adr].DeviceIDbtn = _id;
        }
        #endregion

        #region TestResetStatus()
        /// <summary>
        /// Addresses 0..254 get their error counts zeroed. Enabled ones also get alarms on, Normal
        /// state and msg_Set_ResetStatus. With reset_line, StartTest also resets the line at its
        /// next check.
        /// </summary>
        public void TestResetStatus(bool reset_line)
        {
            for (int i = 0; i < MAX_ADR_DEV; i++)
            {
                Devices[i].DeviceError = 0;

                if (Devices[i].DeviceEnable)
                {
                    Devices[i].DeviceAlarmEnable = true;
                    Devices[i].DeviceState = Enums.StateDevice.st_Normal;
                    SendMessageUp((int)Serv_msgs.msg_Set_ResetStatus, i, 0, null);
                }
            }

            if (reset_line)
                reset_progon_flag = true;
        }
        #endregion

        #region TestResetSound()
        /// <summary>
        /// Disables alarms for devices latched in Alarm or at ERROR_CNT errors; StartTest then
        /// sends them only msg_Set_Error until TestResetStatus or a line reset re-enables them.
        /// </summary>
        public void TestResetSound()
        {
            for (int i = 0; i < MAX_ADR_DEV; i++)
            {
                if (Devices[i].DeviceState == Enums.StateDevice.st_Alarm ||
                    Devices[i].DeviceError >= ERROR_CNT)
                    Devices[i].DeviceAlarmEnable = false;
            }
        }
        #endregion

        #region GetDeviceReq
        public double[] GetDeviceReq()
        {
            return new double[] { Math.Round(DeviceREQ.Line * 0.1960784, 2),
                                  Math.Round(DeviceREQ.Priznak * 0.1960784, 2),
                                  Math.Round(DeviceREQ.Status * 0.1960784, 2) };
        }
        #endregion

        #region GetDeviceReqStatus
        /// <summary>
        /// Classifies DeviceREQ with the same Req_2_StateDevice that StartTest uses.
        /// </summary>
        public string GetDeviceReqStatus()
        {
            return General.Device.State_2_String(General.Device.Req_2_StateDevice(DeviceREQ), false);
        }
        #endregion

        #region SearchDevices(byte _startAdr, byte _endAdr, bool _stopFirst, bool _showAll, bool _reset, byte _line)
        /// <summary>
        /// Sends one range search request, then reads 7-byte answers until the end address answers,
        /// a stop is triggered or an error occurs, updating DeviceGenList. A second phase then
        /// reads IDs of connected devices to settle their types. Port_Mutex and then Work_Mutex are
        /// held for the run; either wait failing returns Err_Mutex_Time_Out. Otherwise the last
        /// recorded port result is returned.
        /// </summary>
        public Enums.Err_port SearchDevices(byte _startAdr, byte _endAdr, bool _stopFirst, bool _showAll, bool _reset, byte _line)
        {
            try
            {
                if (!Port_Mutex.WaitOne(2000))
                    return Enums.Err_port.Err_Mutex_Time_Out;
            }
            catch (Exception ignore)
            {
                return Enums.Err_port.Err_Mutex_Time_Out;
            }

            if (_line != used_line)
            {
                Write_IXBENEX_Line(_line);
                MainActivity.ConfigEditor.PutInt("LineType", _line);
                MainActivity.ConfigEditor.Commit();
            }

            try
            {
                // On a Work_Mutex timeout, Port_Mutex is released before returning.
                if (!Work_Mutex.WaitOne(2000))
                {
                    Port_Mutex.ReleaseMutex();
                    return Enums.Err_port.Err_Mutex_Time_Out;
                }
            }
            catch(Exception ignore)
            {
                return Enums.Err_port.Err_Mutex_Time_Out;
            }

            Enums.Err_port err = Enums.Err_port.Err_No;

            if (_startAdr > MAX_ADR_DEV)
                _startAdr = MAX_ADR_DEV;

            if (_endAdr > MAX_ADR_DEV)
                _endAdr = MAX_ADR_DEV;

            // Reversed bounds are swapped, for example 20 and 5 become 5..20.
            if (_startAdr > _endAdr)
            {
                byte buf = _startAdr;
                _startAdr = _endAdr;
                _endAdr = buf;
            }

            // Same version rule as StartTest. Older versions poll every address in range, not only
            // enabled ones, with third argument 3 and then 2; in_work is set so the loop can be
            // interrupted.
            if (_reset)
            {
                if (GARLATOR_info.GetGARLATORVersionMajor() > 3 || (GARLATOR_info.GetGARLATORVersionMajor() == 3 && GARLATOR_info.GetGARLATORVersionMinor() > 6))
                {
                    DebugInfo("Запускаем сброс линии");
                    err = ResetDetectors();
                    DebugInfo("Результат " + err);
                }
                else
                {
                    in_work = true;

                    DebugInfo("Запускаем сброс линии");

                    for (byte i = _startAdr; i <= _endAdr; i++)
                    {
                        if (!in_work)
                            break;

                        TallaTix.Re_Get_Ext_Req _rr = new TallaTix.Re_Get_Ext_Req();
                        Read_Ext_Req_Dev(i, 0, 3, ref _rr);
                        Read_Ext_Req_Dev(i, 0, 2, ref _rr);
                    }

                    DebugInfo("Финиш сброса");

                    in_work = false;
                }
            }

            in_work = true;

            DebugInfo("Старт поиска");

            // One request covers the whole range; the answers then arrive one per read.
            TallaTix.Get_Request req = new TallaTix.Get_Request(_startAdr, _endAdr, 0, 0);
            TallaTix.Re_Get_Request reget = new TallaTix.Re_Get_Request();
            Limiting_Val_Sensor limits = new Limiting_Val_Sensor();
            bool exist_stop = false, fail = false;

            DebugInfo("Отсправили запрос на поиск");
            err = Write_Port((byte[])req);
            if (err != Enums.Err_port.Err_No)
                fail = true;

            #region Заполняем таблицу для поиска
            if (!fail)
            {
                do
                {
                    // Cancellation sends the seven-byte packet, reports the interruption and
                    // leaves fail false.
                    if (!in_work)
                    {
                        fail = false;
                        Write_Port(new byte[] { 0x24, 0, 0, 0, 0, 0, 0 });
                        SendMessageUp((int)Serv_msgs.msg_Search_Error, _startAdr, 0, "Поиск прерван пользователем");
                        break;
                    }

                    DebugInfo("Читаем ответ на запрос");
                    // A null read records Err_Read_Port and leaves without sending the packet or a
                    // message.
                    byte[] buf = Read_Port(7);

                    if (buf == null)
                    {
                        fail = true;
                        err = Enums.Err_port.Err_Read_Port;
                        break;
                    }
                    else
                    {
                        reget = (TallaTix.Re_Get_Request)buf;

                        if (reget.Check_CRC())
                        {
                            // With _stopFirst, the first answer within the limits sends the packet
                            // and sets exist_stop. The loop ends after that answer is stored, and
                            // the type phase then stops at the first connected address.
                            if (_stopFirst)
                            {
                                if (limits.IsRangeAnswerPr(reget.Priznak) || limits.IsRangeAnswerSt(reget.Status))
                                {
                                    DebugInfo("Отправляем стоп-бит");
                                    Write_Port(new byte[] { 0x24, 0, 0, 0, 0, 0, 0 });
                                    exist_stop = true;
                                }
                            }

                            // An existing entry is updated in place; otherwise a new one is
                            // created from the answer.
                            if (DeviceGenList[reget.Adr] != null)
                                ((Devices.DetectorGeneric)DeviceGenList[reget.Adr]).UpdateLPS(reget, false);
                            else
                                DeviceGenList[reget.Adr] = new Devices.DetectorGeneric(reget);

                            DebugInfo("Заполнили данніе по   " + reget.Adr);
                            // Unconnected addresses are reported only when _showAll is set.
                            if (_showAll || GetStateDevice(reget.Adr) != Enums.StateDevice.st_UnConnect)
                                SendMessageUp((int)Serv_msgs.msg_Set_Search, reget.Adr, 0, null);
                        }
                        else
                        {
                            fail = true;
                            DebugInfo("Ошибка CRC  " + reget.Adr);
                            err = Enums.Err_port.Err_CRC;
                        }

                        // On a CRC failure, the packet is sent, in_work is cleared and an error
                        // text is reported.
                        if (fail)
                        {
                            Write_Port(new byte[] { 0x24, 0, 0, 0, 0, 0, 0 });

                            in_work = false;

                            if (err == Enums.Err_port.Err_CRC)
                                SendMessageUp((int)Serv_msgs.msg_Search_Error, _startAdr, 0, "Ошибка целосности данных");
                            else
                                SendMessageUp((int)Serv_msgs.msg_Search_Error, _startAdr, 0, "Ошибка поиска");

                            break;
                        }

                        // The answer loop ends once an answer's address reaches the end address.
                        if (reget.Adr >= _endAdr)
                        {
                            fail = false;
                            break;
                        }
                    }

                } while (!exist_stop); 
            #endregion

                #region вычисляем типы
                DebugInfo("Заполняем типы");
                byte cont_adr = _startAdr;

                // The short pause and buffer clear drop leftover bytes from the answer phase
                // before the ID replies that follow.
                Thread.Sleep(30);
                Clear_Read_Buffer();
                DebugInfo("Очистили буфер");
                do
                {
                    if (!in_work)
                    {
                        fail = false;
                        SendMessageUp((int)Serv_msgs.msg_Search_Error, _startAdr, 0, "Поиск прерван пользователем");
                        break;
                    }

                    // Only addresses found connected in the answer phase are queried.
                    Enums.StateDevice state = GetStateDevice(cont_adr);

                    if (state != Enums.StateDevice.st_UnConnect)
                    {
                        Enums.TypeDevice type = Enums.TypeDevice.td_Unknow;
                        int rev = MAX_ADR_DEV;

                        // An entry whose runtime type is a subclass of DetectorGeneric is checked
                        // against a 2-byte ID read, and a type or revision mismatch rebuilds it
                        // through UpdateDeviceList before UpdateID. A plain DetectorGeneric is
                        // typed via Read_StID(.., 2) and UpdateDeviceList on success.
                        if (DeviceGenList[cont_adr].GetType() != typeof(Devices.DetectorGeneric))
                        {
                            type = ((Devices.DetectorGeneric)DeviceGenList[cont_adr]).GetTypeDevice();
                            rev = ((Devices.DetectorGeneric)DeviceGenList[cont_adr]).GetRevision();
                            DebugInfo("Запрос ID " + cont_adr);
                            TallaTix.Re_Get_ID_Var _re = new TallaTix.Re_Get_ID_Var(2);
                            err = Read_Id_Dev_Var(cont_adr, 2, ref _re);
                            if (err == Enums.Err_port.Err_No)
                            {
                                if (General.Device.ID_2_TypeDevice(_re.ID[0]) != type || General.Device.ID_2_Revision(_re.ID[0]) != rev)
                                {
                                    ((Devices.DetectorGeneric)DeviceGenList[cont_adr]).UpdateStID(_re.ID);
                                    UpdateDeviceList(ref DeviceGenList[cont_adr], false);
                                    UpdateID(cont_adr);
                                }
                                else
                                {
                                    ((Devices.DetectorGeneric)DeviceGenList[cont_adr]).UpdateStID(_re.ID);
                                    UpdateID(cont_adr);
                                }
                            }
                        }
                        else
                        {
                            err =  Read_StID(cont_adr, 2);

                            if (err == Enums.Err_port.Err_No)
                                UpdateDeviceList(ref DeviceGenList[cont_adr], false);
                        }
                    }

                    if (state != Enums.StateDevice.st_UnConnect)
                    {
                        SendMessageUp((int)Serv_msgs.msg_Type_4_Search, cont_adr, 0, null);

                        // With a stop, the address jumps to the end, so the increment ends the
                        // loop after the first connected address.
                        if (exist_stop)
                            cont_adr = _endAdr;
                    }

                    cont_adr++;

                } while (cont_adr <= _endAdr && !fail);
                #endregion
            }

            // A failure is passed to the service as a lost connection.
            if (fail)
                service.ConnectionLost();

            // The success text is sent only when nothing failed and the search was not cancelled.
            if (!fail && in_work)
                SendMessageUp((int)Serv_msgs.msg_Mess, _startAdr, 0, "Поиск успешно завершен");

            in_work = false;

            try
            {
                Port_Mutex.ReleaseMutex();
            }
            catch (Exception ignore)
            {
            }

            try
            {
                Work_Mutex.ReleaseMutex();
            }
            catch (Exception ignore)
            {
            }

            // err holds the last recorded result, which the ID reads of the type phase can
            // overwrite.
            return err;
        }
        #endregion
}
}
