/*
 * Discovers the detectors on the controller's loop, works out how they are chained behind
 * isolators, and lays the result out as a display grid. StartCreateTopologyMap holds Work_Mutex
 * for the whole run and drives one state machine. In it, read_map, change_line, change_state_iso
 * and check_circle are shared steps that jump back to whatever state step_c names when they
 * finish. All results collect in the shared topology_info array. After each address is analysed,
 * make_out_matrix rebuilds Matrix_Out, Matrix_Out_lines and Matrix_Out_names from that array and
 * reports through SendMessageUp. The run ends when every address is done, when a step sets the
 * error flag, or when in_work turns false.
 */
using TallaTix;
using System;
using System.Threading;
using Devices;

namespace WelleMex
{
    /// <summary>
    /// Класс управления LSL портом контроллера БПИ
    /// Содержит функции начала и окончания работы с портом, включая отправку и чтения байт-массива
    /// Функциия создания топологической карты
    /// </summary>
    public partial class Port : LSL_Types
    {


        #region Topology



        /// <summary>
        /// Запуск метода создания топологии
        /// </summary>
        /// <param name="_start">С какого адреса начинать создание</param>
        /// <param name="_end">По какой адрес создавать</param>
        /// <returns></returns>
        public Enums.Err_port StartCreateTopologyMap(byte _start, byte _end)
        {
            // Start time of the run. It is subtracted from a second timestamp taken after the
            // mutex is released, and only the difference is logged; it takes no part in any
            // decision.
            DateTime DT_0 = DateTime.UtcNow;
            try
            {

                // Waits up to 2000 ms for Work_Mutex, so other port operations guarded by the same
                // mutex cannot interleave with the many request and reply exchanges below. A
                // timeout returns Err_Mutex_Time_Out, and so does any exception thrown by the
                // wait. Both happen before in_work, topology_info or the line selector are
                // touched. The try/finally that releases the mutex starts further down, so on
                // these early returns no release is attempted.
                if (Work_Mutex.WaitOne(2000) == false)
                {
                    return Enums.Err_port.Err_Mutex_Time_Out;
                }
            } catch(Exception e)
            {
                return Enums.Err_port.Err_Mutex_Time_Out;
            }


            // in_work is the run-wide abort flag. Every polling loop, the layout walk on side A
            // and the outer state loop stop as soon as it reads false. Only the successful path
            // after the loop sets it back to false; after an abort or an error it keeps whatever
            // value it had when the loop ended.
            in_work = true;
            // Both bounds are clamped to MAX_ADR_DEV and then put in order. A call with (40, 10)
            // therefore runs over 10..40, and a bound above MAX_ADR_DEV is treated as MAX_ADR_DEV
            // before the swap test. After this block _start <= _end holds for the rest of the
            // method.
            if (_start > MAX_ADR_DEV)
                _start = MAX_ADR_DEV;
            if (_end > MAX_ADR_DEV)
                _end =MAX_ADR_DEV;


            if (_start > _end)
            {
                byte temp = _start;
                _start = _end;
                _end = temp;
            }

            // first_adr and end stay fixed for the whole run and bound every per-address loop.
            // start is the moving cursor: check_iso_pr points it at the device whose isolator is
            // being reset, and check_position and make_out_matrix use it for the address under
            // analysis. init puts it back to first_adr.
            byte first_adr = _start; byte start = _start; byte end = _end;
            #region topplogy create
            // step is the state executed on the next pass of the outer loop. step_c is the state a
            // shared step (read_map, change_line, change_state_iso, check_circle) jumps to when it
            // finishes, so every caller sets step_c before jumping. step_l is the sub-state inside
            // check_line and check_position; it lets those states resume at the right point after
            // a shared step returns to them.
            Enums.Topology_step step = Enums.Topology_step.init;
            Enums.Topology_step step_l = Enums.Topology_step.init;
            Enums.Topology_step step_c = Enums.Topology_step.init;


            // Holds the result of the most recent port call that assigns it. It is what the method
            // returns after an abort or an error. A run that completes without either forces it to
            // Err_No before returning.
            Enums.Err_port ret = Enums.Err_port.Err_No;
            // Supplies the range tests IsRangeAnswerPr and IsRangeAnswerSt. In read_map and
            // change_state_iso these decide whether a reply counts as a present device.
            General.Limiting_Val_Sensor LSL = new General.Limiting_Val_Sensor();

            // cycl is the index where the check_iso_pr scan resumes after an isolator change. line
            // is the value handed to Set_Line by every change_line. It starts at 3, the same value
            // restored after the run, and check_line and check_position switch it to 1, 2 or 3.
            // notSt is the run-wide error flag: once true, the outer loop ends after the current
            // state finishes.
            byte cycl = 0;
            byte line = 3;
            bool notSt = false;

            // success_error chooses what change_state_iso does. true sends command 4 and expects
            // bit 0x2 of the device's main error to be set afterwards; false sends command 8 and
            // expects that bit to be clear. isCircle is written only by check_circle and read only
            // in check_position_09, and it keeps its value between addresses unless check_circle
            // overwrites it.
            bool success_error = false;
            bool isCircle = false;

            // The working grid is 9 columns by 3 * 20 = 60 rows. Chains recorded on line_a grow
            // downward from row 0, and chains on line_b grow upward from row 59. The last column,
            // index max_x - 1 = 8, receives the vertical line bits drawn whenever a chain wraps to
            // another row, and column 0 receives the line bits that close such a wrap.
            int max_x = 9; int max_y = 20;
            Matrix_Out = new int[max_y*3, max_x];
            Matrix_Out_lines = new int[max_y*3, max_x];

            // one makes read_map also read each present device's StID; it is true only for the
            // read that follows init. detektor counts isolators reset during one check_iso_pr
            // scan. glob_int is the number of present devices found by the last read_map. _count_
            // counts every device in the main map, and count_all counts those without an isolator
            // other than BSA_0x0B. _count_cos and _count_err count devices that answered with
            // selector 1 and with selector 2.
            bool one = false;
            int detektor = 0;
            int glob_int = 0;
            int _count_ = 0;
            int count_all = 0;
            int _count_cos = 0;
            int _count_err = 0;
            bool finished = false;
            // Applies selector 3 before the first full read. The same value is restored after the
            // state loop on every path that reaches the end of the method.
            Set_Line(line);

            SendMessageUp(16, 0, 0, "Старт создания топологии ...");
            SendMessageUp(80, 0, 0, "Старт создания топологии ...");

            // The try/finally releases Work_Mutex however the state loop ends, including by an
            // exception. An exception still propagates after the release, so the summary messages,
            // the buffer clearing and the final Set_Line(3) below are skipped in that case.
            try
            {
            // Each pass runs exactly one state from the switch and then re-tests finished, notSt
            // and in_work. A state that sets notSt, or that runs while in_work has turned false,
            // therefore stops the run before any further state starts, even if it already chose
            // the next step.
            do
            {
                switch (step)
                {
                    #region init
                    // Clears every entry's device references and topology flags, then schedules a
                    // full read_map followed by create_main_map. It runs at the start and again
                    // whenever check_iso_pr reset at least one isolator, so the main map is always
                    // rebuilt from replies taken after those resets.
                    case Enums.Topology_step.init:
                        {
                            DebugInfo("Инициализация, обнуление данных");
                            // x, y, lvl_line and cnt_after are not cleared here. They keep earlier
                            // values until check_position_06 and make_out_matrix assign them
                            // again, so the layout code only reads them for devices that were
                            // attached or placed during the current run.
                            for (int i = 0; i < topology_info.Length; i++)
                            {
                                topology_info[i].device = null;
                                topology_info[i].device_tmp = null;
                                topology_info[i].pos_cos = false;
                                topology_info[i].doubled = false;
                                topology_info[i].in_circle = false;
                                topology_info[i].line_a = false;
                                topology_info[i].line_b = false;
                                topology_info[i].adr_prev = -1;
                                topology_info[i].pos_a = -1;
                                topology_info[i].pos_b = -1;
                            }
                            // one = true makes the following read_map fetch StIDs for every
                            // present device. start returns to first_adr because check_iso_pr may
                            // have moved it to the device it last reset.
                            detektor = 0;
                            one = true;
                            start = first_adr;
                            step = Enums.Topology_step.read_map;
                            step_c = Enums.Topology_step.create_main_map;
                            break;
                        }
                    #endregion
                    #region read_map
                    // Shared polling step. It first sends one request over first_adr..end whose
                    // replies are only CRC-checked. It then polls four fixed windows, 1–15, 16–30,
                    // 31–45 and 46–66, setting device_tmp for every address whose reply passes the
                    // range test and clearing it otherwise. On success it jumps to step_c. On
                    // error it leaves step unchanged, and notSt ends the run.
                    case Enums.Topology_step.read_map:
                        {

                            DebugInfo("Чтение карты нулевое " + first_adr.ToString() + " по " + end.ToString());
                            // Replies to this first request are read until one carries the address
                            // end. Each reply is CRC-checked, but nothing from it is stored, and
                            // glob_int is not touched.
                            Get_Request Req = new Get_Request(first_adr, end, 0, 0);
                            Re_Get_Request ReGetData = new Re_Get_Request(); ;
                            // Any nonzero result from Write_Port marks the run as failed. The read
                            // loop below is then skipped and no further replies are expected for
                            // this request.
                            ret = Write_Port(Req);
                            if (ret != 0)
                            {
                                notSt = true;
                            }

                            if (notSt == false)
                            {
                                do
                                {
                                    // reset_timer is set before every Read_Port call in each of
                                    // the polling loops of this step.
                                    reset_timer = true;
                                    // Every reply is a 7-byte packet. A null read ends the loop
                                    // with Err_Read_Port and, like a CRC failure, sets notSt for
                                    // the whole run.
                                    byte[] packet = Read_Port(7);
                                    if (packet == null)
                                    {
                                        notSt = true; ret = Enums.Err_port.Err_Read_Port;
                                    }
                                    else
                                    {
                                        // The byte array becomes a Re_Get_Request through an
                                        // assignment conversion. That gives access to Adr,
                                        // Priznak, Status and Check_CRC for the tests below.
                                        ReGetData = packet;
                                        if (ReGetData.Check_CRC())
                                        {
                                            DebugInfo("ЛОЖНОЕ чтение ЛПС Удачно " + ReGetData.Adr.ToString());
                                        }
                                        else { notSt = true; ret = Enums.Err_port.Err_CRC; }

                                        // On an error or an abort, the controller is sent a 7-byte
                                        // frame that is zero apart from its first byte. Polling
                                        // stops at once instead of waiting for the rest of the
                                        // window.
                                        if (notSt == true || in_work == false)
                                        {
                                            byte [] stop_mes = new byte[7];
                                            stop_mes[0] = 36; // $
                                            Write_Port(stop_mes);

                                            break;
                                        }

                                    }
                                } while (notSt != true && ReGetData.Adr < end && in_work == true);
                                DebugInfo("Ложній запрос окончен");
                            }
                            // A 40 ms pause separates the end of one request from the next. The
                            // same pause precedes each of the following windows.
                            Thread.Sleep(40);
                            DebugInfo("Чтение карты с " + 1.ToString() + " по " + 15.ToString());
                            // The windows are fixed and do not depend on first_adr or end, so
                            // together they always poll addresses 1 to 66, even for a narrow
                            // requested range. glob_int and cos_cnt restart here, so glob_int ends
                            // up as the count over all four windows of this read_map.
                            Req = new Get_Request(1, 15, 0, 0);
                            ReGetData = new Re_Get_Request();
                            glob_int = 0;
                            int cos_cnt = 0;
                            ret = Write_Port(Req);
                            if (ret != 0)
                            {
                                notSt = true;
                            }

                            if (notSt == false)
                            {
                                do
                                {
                                    reset_timer = true;
                                    byte[] packet = Read_Port(7);
                                    if (packet == null)
                                    {
                                        notSt = true; ret = Enums.Err_port.Err_Read_Port;
                                    }
                                    else
                                    {
                                        ReGetData = packet;
                                        if (ReGetData.Check_CRC())
                                        {
                                            // A reply counts as a present device when either its
                                            // Priznak or its Status passes the range test. Any
                                            // other valid reply clears device_tmp for that
                                            // address. Later re-reads use this to find devices
                                            // that stopped answering after an isolator was
                                            // changed.
                                            if (LSL.IsRangeAnswerPr(ReGetData.Priznak) || LSL.IsRangeAnswerSt(ReGetData.Status))
                                            {
                                                // An existing device_tmp object is kept rather than
                                                // replaced. The object created on the first read,
                                                // and whatever UpdateDeviceList stored in the slot,
                                                // therefore survives later re-reads; only its null
                                                // or non-null state changes between reads.
                                                if (topology_info[ReGetData.Adr].device_tmp == null)
                                                    topology_info[ReGetData.Adr].device_tmp = new DetectorGeneric(ReGetData);
                                                if (topology_info[ReGetData.Adr].pos_cos)
                                                    cos_cnt++;
                                                // Every present device is counted, so glob_int is
                                                // the total across the four windows. For example, 5,
                                                // 4, 0 and 0 present devices in the four windows
                                                // leave glob_int at 9.
                                                glob_int++;
                                            }
                                            else { topology_info[ReGetData.Adr].device_tmp = null; }

                                        }
                                        else
                                        {
                                            // A CRC failure in these windows is an error for the
                                            // whole run, not a skipped reply. notSt is set, the
                                            // stop frame is sent and the state loop ends after
                                            // this step.
                                            DebugInfo(ReGetData.Adr.ToString() + " чтение ЛПС Неудачно ");
                                            notSt = true; ret = Enums.Err_port.Err_CRC;
                                        }

                                        if (notSt == true || in_work == false)
                                        {
                                            byte[] stop_mes = new byte[7];
                                            stop_mes[0] = 36; // $
                                            Write_Port(stop_mes);

                                            break;
                                        }

                                    }
                                    DebugInfo("error != true  " + notSt.ToString() + " ReGetData.Adr < end " + ReGetData.Adr.ToString() + end.ToString() + "inwork == true " + in_work.ToString());
                                } while (notSt != true && ReGetData.Adr < 15 && in_work == true);
                            }
                            Thread.Sleep(40);
                            DebugInfo("Чтение карты с " + 16.ToString() + " по " + 30.ToString());
                            // Second window, 16–30, with the same rules. Its read loop runs only
                            // if the earlier windows left notSt false, but the request itself is
                            // written either way.
                            Req = new Get_Request(16, 30, 0, 0);
                            ReGetData = new Re_Get_Request();
                            ret = Write_Port(Req);
                            if (ret != 0)
                            {
                                notSt = true;
                            }

                            if (notSt == false)
                            {
                                do
                                {
                                    reset_timer = true;
                                    byte[] packet = Read_Port(7);
                                    if (packet == null)
                                    {
                                        notSt = true; ret = Enums.Err_port.Err_Read_Port;
                                    }
                                    else
                                    {
                                        ReGetData = packet;
                                        if (ReGetData.Check_CRC())
                                        {
                                            if (LSL.IsRangeAnswerPr(ReGetData.Priznak) || LSL.IsRangeAnswerSt(ReGetData.Status))
                                            {
                                                if (topology_info[ReGetData.Adr].device_tmp == null)
                                                    topology_info[ReGetData.Adr].device_tmp = new DetectorGeneric(ReGetData);
                                                if (topology_info[ReGetData.Adr].pos_cos)
                                                    cos_cnt++;
                                                glob_int++;
                                            }
                                            else { topology_info[ReGetData.Adr].device_tmp = null; }

                                        }
                                        else
                                        {
                                            DebugInfo(ReGetData.Adr.ToString() + " чтение ЛПС Неудачно ");
                                            notSt = true; ret = Enums.Err_port.Err_CRC;
                                        }

                                        if (notSt == true || in_work == false)
                                        {
                                            byte[] stop_mes = new byte[7];
                                            stop_mes[0] = 36; // $
                                            Write_Port(stop_mes);

                                            break;
                                        }

                                    }
                                    DebugInfo("error != true  " + notSt.ToString() + " ReGetData.Adr < end " + ReGetData.Adr.ToString() + end.ToString() + "inwork == true " + in_work.ToString());
                                } while (notSt != true && ReGetData.Adr < 30 && in_work == true);
                            }
                            Thread.Sleep(40);
                            DebugInfo("Чтение карты с " + 31.ToString() + " по " + 45.ToString());
                            // Third window, 31–45. The same presence rules apply, and a successful
                            // CRC check is also logged here.
                            Req = new Get_Request(31, 45, 0, 0);
                            ReGetData = new Re_Get_Request();
                            ret = Write_Port(Req);
                            if (ret != 0)
                            {
                                notSt = true;
                            }


                            if (notSt == false)
                            {
                                do
                                {
                                    reset_timer = true;
                                    byte[] packet = Read_Port(7);
                                    if (packet == null)
                                    {
                                        notSt = true; ret = Enums.Err_port.Err_Read_Port;
                                    }
                                    else
                                    {
                                        ReGetData = packet;
                                        if (ReGetData.Check_CRC())
                                        {
                                            DebugInfo(ReGetData.Adr.ToString() + "чтение ЛПС Удачно ");
                                            if (LSL.IsRangeAnswerPr(ReGetData.Priznak) || LSL.IsRangeAnswerSt(ReGetData.Status))
                                            {
                                                if (topology_info[ReGetData.Adr].device_tmp == null)
                                                    topology_info[ReGetData.Adr].device_tmp = new DetectorGeneric(ReGetData);
                                                if (topology_info[ReGetData.Adr].pos_cos)
                                                    cos_cnt++;
                                                glob_int++;
                                            }
                                            else { topology_info[ReGetData.Adr].device_tmp = null; }
                                        }
                                        else
                                        {
                                            DebugInfo(ReGetData.Adr.ToString() + "чтение ЛПС Неудачно ");
                                            notSt = true; ret = Enums.Err_port.Err_CRC;
                                        }

                                        if (notSt == true || in_work == false)
                                        {
                                            byte[] stop_mes = new byte[7];
                                            stop_mes[0] = 36; // $
                                            Write_Port(stop_mes);

                                            break;
                                        }

                                    }
                                } while (notSt != true && ReGetData.Adr < 45 && in_work == true);
                            }
                            Thread.Sleep(40);
                            DebugInfo("Чтение карты с " + 46.ToString() + " по " + 66.ToString());
                            // Last window, 46–66, which is wider than the others. Its loop ends
                            // once a reply carries address 66, or on an error or an abort.
                            Req = new Get_Request(46, 66, 0, 0);
                            ReGetData = new Re_Get_Request();
                            ret = Write_Port(Req);
                            if (ret != 0)
                            {
                                notSt = true;
                            }

                            if (notSt == false)
                            {
                                do
                                {
                                    reset_timer = true;
                                    byte[] packet = Read_Port(7);
                                    if (packet == null)
                                    {
                                        notSt = true; ret = Enums.Err_port.Err_Read_Port;
                                    }
                                    else
                                    {
                                        ReGetData = packet;
                                        if (ReGetData.Check_CRC())
                                        {
                                            if (LSL.IsRangeAnswerPr(ReGetData.Priznak) || LSL.IsRangeAnswerSt(ReGetData.Status))
                                            {
                                                if (topology_info[ReGetData.Adr].device_tmp == null)
                                                    topology_info[ReGetData.Adr].device_tmp = new DetectorGeneric(ReGetData);
                                                if (topology_info[ReGetData.Adr].pos_cos)
                                                    cos_cnt++;
                                                glob_int++;
                                            }
                                            else { topology_info[ReGetData.Adr].device_tmp = null; }

                                        }
                                        else
                                        {
                                            notSt = true; ret = Enums.Err_port.Err_CRC;
                                        }

                                        if (notSt == true || in_work == false)
                                        {
                                            byte[] stop_mes = new byte[7];
                                            stop_mes[0] = 36; // $
                                            Write_Port(stop_mes);

                                            break;
                                        }

                                    }
                                } while (notSt != true && ReGetData.Adr < 66 && in_work == true);
                            }

                            // Only a fully successful poll goes on to the StID reads and the jump
                            // to step_c. A failed poll leaves step unchanged, and the outer loop
                            // exits because notSt is set.
                            if (notSt == false)
                            {
                                DebugInfo("Прочитали ЛПС. Итого " + glob_int.ToString() + " извещателей");
                                // This condition only writes a log entry and has no effect on the
                                // state machine.
                                if (start != 1 && glob_int == 65 && line != 3)
                                {
                                    DebugInfo("Ошибочка");
                                }
                                if (notSt == false && in_work == true)
                                {
                                    // StIDs are read only on the read that follows init, while one
                                    // is true. Re-reads from check_line and check_position skip
                                    // this block and only refresh presence through device_tmp.
                                    if (one)
                                    {
                                        if (in_work == false)
                                            break;
                                        // Walks first_adr..end, not the fixed windows, so StIDs
                                        // are fetched only for the requested range. An abort seen
                                        // between addresses stops the walk at once.
                                        byte address = first_adr;
                                        do
                                        {
                                            if (in_work == false)
                                                break;


                                            // Only present addresses are queried. A failed ID read
                                            // is passed over silently and leaves the device as it
                                            // was created from its poll reply.
                                            if (topology_info[address].device_tmp != null)
                                            {
                                                Re_Get_ID_Var re_var_Id_Device = new Re_Get_ID_Var(2);
                                                ret = Read_Id_Dev_Var(address, 2, ref re_var_Id_Device);
                                                if ((int)ret == 0)
                                                {

                                                    DebugInfo("Считали StID  " + address.ToString());
                                                    ((DetectorGeneric)(topology_info[address].device_tmp)).UpdateStID(re_var_Id_Device.ID);
                                                    // UpdateDeviceList receives the slot by ref and may
                                                    // store a different object in it. The log entry
                                                    // after it prints the runtime type read back from
                                                    // the slot.
                                                    UpdateDeviceList(ref topology_info[address].device_tmp, false);
                                                    DebugInfo("Считали StID  " + address.ToString() + "  " + topology_info[address].device_tmp.GetType()?.ToString());

                                                }
                                            }
                                            else { DebugInfo("Считали StID  topology_info[address].device_tmp = NULL " + address.ToString()); }

                                            address++;
                                        } while (address <= end && notSt != true && in_work == true);
                                    }



                                }

                                // Control returns to whichever state the caller put into step_c:
                                // create_main_map after init, check_line or check_position after
                                // their re-reads.
                                step = step_c;
                                DebugInfo("Переходим на " + step.ToString() + "  " + step_l.ToString() + " error state = " + notSt.ToString());
                            }
                            break;

                        }
                    #endregion

                    #region create_main_map
                    // Promotes the poll result to the main map and classifies each device. This is
                    // the only place where every entry's device is overwritten from device_tmp.
                    case Enums.Topology_step.create_main_map:
                        {
                            _count_ = 0;
                            count_all = 0;
                            SendMessageUp(81, 0, 0, null);

                            SendMessageUp(80, 0, 0, "Создание списка извещателей, опрос их типов");
                            SendMessageUp(16, 0, 0, "Создание списка извещателей ...");
                           
                                for (int i = 0; i < topology_info.Length; i++)
                                {
                                    // device takes device_tmp for every entry. Addresses that did
                                    // not answer become null in the main map, even if they held a
                                    // device before init.
                                    topology_info[i].device = topology_info[i].device_tmp;

                                    if (topology_info[i].device_tmp != null)
                                    {
                                        // pos_cos starts as bit 0x1 of the device's main error
                                        // value. The two rules below can only add to it, never
                                        // clear it.
                                        topology_info[i].pos_cos = (((DetectorGeneric)(topology_info[i].device)).GetMainErrorInt() & 0x1) != 0;

                                       
                                        // A device reporting no isolator is marked pos_cos. It is
                                        // counted in count_all unless it is a BSA_0x0B, and the
                                        // final message reports _count_ - count_all as devices
                                        // with an isolator. For example, 12 devices of which 3
                                        // lack an isolator give 9 and 3.
                                        if (((DetectorGeneric)(topology_info[i].device)).IsHaveIsolator() == false)
                                        {
                                            topology_info[i].pos_cos = true;
                                            if (!(topology_info[i].device is BSA_0x0B))
                                                count_all++;
                                        }
                                        _count_++;
                                    }
                                }



                                // SetDoublePriznak runs before the check below. That check marks
                                // any device whose GetPriznak(false) exceeds the doubled field as
                                // both pos_cos and doubled.
                                SetDoublePriznak();
                                for (int i = 0; i < topology_info.Length; i++)
                                {
                                
                                    if (topology_info[i].device != null && ((DetectorGeneric)(topology_info[i].device)).GetPriznak(false) > doubled)
                                    {
                                        topology_info[i].pos_cos = true;
                                        topology_info[i].doubled = true;
                                    }
                                }
                            // Next comes the scan for devices whose main error has bit 0x2 set.
                            // pos_cos devices are included in that scan.
                            step = Enums.Topology_step.check_iso_pr;

                                DebugInfo("Основная карта извещателей создана : " + _count_.ToString() + " извещателей");
                            break;

                        }
                    #endregion
                    #region check_iso_pr
                    // Finds devices with bit 0x2 set, one at a time. For each it jumps to
                    // change_state_iso with success_error false, which sends command 8, and comes
                    // back here through step_c to continue the scan from cycl.
                    case Enums.Topology_step.check_iso_pr:
                        {
                            DebugInfo("Старт проверки извещателей на наличие программно разомкнутых");
                            // The loop index is a byte starting at cycl, so after a return from
                            // change_state_iso the scan restarts at the device just reset. If that
                            // step's ID re-read cleared bit 0x2 in the stored device, the scan
                            // moves past it.
                            for (byte i = cycl; i < topology_info.Length; i++)
                            {

                                if (topology_info[i].device != null)
                                {
                                    if ((((DetectorGeneric)(topology_info[i].device)).GetMainErrorInt() & 0x2) != 0)
                                    {

                                        DebugInfo(" программно разомкнут : " + i.ToString());
                                        // start names the device for change_state_iso, cycl saves
                                        // the resume point and detektor records that a reset was
                                        // made in this scan.
                                        success_error = false;
                                        step = Enums.Topology_step.change_state_iso;
                                        step_c = Enums.Topology_step.check_iso_pr;
                                        cycl = i;
                                        detektor++;
                                        start = i;
                                        break;
                                    }
                                    // cycl follows the last index examined, so the end-of-scan
                                    // test below can tell that the scan reached the final entry.
                                    cycl = i;
                                    continue;
                                }
                                cycl = i;
                            }

                            // Reached only when the scan has examined the last entry. If any
                            // isolator was reset, the whole map is rebuilt from init. Otherwise
                            // the line counters are cleared and check_line starts, with cycl set
                            // back to first_adr for any later scan.
                            if (cycl == (topology_info.Length - 1))
                            {
                                cycl = first_adr;
                                if (detektor != 0)
                                    step = Enums.Topology_step.init;
                                else
                                {
                                    _count_cos = 0; _count_err = 0;
                                    step = Enums.Topology_step.check_line;
                                }
                                DebugInfo(" Разбор ошибок изолятора окончен . Найдено :" + detektor.ToString());
                            }

                            break;
                        }
                    #endregion      
                    #region change_line                
                    // Shared step: applies line through Set_Line, then either sends a signal or
                    // waits 2 s, and returns to step_c.
                    case Enums.Topology_step.change_line:
                        {
                            DebugInfo(start.ToString() + " Смена линии на : " + line.ToString());
                            Set_Line(line);

                            // A GARLATOR version of 3.8 or later, or any major version above 3,
                            // gets SendSignal(1, 30, 50); older versions get a fixed 2-second
                            // sleep. For example, 3.7 and 2.9 sleep, while 3.8, 3.12 and 4.0
                            // signal.
                            if((GARLATOR_info.GetGARLATORVersionMajor() >= 3 && GARLATOR_info.GetGARLATORVersionMinor() >= 8) || GARLATOR_info.GetGARLATORVersionMajor() > 3)
                            {
                                ret = SendSignal(1,30,50);                               
                               
                            }
                            else
                            {
                                Thread.Sleep(2000);
                            }
                            // A failure here is only logged. The run continues and step_c is taken
                            // regardless.
                            if ((int)ret != 0)
                                DebugInfo(start.ToString() + " ОШИБКА ОТПРАВКИ СИГНАЛА !!!!!!!!!!!!! : " + line.ToString());


                            step = step_c;
                            break;
                        }
                    #endregion
                    #region change_state_iso
                    // Shared step that changes the isolator of device start. It first waits until
                    // the device answers in range, then sends the relay command and verifies the
                    // result by re-reading the device ID. Finally it stores the verification
                    // outcome in notSt and returns to step_c.
                    case Enums.Topology_step.change_state_iso:
                        {
                            DebugInfo("Смена состояния изолятора на " + start.ToString() + ": " + (success_error ? "Активировать" : "Деактивировать"));
                            int cnt_ = 0;
                            bool _err = false;
                            // Up to four presence probes, with cnt_ from 0 to 3. A probe succeeds
                            // when Priznak or Status reaches the eighth entry of GARLATOR_map and
                            // also passes the LSL range test; a failed Read_Ext_Req_Dev counts as
                            // a failed probe.
                            do
                            {
                                Re_Get_Ext_Req ReGetExtData = new Re_Get_Ext_Req();
                                if ((int)(this).Read_Ext_Req_Dev(start, 0, 1, ref ReGetExtData) == 0)
                                {

                                    if (ReGetExtData.Priznak >= (this).GARLATOR_map.Get_GARLATOR_map()[7] || ReGetExtData.Status >= (this).GARLATOR_map.Get_GARLATOR_map()[7])
                                    {

                                        if (LSL.IsRangeAnswerPr(ReGetExtData.Priznak) || LSL.IsRangeAnswerSt(ReGetExtData.Status))
                                        {
                                            // On success the reply is passed to Run_aru_fast
                                            // before the relay command is sent, and the probe loop
                                            // ends.
                                            Run_aru_fast(ReGetExtData);
                                            DebugInfo("Устройство найдено " + cnt_.ToString());
                                            break;
                                        }
                                    }

                                    DebugInfo("ОШИБКА Повтор " + cnt_.ToString());
                                    // The pause grows by 125 ms per attempt: ISO_PAUSE - 125 after
                                    // the first failure, then ISO_PAUSE, ISO_PAUSE + 125 and
                                    // ISO_PAUSE + 250. The same schedule applies when the read
                                    // itself fails.
                                    Thread.Sleep(ISO_PAUSE + 125 * (cnt_ - 1));
                                    cnt_++;
                                }
                                else
                                {
                                    DebugInfo("ОШИБКА Повтор " + cnt_.ToString());
                                    Thread.Sleep(ISO_PAUSE + 125 * (cnt_ - 1));
                                    cnt_++;
                                }
                            } while (cnt_ <= 3);
                            // cnt_ reaches 4 only when all probes failed. This is logged, and the
                            // relay command is still attempted.
                            if (cnt_ == 4)
                            {
                                DebugInfo("ОШИБКА Извещатель не ответил " + cnt_.ToString() + " раз");

                            }

                            cnt_ = 0;
                            _err = false;
                            // Relay loop with at most three attempts. Setting cnt_ to 3 ends it
                            // early on a verified result, each failure adds one, and an abort also
                            // ends it.
                            do
                            {


                                // success_error true sends command 4; false sends command 8.
                                ret = Change_State_Rele(start, (!success_error ? (byte)8 : (byte)4));
                                // The pause after every command is ISO_PAUSE, whatever the command
                                // returned.
                                Thread.Sleep(ISO_PAUSE);
                                // A failed command is not taken as final. The ID is re-read, the
                                // stored device is refreshed, and bit 0x2 of its main error
                                // decides the outcome: the bit is expected to be set after command
                                // 4 and clear after command 8.
                                if ((int)ret != 0)
                                {
                                    DebugInfo("ОШИБКА смены состояния изолятора :" + ret.ToString());
                                    Re_Get_ID_Var re_var_Id_Device = new Re_Get_ID_Var(2);

                                    ret = Read_Id_Dev_Var(start, 2, ref re_var_Id_Device);
                                    DebugInfo("Перечитали ID для перепроверки");
                                    if ((int)ret == 0)
                                    {
                                        ((DetectorGeneric)(topology_info[start].device)).UpdateStID(re_var_Id_Device.ID);
                                        ((DetectorGeneric)(topology_info[start].device)).UpdStID();
                                        int TempInt = ((DetectorGeneric)(topology_info[start].device)).GetMainErrorInt();
                                        if (success_error && (TempInt & 0x2) != 0)
                                        {
                                            DebugInfo("Результат - Все норм");
                                            _err = false;
                                            cnt_ = 3;
                                        }
                                        else if (!success_error && (TempInt & 0x2) == 0)
                                        {
                                            DebugInfo("Результат - Все норм");
                                            _err = false;
                                            cnt_ = 3;
                                        }
	                                    else
	                                    {
                                            // A mismatch sets _err. It stays set unless a later
                                            // attempt verifies the change.
                                            DebugInfo("Результат - ОШИБКА ! Не изменилось");
                                            _err = true;
                                            cnt_++;
	                                    }

                                    }
                                    else
                                    {

                                        DebugInfo("Результат - ОШИБКА статуса выполнения команды !!! Почистим буфер и попробуем снова");
                                        // When the ID re-read also fails, the read buffer is
                                        // cleared before the next attempt.
                                        Clear_Read_Buffer();

                                        cnt_++;
                                    }
                                }
                                else
                                {
                                    // After a successful command, a plain ID re-read confirms it.
                                    // The state bit is not checked on this path.
                                    Re_Get_ID_Var re_var_Id_Device = new Re_Get_ID_Var(2);

                                    ret = Read_Id_Dev_Var(start, 2, ref re_var_Id_Device);
                                    if ((int)ret == 0)
                                    {
                                        DebugInfo("Перечитали ID");
                                        // Any exception from updating the device's StID is
                                        // ignored, and the attempt still counts as successful.
                                        try
                                        {
                                            ((DetectorGeneric)(topology_info[start].device)).UpdateStID(re_var_Id_Device.ID);
                                            ((DetectorGeneric)(topology_info[start].device)).UpdStID();
                                        }
                                        catch
                                        {
                                        }
                                        _err = false;
                                        cnt_ = 3;
                                    }
                                    else
                                    {
                                        DebugInfo("Ошибка Перечитали ID для перепроверки");
                                        cnt_++;
                                    }


                                }

                            } while (cnt_ < 3 && in_work == true);
                            // notSt takes _err. An isolator state that was seen not to change,
                            // with no later verified attempt, stops the whole run. Attempts that
                            // ran out only because of read failures leave notSt false.
                            notSt = _err; DebugInfo(_err ? "Неудачно " : "Удачно " + success_error.ToString());
                            step = step_c;

                            break;
                        }
                    #endregion
                    #region check_circle
                    // Shared step that reads analogue values of the line opposite to the current
                    // selector and decides isCircle from them. A failed read sets notSt.
                    case Enums.Topology_step.check_circle:
                        {
                            DebugInfo("Проверка состояния кольцевого соединения");
                            byte _line = (line == 1 ? (byte)3 : (byte)1);
                            Re_IXBENEX_Read_Line ReadLine = new Re_IXBENEX_Read_Line(8);
                            if ((int)Read_IXBENEX_Line_R(_line, ref ReadLine) == 0)
                            {
                                // Each quantity is a 16-bit little-endian value from the 8-byte
                                // reply: bytes 0–1 give ic_r_, 2–3 ic_current_, 4–5 prob_r_ and
                                // 6–7 pr_current_. The current scale maps raw 4095 to 19.8 and raw
                                // 2048 to about 9.9.
                                double ic_current_ = (double)(19.799999999999997 * (ReadLine.Data[2] | (ReadLine.Data[3] << 8)) / 4095d);
                                double pr_current_ = (double)(19.799999999999997 * (ReadLine.Data[6] | (ReadLine.Data[7] << 8)) / 4095d);
                                // Both resistance values use the same scale. A raw 1000 gives 1000
                                // * 3.3 / 81511.42545, about 0.0405.
                                double ic_r_  = ((ReadLine.Data[0] | (ReadLine.Data[1] << 8)) * 3.3 / 81511.42545);
                                double prob_r_ = ((ReadLine.Data[4] | (ReadLine.Data[5] << 8)) * 3.3 / 81511.42545);
                                if (_line == 3)
                                {
                                    if (Math.Round(prob_r_, 4) != 0)
                                    {
                                        if (Math.Abs((pr_current_ - ic_current_) / prob_r_) < 200)
                                        {
                                            isCircle = true;
                                        }
                                        else
                                        {
                                            isCircle = false;
                                        }
                                    }
                                }
                                else
                                {
                                    // isCircle becomes true when the absolute current difference
                                    // divided by ic_r_ is below 200. Currents 10 and 9 with ic_r_
                                    // 0.0405 give about 24.7, so isCircle is true.
                                    if (Math.Round(ic_r_, 4) != 0)
                                    {
                                        if (Math.Abs((ic_current_ - pr_current_) / ic_r_) < 200)
                                        {
                                            isCircle = true;
                                        }
                                        else
                                        {
                                            isCircle = false;
                                        }
                                    }
                                }
                            }
                            else
                                notSt = true;

                            step = step_c;
                            break;
                        }
                    #endregion
                    #region stop_process
                    // Link from the end of check_position to make_out_matrix. check_position_00
                    // also comes here directly for addresses that need no isolator test.
                    case Enums.Topology_step.stop_process:
                        {
                            DebugInfo("stop_process");
                            step = Enums.Topology_step.make_out_matrix;
                            break;
                        }
                    #endregion
                    #region check_line
                    // Learns which devices answer from each side. Selector 2 followed by a re-read
                    // sets line_b, then selector 1 followed by a re-read sets line_a. Every
                    // change_line and read_map in between returns here through step_c, and step_l
                    // says which sub-step runs next.
                    case Enums.Topology_step.check_line:
                        {

                            switch (step_l)
                            {
                                // Entered with step_l still at its initial value, which falls
                                // through to default.
                                case Enums.Topology_step.check_line_1:
                                default:
                                    {
                                        line = 2;
                                        step = Enums.Topology_step.change_line; step_c = Enums.Topology_step.check_line; step_l = Enums.Topology_step.check_line_2;
                                        break;
                                    }
                                case Enums.Topology_step.check_line_2:
                                    {
                                        // An extra 2-second pause before the re-read, added to the
                                        // wait inside change_line.
                                        Thread.Sleep(2000);
                                        // one = false, so this re-read refreshes presence only and
                                        // reads no StIDs.
                                        one = false;
                                        step = Enums.Topology_step.read_map; step_c = Enums.Topology_step.check_line; step_l = Enums.Topology_step.check_line_3;
                                        break;
                                    }
                                case Enums.Topology_step.check_line_3:
                                    {
                                        // Every device answering with selector 2 gets line_b and
                                        // is counted in _count_err. A device that answered here
                                        // but not in the main map gets its StID read and is added
                                        // to the main map.
                                        for (int i = first_adr; i <= end; i++)
                                        {
                                            if (topology_info[i].device_tmp != null)
                                            {
                                                _count_err++;
                                                topology_info[i].line_b = true;
                                                if (topology_info[i].device == null)
                                                {
                                                    Re_Get_ID_Var re_var_Id_Device = new Re_Get_ID_Var(2);
                                                    ret = Read_Id_Dev_Var((byte)i, 2, ref re_var_Id_Device);
                                                    if ((int)ret == 0)
                                                    {

                                                        DebugInfo("Считали StID  " + i.ToString());
                                                        ((DetectorGeneric)(topology_info[i].device_tmp)).UpdateStID(re_var_Id_Device.ID);
                                                        // The slot is passed by ref to UpdateDeviceList
                                                        // before it is copied into device, so device holds
                                                        // whatever object that call left there.
                                                        UpdateDeviceList(ref topology_info[i].device_tmp, false);
                                                        topology_info[i].device = topology_info[i].device_tmp;
                                                        DebugInfo("Считали StID  " + address.ToString() + "  " + topology_info[i].device.GetType()?.ToString());

                                                    }
                                                }
                                                DebugInfo(i.ToString() + (topology_info[i].device != null ? (((DetectorGeneric)topology_info[i].device).GetTypeDevice().ToString()) : "") + " line_b : true");
                                            }
                                            else
                                            {
                                                DebugInfo(i.ToString() + (topology_info[i].device != null ? (((DetectorGeneric)topology_info[i].device).GetTypeDevice().ToString()) : "") + " line_b : false");
                                            }
                                        }
                                        // The same check from the other side follows, with
                                        // selector 1.
                                        line = 1;
                                        step = Enums.Topology_step.change_line; step_c = Enums.Topology_step.check_line; step_l = Enums.Topology_step.check_line_4;
                                        break;
                                    }
                                case Enums.Topology_step.check_line_4:
                                    {
                                        Thread.Sleep(2000);
                                        one = false;
                                        step = Enums.Topology_step.read_map; step_c = Enums.Topology_step.check_line; step_l = Enums.Topology_step.check_line_5;
                                        break;
                                    }
                                case Enums.Topology_step.check_line_5:
                                    {
                                        // Same as check_line_3 for selector 1: sets line_a and
                                        // counts _count_cos. A device can end up with both flags,
                                        // with one of them, or with neither.
                                        for (int i = first_adr; i <= end; i++)
                                        {
                                            if (topology_info[i].device_tmp != null)
                                            {
                                                _count_cos++;
                                                topology_info[i].line_a = true;
                                                if (topology_info[i].device == null)
                                                {
                                                    Re_Get_ID_Var re_var_Id_Device = new Re_Get_ID_Var(2);
                                                    ret = Read_Id_Dev_Var((byte)i, 2, ref re_var_Id_Device);
                                                    if ((int)ret == 0)
                                                    {

                                                        DebugInfo("Считали StID  " + i.ToString());
                                                        ((DetectorGeneric)(topology_info[i].device_tmp)).UpdateStID(re_var_Id_Device.ID);
                                                        UpdateDeviceList(ref topology_info[i].device_tmp, false);
                                                        topology_info[i].device = topology_info[i].device_tmp;
                                                        DebugInfo("Считали StID  " + address.ToString() + "  " + topology_info[i].device.GetType()?.ToString());

                                                    }
                                                }
                                                DebugInfo(i.ToString() + (topology_info[i].device != null ? (((DetectorGeneric)topology_info[i].device).GetTypeDevice().ToString()) : "") + " line_a : true");
                                            }
                                            else
                                            {
                                                DebugInfo(i.ToString() + (topology_info[i].device != null ? (((DetectorGeneric)topology_info[i].device).GetTypeDevice().ToString()) : "") + " line_a : false");
                                            }
                                        }
                                        // All devices are classified, and per-address analysis
                                        // begins at start. start equals first_adr here, because
                                        // init reset it and check_iso_pr moves it only on the path
                                        // that leads back to init.
                                        step = Enums.Topology_step.check_position; step_l = Enums.Topology_step.check_position_00;

                                        break;
                                    }
                            }
                            break;
                        }
                    #endregion
                    #region check_position
                    // Per-address analysis of device start. It changes the device's isolator on a
                    // side the device answers from, re-reads, records the device's position and
                    // which devices vanished behind it, then switches to selector 3, re-reads and
                    // runs check_circle. It then restores the isolator and goes on to
                    // make_out_matrix.
                    case Enums.Topology_step.check_position:
                        {
                            switch (step_l)
                            {
                                case Enums.Topology_step.check_position_00:
                                default:
                                    {
                                        // Addresses that answered on neither side, and pos_cos
                                        // devices, are not tested. They go straight to the layout
                                        // step, which then moves start on.
                                        if (!topology_info[start].line_a && !topology_info[start].line_b)
                                        {
                                            step = Enums.Topology_step.stop_process;
                                            break;
                                        }

                                        if (topology_info[start].pos_cos)
                                        {
                                            step = Enums.Topology_step.stop_process;
                                            break;
                                        }

                                        step = Enums.Topology_step.check_position; step_l = Enums.Topology_step.check_position_01;
                                        break;
                                    }
                                case Enums.Topology_step.check_position_01:
                                    {
                                        DebugInfo(start.ToString() + " Проверяем доступность ло линии В, переключаем на линию А, идем дальше");
                                        // line_a is preferred: selector 1 when the device answered
                                        // on line_a, otherwise selector 2. check_position_06 later
                                        // keys every position on this value.
                                        line = (byte)(topology_info[start].line_a ? 1 : 2);
                                        step = Enums.Topology_step.change_line; step_c = Enums.Topology_step.check_position; step_l = Enums.Topology_step.check_position_02;
                                        break;
                                    }
                                // success_error true: change_state_iso sends command 4 to device
                                // start and expects bit 0x2 to be set afterwards.
                                case Enums.Topology_step.check_position_02:
                                    {
                                        success_error = true;
                                        step = Enums.Topology_step.change_state_iso; step_c = Enums.Topology_step.check_position; step_l = Enums.Topology_step.check_position_03;
                                        break;
                                    }
                                // Same transition as check_position_02, with an extra log entry.
                                case Enums.Topology_step.check_position_02a:
                                    {
                                        DebugInfo(start.ToString() + "Активируем изолятор");
                                        success_error = true;
                                        step = Enums.Topology_step.change_state_iso; step_c = Enums.Topology_step.check_position; step_l = Enums.Topology_step.check_position_03;
                                        break;
                                    }
                                // Bookkeeping step that only logs and moves on to the re-read.
                                case Enums.Topology_step.check_position_03:
                                    {
                                        DebugInfo(start.ToString() + "Анализируем доступность, возможно переключаем линию, идем дальше");
                                        step = Enums.Topology_step.check_position; step_l = Enums.Topology_step.check_position_04;

                                        break;
                                    }
                                // Re-read with the isolator changed. glob_int becomes the count of
                                // devices still answering, and device_tmp is cleared for every
                                // address that stopped answering.
                                case Enums.Topology_step.check_position_04:
                                    {
                                        //ретрай на наличие доп линии
                                        one = false;
                                        step = Enums.Topology_step.read_map; step_c = Enums.Topology_step.check_position; step_l = Enums.Topology_step.check_position_05;
                                        break;
                                    }
                                // Refreshes the doubled flag for start after the re-read. It can
                                // only set the flag, never clear it.
                                case Enums.Topology_step.check_position_05:
                                    {
                                        if (((DetectorGeneric)(topology_info[start].device)).GetPriznak(false) > doubled)
                                        {
                                            topology_info[start].doubled = true;
                                        }



                                        step = Enums.Topology_step.check_position; step_l = Enums.Topology_step.check_position_06;
                                        break;
                                    }
                                // Records where start sits and attaches vanished devices to it.
                                // With selector 1, pos_a is glob_int and cnt_after is _count_cos -
                                // glob_int; for example, 10 devices on line_a with 4 still
                                // answering give pos_a 4 and cnt_after 6. Selector 2 does the same
                                // with pos_b and _count_err.
                                case Enums.Topology_step.check_position_06:
                                    {
                                        int i;
                                        DebugInfo(start.ToString() + "Контролируем позицию, переключаем линию на кольцо, идем дальше");
                                        if (line == 1)
                                        {
                                            topology_info[start].pos_a = glob_int;
                                            topology_info[start].cnt_after = _count_cos - glob_int;
                                        }
                                        else
                                        {
                                            topology_info[start].pos_b = glob_int;
                                            topology_info[start].cnt_after = _count_err - glob_int;
                                        }
                                        // Three rules, chosen by pos_cos and by whether the device
                                        // still answers. Each applies only to devices whose line_a
                                        // and line_b pair matches start's exactly.
                                        for (i = 0; i < topology_info.Length; i++)
                                        {
                                            // Вешаем незамкнутые извещатели на базу

                                            if (!topology_info[i].pos_cos)
                                            {
                                                // Devices with an isolator that vanished behind
                                                // start. Among the isolators that hide such a
                                                // device, the one with the smallest cnt_after wins.
                                                // A device first attached to an isolator with
                                                // cnt_after 6 moves to one with cnt_after 3 when
                                                // that one is tested later.
                                                if (topology_info[i].device != null && topology_info[i].device_tmp == null && topology_info[i].line_a == topology_info[start].line_a && topology_info[i].line_b == topology_info[start].line_b)
                                                {
                                                    if (topology_info[i].adr_prev != -1)
                                                    {
                                                        if (topology_info[topology_info[i].adr_prev].cnt_after > topology_info[start].cnt_after)
                                                        {
                                                            topology_info[i].adr_prev = start;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        topology_info[i].adr_prev = start;
                                                    }
                                                    // Every device attached by this rule gets level 1.
                                                    // That is why real followers start at column 1
                                                    // whenever the layout wraps or branches.
                                                    topology_info[i].lvl_line = 1;


                                                }
                                            }
                                            else if (topology_info[i].device != null && topology_info[i].device_tmp == null)
                                            {
                                                // Second rule, for pos_cos devices that vanished
                                                // behind start. An attached BSA_0x0B moves to start
                                                // only when its address is higher than start. Any
                                                // other attached device moves when its position on
                                                // the tested side is at or below start's, and then
                                                // takes start's position + 1 and start's in_circle.
                                                DebugInfo("новое правило");
                                                // Вешаем замкнутые извещатели на базу
                                                if (topology_info[i].line_a == topology_info[start].line_a && topology_info[i].line_b == topology_info[start].line_b)
                                                {
                                                    if (topology_info[i].adr_prev != -1)
                                                    {
                                                        if (line == 1)
                                                        {
                                                            if (topology_info[i].device is BSA_0x0B)
                                                            {
                                                                if (i > start)
                                                                {
                                                                    topology_info[i].adr_prev = start;
                                                                    topology_info[i].pos_a = topology_info[start].pos_a + 1;
                                                                    topology_info[i].in_circle = topology_info[start].in_circle;
                                                                }

                                                            }
                                                            else
                                                            {
                                                                // Example: with start at pos_a 4, a device at pos_a
                                                                // 3 or 4 is re-attached at pos_a 5, while a device
                                                                // already at 6 keeps its parent.
                                                                if (topology_info[i].pos_a <= topology_info[start].pos_a)
                                                                {
                                                                    topology_info[i].adr_prev = start;
                                                                    topology_info[i].pos_a = topology_info[start].pos_a + 1;
                                                                    topology_info[i].in_circle = topology_info[start].in_circle;
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (topology_info[i].device is BSA_0x0B)
                                                            {
                                                                if (i > start)
                                                                {
                                                                    topology_info[i].adr_prev = start;
                                                                    topology_info[i].pos_b = topology_info[start].pos_b + 1;
                                                                    topology_info[i].in_circle = topology_info[start].in_circle;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                if (topology_info[i].pos_b <= topology_info[start].pos_b)
                                                                {
                                                                    topology_info[i].adr_prev = start;
                                                                    topology_info[i].pos_b = topology_info[start].pos_b + 1;
                                                                    topology_info[i].in_circle = topology_info[start].in_circle;
                                                                }
                                                            }

                                                        }

                                                    }
                                                    else
                                                    {
                                                        // First attachment: start becomes the parent, and
                                                        // the device takes start's position + 1 and
                                                        // in_circle on the tested side.
                                                        topology_info[i].adr_prev = start;
                                                        if (line == 1)
                                                        {
                                                            topology_info[i].line_a = true;
                                                            topology_info[i].pos_a = topology_info[start].pos_a + 1;
                                                            topology_info[i].in_circle = topology_info[start].in_circle;
                                                        }
                                                        else
                                                        {
                                                            topology_info[i].line_b = true;
                                                            topology_info[i].pos_b = topology_info[start].pos_b + 1;
                                                            topology_info[i].in_circle = topology_info[start].in_circle;
                                                        }
                                                    }

                                                    // A pos_cos parent passes on its own level, and any
                                                    // other parent adds one. A device behind an isolator
                                                    // at level 1 therefore gets level 2.
                                                    topology_info[i].lvl_line = topology_info[topology_info[i].adr_prev].pos_cos ? topology_info[topology_info[i].adr_prev].lvl_line : topology_info[topology_info[i].adr_prev].lvl_line + 1;

                                                }

                                            }
                                            // Вешаем допремычки

                                            else if (topology_info[i].line_a == topology_info[start].line_a && topology_info[i].line_b == topology_info[start].line_b)
                                            {
                                                // Third rule, for pos_cos devices that still answer
                                                // with start's isolator changed. Unlike the second
                                                // rule, an attached non-BSA device moves to start
                                                // only when its position on the tested side is
                                                // greater than start's.
                                                if (topology_info[i].adr_prev != -1)
                                                {
                                                    if (line == 1)
                                                    {
                                                        if (topology_info[i].device is BSA_0x0B)
                                                        {
                                                            if (i > start)
                                                            {
                                                                topology_info[i].adr_prev = start;
                                                                topology_info[i].pos_a = topology_info[start].pos_a + 1;
                                                                topology_info[i].in_circle = topology_info[start].in_circle;
                                                            }

                                                        }
                                                        else
                                                        {
                                                            // Example: with start at pos_a 4, a device at pos_a
                                                            // 7 becomes pos_a 5 under start, while one at 3
                                                            // keeps its parent.
                                                            if (topology_info[i].pos_a > topology_info[start].pos_a)
                                                            {
                                                                topology_info[i].adr_prev = start;
                                                                topology_info[i].pos_a = topology_info[start].pos_a + 1;
                                                                topology_info[i].in_circle = topology_info[start].in_circle;
                                                            }

                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (topology_info[i].device is BSA_0x0B)
                                                        {
                                                            if (i > start)
                                                            {
                                                                topology_info[i].adr_prev = start;
                                                                topology_info[i].pos_b = topology_info[start].pos_b + 1;
                                                                topology_info[i].in_circle = topology_info[start].in_circle;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (topology_info[i].pos_b > topology_info[start].pos_b)
                                                            {
                                                                topology_info[i].adr_prev = start;
                                                                topology_info[i].pos_b = topology_info[start].pos_b + 1;
                                                                topology_info[i].in_circle = topology_info[start].in_circle;
                                                            }
                                                        }

                                                    }

                                                }
                                                else
                                                {
                                                    // Unattached pos_cos devices that still answer and
                                                    // share start's line pair also take start as parent,
                                                    // at start's position + 1.
                                                    topology_info[i].adr_prev = start;
                                                    if (line == 1)
                                                    {
                                                        topology_info[i].line_a = true;
                                                        topology_info[i].pos_a = topology_info[start].pos_a + 1;
                                                        topology_info[i].in_circle = topology_info[start].in_circle;
                                                    }
                                                    else
                                                    {
                                                        topology_info[i].line_b = true;
                                                        topology_info[i].pos_b = topology_info[start].pos_b + 1;
                                                        topology_info[i].in_circle = topology_info[start].in_circle;
                                                    }
                                                }
                                                // Same level rule as in the second branch.
                                                topology_info[i].lvl_line = topology_info[topology_info[i].adr_prev].pos_cos ? topology_info[topology_info[i].adr_prev].lvl_line : topology_info[topology_info[i].adr_prev].lvl_line + 1;
                                            }

                                        }
                                        // Selector 3 is applied next, and change_line returns to
                                        // check_position_07.
                                        line = 3;
                                        step = Enums.Topology_step.change_line; step_c = Enums.Topology_step.check_position; step_l = Enums.Topology_step.check_position_07;
                                        break;
                                    }
                                case Enums.Topology_step.check_position_07:
                                    {
                                        DebugInfo(start.ToString() + "Анализ было ли кольцо, если было читаем карту, иначе на анализ пасивных, идем дальше");
                                        // Re-read with selector 3 while start's isolator is still
                                        // changed; presence only, no StIDs.
                                        one = false;
                                        step = Enums.Topology_step.read_map; step_c = Enums.Topology_step.check_position; step_l = Enums.Topology_step.check_position_08;
                                        break;
                                    }
                                case Enums.Topology_step.check_position_08:
                                    {
                                        DebugInfo(start.ToString() + "Отправляем проверять сопротивление линии на наличие кольца");
                                        // check_circle reads the other line's analogue values and
                                        // returns to check_position_09.
                                        step = Enums.Topology_step.check_circle; step_c = Enums.Topology_step.check_position; step_l = Enums.Topology_step.check_position_09;
                                        break;
                                    }
                                case Enums.Topology_step.check_position_09:
                                    {
                                        DebugInfo(start.ToString() + "Основной анализ позиции для кольца");

                                        // A device that answers on both sides, where check_circle
                                        // did not report isCircle, is marked in_circle together
                                        // with its pos_cos children. The layout step uses
                                        // in_circle to decide which fork branch stays on the row
                                        // and where to draw the final path of line bits.
                                        if (!isCircle && topology_info[start].line_a && topology_info[start].line_b)
                                        {
                                            topology_info[start].in_circle = true;
                                            for (int i = 0; i < topology_info.Length; i++)
                                            {
                                                if (topology_info[i].adr_prev == start)
                                                {
                                                    if (topology_info[i].pos_cos)
                                                    {
                                                        topology_info[i].in_circle = true;
                                                    }
                                                }
                                            }
                                        }

                                        step = Enums.Topology_step.check_position; step_l = Enums.Topology_step.check_position_10;
                                        break;
                                    }
                                case Enums.Topology_step.check_position_10:
                                    {
                                        // No check is made here; the step only logs and advances.
                                        DebugInfo(start.ToString() + "Проверка пассивных извещателей");


                                        step = Enums.Topology_step.check_position; step_l = Enums.Topology_step.check_position_11;

                                        break;
                                    }
                                case Enums.Topology_step.check_position_11:
                                    {
                                        DebugInfo(start.ToString() + "Замыкаем изолятор");
                                        // success_error false sends command 8 to restore the
                                        // isolator. step_c goes to stop_process and skips any
                                        // further check_position sub-step, leaving step_l at
                                        // check_position_11 until make_out_matrix resets it.
                                        success_error = false;
                                        step = Enums.Topology_step.change_state_iso; step_c = Enums.Topology_step.stop_process;
                                        break;
                                    }
                            }
                            break;
                        }
                    #endregion
                    #region make_out_matrix
                    // Rebuilds the whole layout grid from topology_info after every analysed
                    // address, so the published matrix grows as the analysis proceeds. It walks
                    // line_a chains from row 0 downward and line_b chains from row 59 upward,
                    // places each device in sub_matrix_x and ORs line bits into sub_matrix_lines,
                    // then compacts non-empty rows into Matrix_Out. Finally it moves start to the
                    // next address or sets finished.
                    case Enums.Topology_step.make_out_matrix:
                        {
                            SendMessageUp(81, 0, 0, null);
                            // Матрица вывода
                            /*
                             * MATRIX:
                             * [i][j] - строчка, номер в строчке
                             */
                            DebugInfo(" Анализ тек. извещатель  " + start.ToString() + " время " + DateTime.Now.ToString());


                            
                            // first_z_a and first_z_a_a form a stack of deferred fork branches for
                            // the A walk. y_one holds, per row, how far below (side A) or above
                            // (side B) the next wrapped or branched row lies. y_iso marks rows
                            // that already carry a fork branch, and y_busy_x marks rows whose
                            // right side is full.
                            int first_z_a = 0;
                            int[] first_z_a_a = new int[60];
                            int[] y_one = new int[60];
                            bool[] y_iso = new bool[60];
                            bool[] y_busy_x = new bool[60];

                         


                            // Stack of deferred fork branches for the B walk, used the same way as
                            // first_z_a and first_z_a_a.
                            int first_z_b = 0;
                            int[] first_z_b_a = new int[60];

                            // Both grids start zeroed on each pass, so the layout is recomputed
                            // from scratch. A 0 in sub_matrix_x means an empty cell, so address 0
                            // can never be shown.
                            int[,] sub_matrix_x = new int[max_y * 3, max_x];
                            int[,] sub_matrix_lines = new int[max_y * 3, max_x];
                            // end_chain ends each walk. last_ep_y records that the first device on
                            // side B has been looked for.
                            bool end_chain = false;
                            bool last_ep_y = false;
                            int[] _cnt_a = new int[topology_info.Length];
                            int[] _cnt_b = new int[topology_info.Length];
                            int[] _subCntA = new int[topology_info.Length];
                            int[] _subCntB = new int[topology_info.Length];
                            // _cnt_a[p] and _cnt_b[p] count devices at position p on each side.
                            // _subCntA[i] and _subCntB[i] count the devices whose parent is i, and
                            // a device on line_a counts only on side A even if it is also on
                            // line_b. Positions are used as indexes, so they must be below
                            // topology_info.Length.
                            for (int i = 0; i < topology_info.Length; i++)
                            {
                                if (topology_info[i].pos_a > 0)
                                    _cnt_a[topology_info[i].pos_a]++;
                                if (topology_info[i].pos_b > 0)
                                    _cnt_b[topology_info[i].pos_b]++;
                                for (int j = 0; j < topology_info.Length; j++)
                                {
                                    if (topology_info[j].line_a)
                                    {
                                        if (topology_info[j].adr_prev == i && topology_info[j].pos_a != -1)
                                            _subCntA[i]++;
                                    }
                                    else if (topology_info[j].line_b)
                                    {
                                        if (topology_info[j].adr_prev == i && topology_info[j].pos_b != -1)
                                            _subCntB[i]++;
                                    }
                                }
                            }

                            // Real followers (no pos_cos, positive position) and virtual followers
                            // (pos_cos) of the current device are gathered into these arrays. They
                            // are reallocated for each device in step 1.
                            int[] x_pos_after_next_judge_cnt_a = new int[2];
                            int[] x_pos_after_next_judge_a = new int[60];
                            int[] x_pos_after_next_judge_cnt_b = new int[2];
                            int[] x_pos_after_next_judge_b = new int[60];
                            int x_pos_after_next_judge_cnt_a_counter = 0;
                            int x_pos_after_next_judge_cnt_a_counter_fake = 0;
                            int x_pos_after_next_judge_cnt_b_counter = 0;
                            int x_pos_after_next_judge_cnt_b_counter_fake = 0;
                            DebugInfo("Нам надо выяснить  первые в цепочках на данный момент извещатели");
                            // _step drives each walk: 1 gathers followers, 2 places a single real
                            // follower, 3 handles virtual followers or a fork, and 10 returns to
                            // 1.
                            int _step = 1;
                            int cnt_pos = 1;
                            int first_z_1_a = 0;
                            int first_z_1_b = 0;
                            bool isError = false;

                            #region При наличии начала линии ищем
                            // Finds the first device of each side at the lowest position that
                            // holds devices. On side A it is taken only when exactly one device
                            // holds that position and has no parent, and it goes to row 0, column
                            // 1. Either way the A search stops at the first occupied position,
                            // which isError records.
                            do
                            {
                                if (_cnt_a[cnt_pos] >= 1 && !isError)
                                {
                                    if (_cnt_a[cnt_pos] <= 1)
                                    {
                                        for (int i = 0; i < topology_info.Length; i++)
                                        {
                                            if (topology_info[i].pos_a == cnt_pos && topology_info[i].adr_prev == -1)
                                            {
                                                first_z_1_a = i;
                                                topology_info[i].x = 1; topology_info[i].y = 0;
                                                DebugInfo("Первый по А [" + topology_info[i].y.ToString() + ":" + topology_info[i].x.ToString() + "] = " + i.ToString());
                                                sub_matrix_x[topology_info[i].y, topology_info[i].x] = i;
                                                sub_matrix_lines[topology_info[i].y, topology_info[i].x] = 4;
                                                // Moving i to MAX_ADR_DEV ends the scan over
                                                // addresses up to that value after the first match.
                                                i = MAX_ADR_DEV;
                                            }

                                        }
                                    }
                                    DebugInfo("Нам надо выяснить  первые в цепочках на данный момент извещатели " + first_z_1_a.ToString());

                                 
                                    isError = true;
                                }
                                // On side B the first device goes to the bottom row, 59, column 1.
                                // The test also requires _cnt_a at that position to be at most 1,
                                // and last_ep_y stops the search after the first position that
                                // passes.
                                if (_cnt_b[cnt_pos] >= 1 && !last_ep_y && _cnt_a[cnt_pos] <= 1)
                                {
                                    for (int i = 0; i < topology_info.Length; i++)
                                    {
                                        if (topology_info[i].pos_b == cnt_pos && topology_info[i].adr_prev == -1)
                                        {
                                            first_z_1_b = i;
                                            topology_info[i].x = 1; topology_info[i].y = (int)(max_y * 3) - 1;
                                            DebugInfo("Первый по B [" + topology_info[i].y.ToString() + ":" + topology_info[i].x.ToString() + "] = " + i.ToString());
                                            sub_matrix_x[topology_info[i].y, topology_info[i].x] = i;
                                            sub_matrix_lines[topology_info[i].y, topology_info[i].x] = 4;
                                            i = MAX_ADR_DEV;
                                        }
                                    }
                                    last_ep_y = true;
                                }
                                // The search also ends when cnt_pos reaches the last index, or
                                // once both sides have been looked for.
                                if (cnt_pos >= (topology_info.Length - 1))
                                {
                                    end_chain = true;
                                }
                                cnt_pos++;
                                if (isError && last_ep_y)
                                    break;
                            } while (end_chain != true && in_work == true);
                            #endregion
                            // first_z_1_a is the device being walked. A value of 0 means no first
                            // device was found on side A, so the A walk is skipped.
                            if (first_z_1_a != 0)
                            {
                                DebugInfo("Анализ А");
                                end_chain = false;
                                _step = 1;


                                do
                                {
                                    switch (_step)
                                    {
                                        case 1:
                                            {
                                                // A device without children pops the most recently
                                                // deferred fork branch and continues with it. With
                                                // an empty stack the walk ends. The popped device is
                                                // processed in this same pass.
                                                if (_subCntA[first_z_1_a] < 1)
                                                {
                                                    if (first_z_a != 0)
                                                    {
                                                        DebugInfo("у нас нет пока извещателей с данной позицией " + first_z_1_a.ToString() + "  " + _subCntA[first_z_1_a].ToString());
                                                        first_z_a--;
                                                        first_z_1_a = first_z_a_a[first_z_a];
                                                    }
                                                    else
                                                    {
                                                        DebugInfo("stop А у нас нет пока извещателей с данной позицией " + first_z_a.ToString() + " -!=0   " + first_z_1_a.ToString() + "  " + _subCntA[first_z_1_a].ToString());
                                                        end_chain = true; break;
                                                    }
                                                }

                                                DebugInfo("A Ищем все извещатели после текущего, разбираем на реальные и виртуальные");

                                                // The real-follower array is sized to
                                                // topology_info.Length on this side, so any number
                                                // of real children fits.
                                                x_pos_after_next_judge_cnt_a = new int[topology_info.Length];
                                                x_pos_after_next_judge_a = new int[60];
                                                x_pos_after_next_judge_cnt_a_counter = 0;
                                                x_pos_after_next_judge_cnt_a_counter_fake = 0;

                                                for (int i = 0; i < topology_info.Length; i++)
                                                {

                                                    if (topology_info[i].line_a)

                                                    {




                                                        // Only line_a devices count. Real followers need a
                                                        // positive pos_a, while virtual followers only need
                                                        // the parent match.
                                                        if (!topology_info[i].pos_cos && topology_info[i].adr_prev == first_z_1_a && topology_info[i].pos_a > 0)
                                                        {
                                                            x_pos_after_next_judge_cnt_a[x_pos_after_next_judge_cnt_a_counter] = i;
                                                            x_pos_after_next_judge_cnt_a_counter++;
                                                        }
                                                        else if (topology_info[i].pos_cos && topology_info[i].adr_prev == first_z_1_a)
                                                        {
                                                            x_pos_after_next_judge_a[x_pos_after_next_judge_cnt_a_counter_fake] = i;
                                                            x_pos_after_next_judge_cnt_a_counter_fake++;
                                                        }

                                                    }

                                                }
                                                // Exactly one real and no virtual follower is a
                                                // straight continuation (step 2). Any other
                                                // non-empty mix goes to step 3. No followers at all
                                                // goes through step 10 back to step 1, where the
                                                // stack is popped.
                                                if (x_pos_after_next_judge_cnt_a_counter == 1 && x_pos_after_next_judge_cnt_a_counter_fake == 0)
                                                {
                                                    _step = 2;
                                                }
                                                else if (x_pos_after_next_judge_cnt_a_counter != 0 || x_pos_after_next_judge_cnt_a_counter_fake != 0)
                                                {

                                                    _step = 3;
                                                }
                                                else
                                                {
                                                    _step = 10;
                                                }
                                                break;
                                            }
                                        case 2:
                                            {
                                                DebugInfo("A выявлен один реальный извещатель идущий за данным адресом по линии А");
                                                // _temp_cur is the device being continued from. Its
                                                // row decides whether the follower stays on the same
                                                // row or wraps to another one.
                                                int _temp_cur = first_z_1_a;
                                                if (first_z_a > 0)
                                                {
                                                    // Inside a branch (non-empty stack), the follower's
                                                    // parent is compared with the most recent branch
                                                    // still on the stack.
                                                    if (topology_info[x_pos_after_next_judge_cnt_a[0]].adr_prev != first_z_a_a[first_z_a - 1])
                                                    {

                                                        // Full row: y_one rises on every row holding a
                                                        // stacked branch. The follower goes to column
                                                        // min(first_z_a, 3), on its parent's row plus y_one
                                                        // of the current row, and line bits run from the
                                                        // current cell down the last column to the new row.
                                                        // If the parent is on row 2 and y_one is then 1, the
                                                        // follower lands on row 3.
                                                        if (y_busy_x[topology_info[_temp_cur].y])
                                                        {

                                                            for (int i = 0; i < first_z_a; i++)
                                                            {
                                                                y_one[topology_info[first_z_a_a[i]].y]++;
                                                            }
                                                            topology_info[x_pos_after_next_judge_cnt_a[0]].x = first_z_a > 3 ? 3 : first_z_a;
                                                            topology_info[x_pos_after_next_judge_cnt_a[0]].y = topology_info[topology_info[x_pos_after_next_judge_cnt_a[0]].adr_prev].y + y_one[topology_info[_temp_cur].y];
                                                            sub_matrix_x[topology_info[x_pos_after_next_judge_cnt_a[0]].y, topology_info[x_pos_after_next_judge_cnt_a[0]].x] = x_pos_after_next_judge_cnt_a[0];



                                                            // топология создана - теперь надо сделать разделение по линиям 
                                                            // от ссылки на ссылку
                                                            sub_matrix_lines[topology_info[x_pos_after_next_judge_cnt_a[0]].y, topology_info[x_pos_after_next_judge_cnt_a[0]].x] |= 4;
                                                            sub_matrix_lines[topology_info[_temp_cur].y, topology_info[_temp_cur].x] |= (32 + 1024);

                                                            for (int i = topology_info[_temp_cur].y + 1; i < topology_info[x_pos_after_next_judge_cnt_a[0]].y; i++)
                                                            {
                                                                sub_matrix_lines[i, max_x - 1] |= (256 + 512);
                                                            }

                                                            // окончания
                                                            sub_matrix_lines[topology_info[x_pos_after_next_judge_cnt_a[0]].y, max_x - 1] |= 4096;
                                                            for (int i = (first_z_a > 3 ? 3 : first_z_a); i < topology_info[_temp_cur].x; i++)
                                                            {
                                                                sub_matrix_lines[topology_info[x_pos_after_next_judge_cnt_a[0]].y, i] |= 4096 * 2 + 4096;
                                                            }
                                                            sub_matrix_lines[topology_info[x_pos_after_next_judge_cnt_a[0]].y, (first_z_a > 3 ? 3 : first_z_a) - 1] |= (65536);
                                                        }
                                                        else
                                                        {
                                                            // Row not full: the follower takes the next column
                                                            // on the same row.
                                                            topology_info[x_pos_after_next_judge_cnt_a[0]].x = topology_info[_temp_cur].x + 1;
                                                            topology_info[x_pos_after_next_judge_cnt_a[0]].y = topology_info[_temp_cur].y;
                                                            sub_matrix_x[topology_info[x_pos_after_next_judge_cnt_a[0]].y, topology_info[x_pos_after_next_judge_cnt_a[0]].x] = x_pos_after_next_judge_cnt_a[0];
                                                            // топология создана - теперь надо сделать разделение по линиям 
                                                            // от ссылки на ссылку
                                                            sub_matrix_lines[topology_info[_temp_cur].y, topology_info[_temp_cur].x] |= 8;
                                                            sub_matrix_lines[topology_info[x_pos_after_next_judge_cnt_a[0]].y, topology_info[x_pos_after_next_judge_cnt_a[0]].x] |= 4;
                                                        }
                                                        // Placing a device at column max_x - 2 (7) or beyond
                                                        // marks its row full and raises its y_one, so the
                                                        // next device continued from that row wraps.
                                                        if (topology_info[x_pos_after_next_judge_cnt_a[0]].x >= max_x - 2)
                                                        {
                                                            y_busy_x[topology_info[x_pos_after_next_judge_cnt_a[0]].y] = true;
                                                            y_one[topology_info[x_pos_after_next_judge_cnt_a[0]].y] += 1;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // The follower continues on the same row, but y_one
                                                        // still rises on the rows of all stacked branches
                                                        // first.
                                                        for (int i = 0; i < first_z_a; i++)
                                                        {
                                                            y_one[topology_info[first_z_a_a[i]].y]++;
                                                        }
                                                        topology_info[x_pos_after_next_judge_cnt_a[0]].x = topology_info[_temp_cur].x + 1;
                                                        topology_info[x_pos_after_next_judge_cnt_a[0]].y = topology_info[_temp_cur].y;
                                                        sub_matrix_x[topology_info[x_pos_after_next_judge_cnt_a[0]].y, topology_info[x_pos_after_next_judge_cnt_a[0]].x] = x_pos_after_next_judge_cnt_a[0];
                                                        // топология создана - теперь надо сделать разделение по линиям 
                                                        // от ссылки на ссылку
                                                        sub_matrix_lines[topology_info[_temp_cur].y, topology_info[_temp_cur].x] |= 8;
                                                        sub_matrix_lines[topology_info[x_pos_after_next_judge_cnt_a[0]].y, topology_info[x_pos_after_next_judge_cnt_a[0]].x] |= 4;
                                                        if (topology_info[x_pos_after_next_judge_cnt_a[0]].x >= max_x - 2)
                                                        {
                                                            y_busy_x[topology_info[x_pos_after_next_judge_cnt_a[0]].y] = true;
                                                            y_one[topology_info[x_pos_after_next_judge_cnt_a[0]].y] += 1;
                                                        }
                                                    }



                                                }
                                                else
                                                {
                                                    // On the main chain (empty stack), a full row sends
                                                    // the follower to column lvl_line on its parent's
                                                    // row plus y_one. If the first device at row 0
                                                    // filled columns 1 to 7, y_one[0] is 1 and a real
                                                    // follower, whose lvl_line is 1, lands at row 1,
                                                    // column 1.
                                                    if (y_busy_x[topology_info[_temp_cur].y])
                                                    {
                                                        topology_info[x_pos_after_next_judge_cnt_a[0]].x = topology_info[x_pos_after_next_judge_cnt_a[0]].lvl_line;
                                                        topology_info[x_pos_after_next_judge_cnt_a[0]].y = topology_info[topology_info[x_pos_after_next_judge_cnt_a[0]].adr_prev].y + y_one[topology_info[_temp_cur].y];
                                                        sub_matrix_x[topology_info[x_pos_after_next_judge_cnt_a[0]].y, topology_info[x_pos_after_next_judge_cnt_a[0]].x] = x_pos_after_next_judge_cnt_a[0];


                                                        // топология создана - теперь надо сделать разделение по линиям 
                                                        // от ссылки на ссылку
                                                        sub_matrix_lines[topology_info[x_pos_after_next_judge_cnt_a[0]].y, topology_info[x_pos_after_next_judge_cnt_a[0]].x] |= 4;
                                                        // Line bits run from the current cell to the right
                                                        // edge, down the last column through the rows in
                                                        // between, and back along the new row to column 0.
                                                        for (int i = topology_info[_temp_cur].x + 1; i < max_x - 1; i++)
                                                        {
                                                            sub_matrix_lines[topology_info[_temp_cur].y, i] |= 192;
                                                        }
                                                        sub_matrix_lines[topology_info[_temp_cur].y, topology_info[_temp_cur].x] |= 8;
                                                        sub_matrix_lines[topology_info[_temp_cur].y, max_x - 1] |= (64 + 512);
                                                        for (int i = topology_info[_temp_cur].y + 1; i < topology_info[x_pos_after_next_judge_cnt_a[0]].y; i++)
                                                        {
                                                            sub_matrix_lines[i, max_x - 1] |= (256 + 512);
                                                        }

                                                        // окончания
                                                        sub_matrix_lines[topology_info[x_pos_after_next_judge_cnt_a[0]].y, max_x - 1] |= 4096;
                                                        for (int i = 1; i < max_x - 1; i++)
                                                        {
                                                            sub_matrix_lines[topology_info[x_pos_after_next_judge_cnt_a[0]].y, i] |= 4096 * 3;
                                                        }
                                                        sub_matrix_lines[topology_info[x_pos_after_next_judge_cnt_a[0]].y, 0] |= (4096 * 2 + 256 + 128);
                                                    }
                                                    else
                                                    {
                                                        topology_info[x_pos_after_next_judge_cnt_a[0]].x = topology_info[_temp_cur].x + 1;
                                                        topology_info[x_pos_after_next_judge_cnt_a[0]].y = topology_info[_temp_cur].y;
                                                        sub_matrix_x[topology_info[x_pos_after_next_judge_cnt_a[0]].y, topology_info[x_pos_after_next_judge_cnt_a[0]].x] = x_pos_after_next_judge_cnt_a[0];

                                                        // топология создана - теперь надо сделать разделение по линиям 
                                                        // от ссылки на ссылку
                                                        sub_matrix_lines[topology_info[_temp_cur].y, topology_info[_temp_cur].x] |= 8;
                                                        sub_matrix_lines[topology_info[x_pos_after_next_judge_cnt_a[0]].y, topology_info[x_pos_after_next_judge_cnt_a[0]].x] |= 4;
                                                        if (topology_info[x_pos_after_next_judge_cnt_a[0]].x >= max_x - 2)
                                                        {
                                                            y_busy_x[topology_info[x_pos_after_next_judge_cnt_a[0]].y] = true;
                                                            y_one[topology_info[x_pos_after_next_judge_cnt_a[0]].y] += 1;
                                                        }
                                                    }

                                                }
                                                // The placed follower becomes the current device,
                                                // and the walk passes through step 10 back to step
                                                // 1.
                                                first_z_1_a = x_pos_after_next_judge_cnt_a[0];
                                                _step = 10;

                                                break;
                                            }
                                            #region  Multibranch

                                        case 3:
                                            {
                                                // Virtual followers, or more than one real follower.
                                                // With exactly one real follower, the virtual ones
                                                // are laid out first in a row after the current
                                                // device, and the real one comes after the last of
                                                // them.
                                                DebugInfo("выявлено несколько извещателей идущий за данным адресом по линии А");

                                                /*
                                                 * 1) Обычно
                                                 * 2) При вызове режима 2
                                                 * 3) При вызове режима 1 и 2 
                                                 */
                                                if (x_pos_after_next_judge_cnt_a_counter == 1)
                                                {
                                                    int _temp_cur = 0;
                                                    if (x_pos_after_next_judge_cnt_a_counter_fake > 0)
                                                    {
                                                        // x_prev and y_prev are the next free cell. Each
                                                        // virtual follower takes it, and x_prev then
                                                        // advances by one.
                                                        int x_prev = topology_info[first_z_1_a].x + 1;
                                                        int y_prev = topology_info[first_z_1_a].y;

                                                        for (int i = 0; i < x_pos_after_next_judge_cnt_a_counter_fake; i++)
                                                        {
                                                            if (i > 0)
                                                            {
                                                                sub_matrix_lines[topology_info[x_pos_after_next_judge_a[i - 1]].y, topology_info[x_pos_after_next_judge_a[i - 1]].x] |= 8;
                                                            }
                                                            else
                                                            {
                                                                sub_matrix_lines[topology_info[first_z_1_a].y, topology_info[first_z_1_a].x] |= 8;
                                                            }


                                                            // While the row has space, the device goes to the
                                                            // next column. A full row wraps it to column 1 of
                                                            // row y_prev + y_one[y_prev], with the same pattern
                                                            // of wrap line bits as in step 2.
                                                            if (!y_busy_x[y_prev])
                                                            {

                                                                topology_info[x_pos_after_next_judge_a[i]].x = x_prev++;
                                                                topology_info[x_pos_after_next_judge_a[i]].y = y_prev;

                                                                sub_matrix_x[topology_info[x_pos_after_next_judge_a[i]].y, topology_info[x_pos_after_next_judge_a[i]].x] = x_pos_after_next_judge_a[i];

                                                                // топология создана - теперь надо сделать разделение по линиям 
                                                                // от ссылки на ссылку
                                                                sub_matrix_lines[topology_info[x_pos_after_next_judge_a[i]].y, topology_info[x_pos_after_next_judge_a[i]].x] |= 4;
                                                                sub_matrix_lines[topology_info[x_pos_after_next_judge_a[i]].y, topology_info[x_pos_after_next_judge_a[i]].x - 1] |= 8;
                                                            }
                                                            else
                                                            {
                                                                x_prev = 1;
                                                                y_prev = y_prev + y_one[y_prev];
                                                                topology_info[x_pos_after_next_judge_a[i]].x = x_prev++;
                                                                topology_info[x_pos_after_next_judge_a[i]].y = y_prev;

                                                                sub_matrix_x[topology_info[x_pos_after_next_judge_a[i]].y, topology_info[x_pos_after_next_judge_a[i]].x] = x_pos_after_next_judge_a[i];

                                                                // топология создана - теперь надо сделать разделение по линиям 
                                                                // от ссылки на ссылку
                                                                sub_matrix_lines[topology_info[x_pos_after_next_judge_a[i]].y, topology_info[x_pos_after_next_judge_a[i]].x] |= 4;

                                                                _temp_cur = i > 0 ? x_pos_after_next_judge_a[i - 1] : first_z_1_a;
                                                                sub_matrix_lines[topology_info[_temp_cur].y, max_x - 1] |= (64 + 512);
                                                                for (int l = topology_info[_temp_cur].y + 1; l < y_prev; l++)
                                                                {
                                                                    sub_matrix_lines[l, max_x - 1] |= (256 + 512);
                                                                }
                                                                // окончания
                                                                sub_matrix_lines[topology_info[x_pos_after_next_judge_a[i]].y, max_x - 1] |= 4096;
                                                                for (int d = 1; d < max_x - 1; d++)
                                                                {
                                                                    sub_matrix_lines[topology_info[x_pos_after_next_judge_a[i]].y, d] |= 4096 * 3;
                                                                }
                                                                sub_matrix_lines[topology_info[x_pos_after_next_judge_a[i]].y, 0] |= (4096 * 2 + 256 + 128);
                                                            }


                                                            // A device placed at column 7 leaves x_prev at 8,
                                                            // which exceeds max_x - 2 and marks the row full.
                                                            // For example, a current device at column 5 followed
                                                            // by two virtual ones fills columns 6 and 7 and sets
                                                            // this.
                                                            if (x_prev > max_x - 2)
                                                            {
                                                                y_one[y_prev]++;
                                                                y_busy_x[y_prev] = true;
                                                            }
                                                        }


                                                    }
                                                    // The real follower continues from the last virtual
                                                    // follower, or from the current device when there
                                                    // were none.
                                                    _temp_cur = x_pos_after_next_judge_cnt_a_counter_fake > 0 ? x_pos_after_next_judge_a[x_pos_after_next_judge_cnt_a_counter_fake - 1] : first_z_1_a;
                                                    if (y_busy_x[topology_info[_temp_cur].y])
                                                    {
                                                        // Full row: the real follower wraps to column
                                                        // lvl_line on the row y_one below; otherwise it
                                                        // takes the next column on the same row.
                                                        topology_info[x_pos_after_next_judge_cnt_a[x_pos_after_next_judge_cnt_a_counter - 1]].x = topology_info[x_pos_after_next_judge_cnt_a[x_pos_after_next_judge_cnt_a_counter - 1]].lvl_line;
                                                        topology_info[x_pos_after_next_judge_cnt_a[x_pos_after_next_judge_cnt_a_counter - 1]].y = topology_info[_temp_cur].y + y_one[topology_info[_temp_cur].y];
                                                        sub_matrix_x[topology_info[x_pos_after_next_judge_cnt_a[x_pos_after_next_judge_cnt_a_counter - 1]].y, topology_info[x_pos_after_next_judge_cnt_a[x_pos_after_next_judge_cnt_a_counter - 1]].x] = x_pos_after_next_judge_cnt_a[x_pos_after_next_judge_cnt_a_counter - 1];

                                                        sub_matrix_lines[topology_info[x_pos_after_next_judge_cnt_a[x_pos_after_next_judge_cnt_a_counter - 1]].y, topology_info[x_pos_after_next_judge_cnt_a[x_pos_after_next_judge_cnt_a_counter - 1]].x] |= 4;
                                                        sub_matrix_lines[topology_info[_temp_cur].y, max_x - 2] |= 8;
                                                        sub_matrix_lines[topology_info[_temp_cur].y, max_x - 1] |= (64 + 512);
                                                        for (int i = topology_info[_temp_cur].y + 1; i < topology_info[x_pos_after_next_judge_cnt_a[x_pos_after_next_judge_cnt_a_counter - 1]].y; i++)
                                                        {
                                                            sub_matrix_lines[i, max_x - 1] |= (256 + 512);
                                                        }
                                                        sub_matrix_lines[topology_info[x_pos_after_next_judge_cnt_a[x_pos_after_next_judge_cnt_a_counter - 1]].y, max_x - 1] |= 4096;
                                                        for (int i = 1; i < max_x - 1; i++)
                                                        {
                                                            sub_matrix_lines[topology_info[x_pos_after_next_judge_cnt_a[x_pos_after_next_judge_cnt_a_counter - 1]].y, i] |= 4096 * 3;
                                                        }
                                                        sub_matrix_lines[topology_info[x_pos_after_next_judge_cnt_a[x_pos_after_next_judge_cnt_a_counter - 1]].y, 0] |= (4096 * 2 + 256 + 128);
                                                    }
                                                    else
                                                    {
                                                        topology_info[x_pos_after_next_judge_cnt_a[x_pos_after_next_judge_cnt_a_counter - 1]].x = topology_info[_temp_cur].x + 1;
                                                        topology_info[x_pos_after_next_judge_cnt_a[x_pos_after_next_judge_cnt_a_counter - 1]].y = topology_info[_temp_cur].y;
                                                        sub_matrix_x[topology_info[x_pos_after_next_judge_cnt_a[x_pos_after_next_judge_cnt_a_counter - 1]].y, topology_info[x_pos_after_next_judge_cnt_a[x_pos_after_next_judge_cnt_a_counter - 1]].x] = x_pos_after_next_judge_cnt_a[x_pos_after_next_judge_cnt_a_counter - 1];

                                                        sub_matrix_lines[topology_info[_temp_cur].y, topology_info[_temp_cur].x] |= 8;
                                                        sub_matrix_lines[topology_info[x_pos_after_next_judge_cnt_a[x_pos_after_next_judge_cnt_a_counter - 1]].y, topology_info[x_pos_after_next_judge_cnt_a[x_pos_after_next_judge_cnt_a_counter - 1]].x] |= 4;
                                                    }
                                                    if (topology_info[x_pos_after_next_judge_cnt_a[x_pos_after_next_judge_cnt_a_counter - 1]].x >= max_x - 2)
                                                    {
                                                        y_one[topology_info[x_pos_after_next_judge_cnt_a[x_pos_after_next_judge_cnt_a_counter - 1]].y] += 1;
                                                        y_busy_x[topology_info[x_pos_after_next_judge_cnt_a[x_pos_after_next_judge_cnt_a_counter - 1]].y] = true;
                                                    }


                                                    // The single real follower becomes the current
                                                    // device.
                                                    first_z_1_a = x_pos_after_next_judge_cnt_a[0];

                                                }
                                                else if (x_pos_after_next_judge_cnt_a_counter > 1)
                                                {

                                                    // A fork: at least two real followers, of which only
                                                    // the first two found are compared. _chain stays on
                                                    // the current row and is deferred on the stack,
                                                    // while _chain_another is walked first on a new row.
                                                    // An in_circle follower is preferred for _chain,
                                                    // then the one with the larger cnt_after, with the
                                                    // first found winning ties.
                                                    int _chain = 0;
                                                    int _chain_another = 0;

                                                    #region Разделение и одновременная работа ветвей
                                                    if (topology_info[x_pos_after_next_judge_cnt_a[0]].in_circle)
                                                    {
                                                        _chain = x_pos_after_next_judge_cnt_a[0];
                                                        _chain_another = x_pos_after_next_judge_cnt_a[1];
                                                    }

                                                    else if (topology_info[x_pos_after_next_judge_cnt_a[1]].in_circle)
                                                    {
                                                        _chain = x_pos_after_next_judge_cnt_a[1];
                                                        _chain_another = x_pos_after_next_judge_cnt_a[0];
                                                    }
                                                    else if (topology_info[x_pos_after_next_judge_cnt_a[0]].cnt_after >= topology_info[x_pos_after_next_judge_cnt_a[1]].cnt_after)
                                                    {

                                                        _chain = x_pos_after_next_judge_cnt_a[0];
                                                        _chain_another = x_pos_after_next_judge_cnt_a[1];

                                                    }
                                                    else
                                                    {
                                                        _chain = x_pos_after_next_judge_cnt_a[1];
                                                        _chain_another = x_pos_after_next_judge_cnt_a[0];
                                                    }

                                                    // When the current row already carries a fork branch
                                                    // (y_iso), the current device itself is moved first.
                                                    // Its cell is emptied, line bits run from its old
                                                    // column to the right edge and down, and it is
                                                    // placed at column lvl_line on row y + y_one + 1.
                                                    int _temp_cur = 0;
                                                    // создание линии в ответвлении 
                                                    // и создание топологии текущего извещателя заново
                                                    if (y_iso[topology_info[first_z_1_a].y])
                                                    {

                                                        sub_matrix_x[topology_info[first_z_1_a].y, topology_info[first_z_1_a].x] = 0;
                                                        // Masking with 4096 - 6 = 4090 clears the values 1
                                                        // and 4 and every bit from 4096 upward in that cell,
                                                        // and keeps the rest.
                                                        sub_matrix_lines[topology_info[first_z_1_a].y, topology_info[first_z_1_a].x] &= 4096 - 6;
                                                        for (int i = topology_info[first_z_1_a].x; i < max_x - 1; i++)
                                                        {
                                                            sub_matrix_lines[topology_info[first_z_1_a].y, i] |= 192;
                                                        }
                                                        sub_matrix_lines[topology_info[first_z_1_a].y, max_x - 1] |= (64 + 512);
                                                        for (int i = topology_info[first_z_1_a].y + 1; i < topology_info[first_z_1_a].y + y_one[topology_info[first_z_1_a].y] + 1; i++)
                                                        {
                                                            sub_matrix_lines[i, max_x - 1] |= (256 + 512);
                                                        }

                                                        topology_info[first_z_1_a].x = topology_info[first_z_1_a].lvl_line;
                                                        topology_info[first_z_1_a].y = topology_info[first_z_1_a].y + y_one[topology_info[first_z_1_a].y] + 1;

                                                        sub_matrix_lines[topology_info[first_z_1_a].y, max_x - 1] |= 4096;
                                                        for (int i = topology_info[first_z_1_a].x; i < max_x - 1; i++)
                                                        {
                                                            sub_matrix_lines[topology_info[first_z_1_a].y, i] |= 4096 * 3;
                                                        }

                                                        // окончания
                                                        sub_matrix_lines[topology_info[first_z_1_a].y, topology_info[first_z_1_a].x - 1] |= (4096 * 2 + 256 + 128);
                                                        sub_matrix_lines[topology_info[first_z_1_a].y, topology_info[first_z_1_a].x] |= 4;
                                                        y_iso[topology_info[first_z_1_a].y] = true;
                                                        sub_matrix_x[topology_info[first_z_1_a].y, topology_info[first_z_1_a].x] = first_z_1_a;
                                                        sub_matrix_lines[topology_info[first_z_1_a].y, topology_info[first_z_1_a].x] |= 4;
                                                    }

                                                    // _chain_another goes to column lvl_line (the - 1 +
                                                    // 1 cancels), which is 1 for a real follower. Its
                                                    // row is one below the current row, or y_one + 1
                                                    // below when the row carries a fork branch: current
                                                    // row 0 without a branch gives row 1. y_one of the
                                                    // current row then grows by one.
                                                    topology_info[_chain_another].x = topology_info[_chain_another].lvl_line - 1 + 1;

                                                    topology_info[_chain_another].y = topology_info[first_z_1_a].y + (y_iso[topology_info[first_z_1_a].y] ? y_one[topology_info[first_z_1_a].y] + 1 : 1);
                                                    y_one[topology_info[first_z_1_a].y]++;



                                                    sub_matrix_x[topology_info[_chain_another].y, topology_info[_chain_another].x] = _chain_another;
                                                    sub_matrix_lines[topology_info[_chain_another].y, topology_info[_chain_another].x] |= 4;

                                                    // окончание 
                                                    sub_matrix_lines[topology_info[first_z_1_a].y, topology_info[first_z_1_a].x] |= (32768 + 16384);
                                                    for (int i = 1; i <= topology_info[first_z_1_a].x; i++)
                                                    {
                                                        sub_matrix_lines[topology_info[first_z_1_a].y, i] |= (1024 * 3);
                                                    }
                                                    sub_matrix_lines[topology_info[_chain_another].y, topology_info[_chain_another].x - 1] |= (65536);
                                                    // The full-row threshold here is max_x - lvl_line,
                                                    // which is 8 for the level 1 given to real
                                                    // followers.
                                                    if (topology_info[_chain_another].x >= max_x - topology_info[_chain_another].lvl_line)
                                                    {
                                                        y_one[topology_info[_chain_another].y]++;
                                                        y_busy_x[topology_info[_chain_another].y] = true;
                                                    }
                                                    #endregion
                                                    if (x_pos_after_next_judge_cnt_a_counter_fake > 0)
                                                    {
                                                        // Virtual followers at a fork are laid out as in the
                                                        // single-real case, starting after the current
                                                        // device.
                                                        int _x_prev = topology_info[first_z_1_a].x + 1;
                                                        int _y_prev = topology_info[first_z_1_a].y;

                                                        for (int i = 0; i < x_pos_after_next_judge_cnt_a_counter_fake; i++)
                                                        {


                                                            if (i > 0)
                                                            {
                                                                sub_matrix_lines[topology_info[x_pos_after_next_judge_a[i - 1]].y, topology_info[x_pos_after_next_judge_a[i - 1]].x] |= 8;
                                                            }
                                                            else
                                                            {
                                                                sub_matrix_lines[topology_info[first_z_1_a].y, topology_info[first_z_1_a].x] |= 8;
                                                            }

                                                            if (!y_busy_x[_y_prev])
                                                            {



                                                                topology_info[x_pos_after_next_judge_a[i]].x = _x_prev++;
                                                                topology_info[x_pos_after_next_judge_a[i]].y = _y_prev;

                                                                sub_matrix_x[topology_info[x_pos_after_next_judge_a[i]].y, topology_info[x_pos_after_next_judge_a[i]].x] = x_pos_after_next_judge_a[i];

                                                                // топология создана - теперь надо сделать разделение по линиям 
                                                                // от ссылки на ссылку
                                                                sub_matrix_lines[topology_info[x_pos_after_next_judge_a[i]].y, topology_info[x_pos_after_next_judge_a[i]].x] |= 4;
                                                            }
                                                            else
                                                            {
                                                                _x_prev = 1;
                                                                _y_prev = _y_prev + y_one[_y_prev];
                                                                topology_info[x_pos_after_next_judge_a[i]].x = _x_prev++;
                                                                topology_info[x_pos_after_next_judge_a[i]].y = _y_prev;

                                                                sub_matrix_x[topology_info[x_pos_after_next_judge_a[i]].y, topology_info[x_pos_after_next_judge_a[i]].x] = x_pos_after_next_judge_a[i];

                                                                // топология создана - теперь надо сделать разделение по линиям 
                                                                // от ссылки на ссылку
                                                                sub_matrix_lines[topology_info[x_pos_after_next_judge_a[i]].y, topology_info[x_pos_after_next_judge_a[i]].x] |= 4;

                                                                _temp_cur = i > 0 ? x_pos_after_next_judge_a[i - 1] : first_z_1_a;
                                                                sub_matrix_lines[topology_info[_temp_cur].y, max_x - 1] |= (64 + 512);
                                                                for (int l = topology_info[_temp_cur].y + 1; l < _y_prev; l++)
                                                                {
                                                                    sub_matrix_lines[l, max_x - 1] |= (256 + 512);
                                                                }
                                                                // окончания
                                                                sub_matrix_lines[topology_info[x_pos_after_next_judge_a[i]].y, max_x - 1] |= 4096;
                                                                for (int d = 1; d < max_x - 1; d++)
                                                                {
                                                                    sub_matrix_lines[topology_info[x_pos_after_next_judge_a[i]].y, d] |= 4096 * 3;
                                                                }
                                                                sub_matrix_lines[topology_info[x_pos_after_next_judge_a[i]].y, 0] |= (4096 * 2 + 256 + 128);
                                                                sub_matrix_lines[topology_info[x_pos_after_next_judge_a[i]].y, topology_info[x_pos_after_next_judge_a[i]].x] |= 4;
                                                            }

                                                            // Here the row counts as full once _x_prev reaches
                                                            // 7, that is after column 6 is used.
                                                            if (_x_prev >= max_x - 2)
                                                            {
                                                                y_one[_y_prev]++;
                                                                y_busy_x[_y_prev] = true;
                                                            }
                                                        }


                                                    }

                                                    // _chain continues the current row from the last
                                                    // virtual follower, or from the current device when
                                                    // there were none.
                                                    _temp_cur = x_pos_after_next_judge_cnt_a_counter_fake > 0 ? x_pos_after_next_judge_a[x_pos_after_next_judge_cnt_a_counter_fake - 1] : first_z_1_a;

                                                    // создание начальной линии в ответвлении
                                                    if (y_busy_x[topology_info[_temp_cur].y])
                                                    {
                                                        // Full row: _chain wraps to column lvl_line of the
                                                        // first real follower, on the row y_one below.
                                                        topology_info[_chain].x = topology_info[x_pos_after_next_judge_cnt_a[0]].lvl_line;
                                                        topology_info[_chain].y = topology_info[_temp_cur].y + y_one[topology_info[_temp_cur].y];
                                                        sub_matrix_x[topology_info[_chain].y, topology_info[_chain].x] = _chain;


                                                        sub_matrix_lines[topology_info[_chain].y, topology_info[_chain].x] |= 4;
                                                        sub_matrix_lines[topology_info[first_z_1_a].y, topology_info[first_z_1_a].x] |= 8;
                                                        sub_matrix_lines[topology_info[first_z_1_a].y, max_x - 1] |= (64 + 512);
                                                        for (int i = topology_info[first_z_1_a].y + 1; i < topology_info[_chain].y; i++)
                                                        {
                                                            sub_matrix_lines[i, max_x - 1] |= (256 + 512);
                                                        }
                                                        sub_matrix_lines[topology_info[_chain].y, max_x - 1] |= 4096;
                                                        for (int i = 1; i < max_x - 1; i++)
                                                        {
                                                            sub_matrix_lines[topology_info[_chain].y, i] |= 4096 * 3;
                                                        }
                                                        sub_matrix_lines[topology_info[_chain].y, 0] |= (4096 * 2 + 256 + 128);
                                                    }
                                                    else
                                                    {
                                                        topology_info[_chain].x = topology_info[_temp_cur].x + 1;
                                                        topology_info[_chain].y = topology_info[_temp_cur].y;
                                                        sub_matrix_x[topology_info[_chain].y, topology_info[_chain].x] = _chain;
                                                        sub_matrix_lines[topology_info[_temp_cur].y, topology_info[_temp_cur].x] |= 8;
                                                        sub_matrix_lines[topology_info[_chain].y, topology_info[_chain].x] |= 4;
                                                    }

                                                    // The row holding _chain is marked as carrying a
                                                    // fork branch, so a later fork on that row first
                                                    // moves the forking device to a new row.
                                                    y_iso[topology_info[_chain].y] = true;
                                                    // Threshold max_x - lvl_line - 1, which is 7 for
                                                    // level 1.
                                                    if (topology_info[_chain].x >= max_x - topology_info[_chain].lvl_line - 1)
                                                    {
                                                        y_one[topology_info[_chain].y]++;
                                                        y_busy_x[topology_info[_chain].y] = true;
                                                    }
                                                    // _chain is pushed, and the walk follows
                                                    // _chain_another. When that branch runs out of
                                                    // children, step 1 pops _chain and resumes there.
                                                    first_z_a_a[first_z_a] = _chain;
                                                    first_z_a++;



                                                    first_z_1_a = _chain_another;
                                                }
                                                else
                                                {
                                                    // Only virtual followers. They are laid out after
                                                    // the current device, and because no real device
                                                    // continues the chain, the stack is popped at once,
                                                    // or the walk ends if it is empty.
                                                    DebugInfo("Если реальных нет, только виртуальные !!! это по сути извещатели без изолятора !");
                                                    if (x_pos_after_next_judge_cnt_a_counter_fake > 0)
                                                    {
                                                        int _temp_cur = 0;
                                                        int x_prev = topology_info[first_z_1_a].x + 1;
                                                        int y_prev = topology_info[first_z_1_a].y;




                                                        for (int i = 0; i < x_pos_after_next_judge_cnt_a_counter_fake; i++)
                                                        {
                                                            if (i > 0)
                                                            {
                                                                sub_matrix_lines[topology_info[x_pos_after_next_judge_a[i - 1]].y, topology_info[x_pos_after_next_judge_a[i - 1]].x] |= 8;
                                                            }
                                                            else
                                                            {
                                                                sub_matrix_lines[topology_info[first_z_1_a].y, topology_info[first_z_1_a].x] |= 8;
                                                            }


                                                            if (!y_busy_x[y_prev])
                                                            {



                                                                topology_info[x_pos_after_next_judge_a[i]].x = x_prev++;
                                                                topology_info[x_pos_after_next_judge_a[i]].y = y_prev;

                                                                sub_matrix_x[topology_info[x_pos_after_next_judge_a[i]].y, topology_info[x_pos_after_next_judge_a[i]].x] = x_pos_after_next_judge_a[i];

                                                                // топология создана - теперь надо сделать разделение по линиям 
                                                                // от ссылки на ссылку
                                                                sub_matrix_lines[topology_info[x_pos_after_next_judge_a[i]].y, topology_info[x_pos_after_next_judge_a[i]].x] |= 4;
                                                            }
                                                            else
                                                            {
                                                                x_prev = 1;
                                                                y_prev = y_prev + y_one[y_prev];
                                                                topology_info[x_pos_after_next_judge_a[i]].x = x_prev++;
                                                                topology_info[x_pos_after_next_judge_a[i]].y = y_prev;

                                                                sub_matrix_x[topology_info[x_pos_after_next_judge_a[i]].y, topology_info[x_pos_after_next_judge_a[i]].x] = x_pos_after_next_judge_a[i];

                                                                // топология создана - теперь надо сделать разделение по линиям 
                                                                // от ссылки на ссылку
                                                                sub_matrix_lines[topology_info[x_pos_after_next_judge_a[i]].y, topology_info[x_pos_after_next_judge_a[i]].x] |= 4;
                                                                _temp_cur = i > 0 ? x_pos_after_next_judge_a[i - 1] : first_z_1_a;
                                                                sub_matrix_lines[topology_info[_temp_cur].y, max_x - 1] |= (64 + 512);
                                                                for (int l = topology_info[_temp_cur].y + 1; l < y_prev; l++)
                                                                {
                                                                    sub_matrix_lines[l, max_x - 1] |= (256 + 512);
                                                                }
                                                                // окончания
                                                                sub_matrix_lines[topology_info[x_pos_after_next_judge_a[i]].y, max_x - 1] |= 4096;
                                                                for (int d = 1; d < max_x - 1; d++)
                                                                {
                                                                    sub_matrix_lines[y_prev, d] |= 4096 * 3;
                                                                }
                                                                sub_matrix_lines[y_prev, 0] |= (4096 * 2 + 256 + 128);
                                                            }



                                                            // x_prev >= max_x - 1 gives the same result as the
                                                            // x_prev > max_x - 2 test used in the single-real
                                                            // case.
                                                            if (x_prev >= max_x - 1)
                                                            {
                                                                y_one[y_prev]++;
                                                                y_busy_x[y_prev] = true;
                                                            }
                                                        }

                                                    }

                                                    if (first_z_a != 0)
                                                    {
                                                        first_z_a--;
                                                        first_z_1_a = first_z_a_a[first_z_a];
                                                    }
                                                    else
                                                    {
                                                        end_chain = true; break;
                                                    }
                                                    _step = 10;
                                                }

                                                // Every path through step 3 returns to step 1.
                                                _step = 1;

                                                break;
                                            }
                                        #endregion
                                        case 10:
                                            {
                                                // Step 10 only resets to step 1.
                                                _step = 1; break;
                                            }
                                    }
                                } while (end_chain != true && in_work == true);
                            }

                            DebugInfo("ФИНИШ Анализ А");
                            // The B walk mirrors the A walk with rows counted upward from row 59,
                            // so most y_one offsets are subtracted instead of added. Unlike the A
                            // walk, its loop checks only end_chain.
                            if (first_z_1_b != 0)
                            {
                                DebugInfo("Анализ B");
                                end_chain = false;
                                _step = 1;
                                do
                                {
                                    switch (_step)
                                    {
                                        case 1:
                                            {
                                                DebugInfo("step_create 1 ");
                                                // Same pop-or-end rule as on side A, using the B
                                                // stack.
                                                if (_subCntB[first_z_1_b] < 1)
                                                {
                                                    if (first_z_b != 0)
                                                    {
                                                        DebugInfo("у нас нет пока извещателей с данной позицией " + first_z_1_b.ToString() + "  " + _subCntB[first_z_1_b].ToString());
                                                        first_z_b--;
                                                        first_z_1_b = first_z_b_a[first_z_b];
                                                    }
                                                    else
                                                    {
                                                        DebugInfo("stop В у нас нет пока извещателей с данной позицией " + first_z_a.ToString() + " -!=0   " + first_z_1_b.ToString() + "  " + _subCntB[first_z_1_b].ToString());
                                                        end_chain = true; break;
                                                    }
                                                }

                                                // есть ли реальные последователи для линии Б
                                                // есть ли виртуальные последователи для линии Б
                                                DebugInfo("Разбираем на реальные и виртуальные");
                                                // On this side the real-follower array is
                                                // reallocated with two entries. Any exception from
                                                // the scan is caught, and the counts gathered before
                                                // it are used.
                                                x_pos_after_next_judge_cnt_b = new int[2];
                                                x_pos_after_next_judge_b = new int[60];
                                                x_pos_after_next_judge_cnt_b_counter = 0;
                                                x_pos_after_next_judge_cnt_b_counter_fake = 0;
                                                try
                                                {
                                                    for (int i = 0; i < topology_info.Length; i++)
                                                    {
                                                        if (topology_info[i].line_b)
                                                        {
                                                            // Only line_b devices count here, and real followers
                                                            // need a positive pos_b.
                                                            if (!topology_info[i].pos_cos && topology_info[i].adr_prev == first_z_1_b && topology_info[i].pos_b > 0)
                                                            {
                                                                x_pos_after_next_judge_cnt_b[x_pos_after_next_judge_cnt_b_counter] = i;
                                                                x_pos_after_next_judge_cnt_b_counter++;
                                                            }
                                                            else if (topology_info[i].pos_cos && topology_info[i].adr_prev == first_z_1_b)
                                                            {
                                                                x_pos_after_next_judge_b[x_pos_after_next_judge_cnt_b_counter_fake] = i;
                                                                x_pos_after_next_judge_cnt_b_counter_fake++;
                                                            }
                                                        }
                                                    }

                                                }
                                                catch
                                                {
                                                }
                                                DebugInfo("разобрали на реальные и виртуальные");
                                                // Same choice of next step as on side A.
                                                if (x_pos_after_next_judge_cnt_b_counter == 1 && x_pos_after_next_judge_cnt_b_counter_fake == 0)
                                                {
                                                    _step = 2;
                                                }
                                                else if (x_pos_after_next_judge_cnt_b_counter != 0 || x_pos_after_next_judge_cnt_b_counter_fake != 0)
                                                {

                                                    _step = 3;
                                                }
                                                else
                                                {
                                                    _step = 10;
                                                }
                                                break;
                                            }
                                        case 2:
                                            {
                                                // ветка без обработки виртуальных и несколько последователей
                                                // это значит, что нет ответвления и просто идет просто больше одного извещателя
                                                DebugInfo("выявлен один реальный извещатель идущий за данным адресом по линии B");
                                                // Single real follower on side B, placed as in side
                                                // A's step 2 but wrapping upward.
                                                int _temp_cur = first_z_1_b;
                                                if (first_z_b > 0)
                                                {
                                                    DebugInfo("это не в основной линии");
                                                    if (topology_info[x_pos_after_next_judge_cnt_b[0]].adr_prev != first_z_b_a[first_z_b - 1])
                                                    {
                                                        DebugInfo("если он не первый в ответвлени");
                                                        if (y_busy_x[topology_info[_temp_cur].y])
                                                        {
                                                            DebugInfo("если поднят флаг");
                                                            for (int i = 0; i < first_z_b; i++)
                                                            {
                                                                y_one[topology_info[first_z_b_a[i]].y]++;
                                                            }
                                                            topology_info[x_pos_after_next_judge_cnt_b[0]].x = first_z_b > 3 ? 3 : first_z_b;
                                                            // Full row: the follower goes to column
                                                            // min(first_z_b, 3) on its parent's row minus y_one
                                                            // of the current row. A parent on row 58 with y_one
                                                            // 1 gives row 57.
                                                            topology_info[x_pos_after_next_judge_cnt_b[0]].y = topology_info[topology_info[x_pos_after_next_judge_cnt_b[0]].adr_prev].y - y_one[topology_info[_temp_cur].y];
                                                            sub_matrix_x[topology_info[x_pos_after_next_judge_cnt_b[0]].y, topology_info[x_pos_after_next_judge_cnt_b[0]].x] = x_pos_after_next_judge_cnt_b[0];


                                                            // топология создана - теперь надо сделать разделение по линиям 
                                                            // от ссылки на ссылку

                                                            sub_matrix_lines[topology_info[x_pos_after_next_judge_cnt_b[0]].y, topology_info[x_pos_after_next_judge_cnt_b[0]].x] |= 4;
                                                            sub_matrix_lines[topology_info[_temp_cur].y, topology_info[_temp_cur].x] |= 16 + 4096;

                                                            for (int i = topology_info[_temp_cur].y + 1; i < topology_info[x_pos_after_next_judge_cnt_b[0]].y; i--)
                                                            {
                                                                sub_matrix_lines[i, max_x - 1] |= (256 + 512);
                                                            }
                                                            for (int i = (first_z_b > 3 ? 3 : first_z_b); i < topology_info[_temp_cur].x; i++)
                                                            {
                                                                sub_matrix_lines[topology_info[x_pos_after_next_judge_cnt_b[0]].y, i] |= 1024 * 3;
                                                            }
                                                            sub_matrix_lines[topology_info[x_pos_after_next_judge_cnt_b[0]].y, (first_z_b > 3 ? 3 : first_z_b) - 1] |= (32768);
                                                        }
                                                        else
                                                        {
                                                            DebugInfo("флаг переноса не поднят");
                                                            // Row not full: the follower takes the next column
                                                            // on the same row.
                                                            topology_info[x_pos_after_next_judge_cnt_b[0]].x = topology_info[_temp_cur].x + 1;
                                                            topology_info[x_pos_after_next_judge_cnt_b[0]].y = topology_info[_temp_cur].y;
                                                            sub_matrix_x[topology_info[x_pos_after_next_judge_cnt_b[0]].y, topology_info[x_pos_after_next_judge_cnt_b[0]].x] = x_pos_after_next_judge_cnt_b[0];
                                                            // топология создана - теперь надо сделать разделение по линиям 
                                                            // от ссылки на ссылку
                                                            sub_matrix_lines[topology_info[_temp_cur].y, topology_info[_temp_cur].x] |= 8;
                                                            sub_matrix_lines[topology_info[x_pos_after_next_judge_cnt_b[0]].y, topology_info[x_pos_after_next_judge_cnt_b[0]].x] |= 4;
                                                        }
                                                        // Same full-row threshold as on side A, column 7.
                                                        if (topology_info[x_pos_after_next_judge_cnt_b[0]].x >= max_x - 2)
                                                        {
                                                            y_busy_x[topology_info[x_pos_after_next_judge_cnt_b[0]].y] = true;
                                                            y_one[topology_info[x_pos_after_next_judge_cnt_b[0]].y] += 1;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        DebugInfo("если он первый в ответвлении");
                                                        for (int i = 0; i < first_z_b; i++)
                                                        {
                                                            y_one[topology_info[first_z_b_a[i]].y]++;
                                                        }
                                                        topology_info[x_pos_after_next_judge_cnt_b[0]].x = topology_info[_temp_cur].x + 1;
                                                        topology_info[x_pos_after_next_judge_cnt_b[0]].y = topology_info[_temp_cur].y;
                                                        sub_matrix_x[topology_info[x_pos_after_next_judge_cnt_b[0]].y, topology_info[x_pos_after_next_judge_cnt_b[0]].x] = x_pos_after_next_judge_cnt_b[0];
                                                        // топология создана - теперь надо сделать разделение по линиям 
                                                        // от ссылки на ссылку
                                                        sub_matrix_lines[topology_info[_temp_cur].y, topology_info[_temp_cur].x] |= 8;
                                                        sub_matrix_lines[topology_info[x_pos_after_next_judge_cnt_b[0]].y, topology_info[x_pos_after_next_judge_cnt_b[0]].x] |= 4;
                                                        if (topology_info[x_pos_after_next_judge_cnt_b[0]].x >= max_x - 2)
                                                        {
                                                            y_busy_x[topology_info[x_pos_after_next_judge_cnt_b[0]].y] = true;
                                                            y_one[topology_info[x_pos_after_next_judge_cnt_b[0]].y] += 1;
                                                        }
                                                    }



                                                }
                                                else
                                                {
                                                    // Main chain on side B, with an empty stack.
                                                    DebugInfo("это в основной  линии");
                                                    if (y_busy_x[topology_info[_temp_cur].y])
                                                    {
                                                        topology_info[x_pos_after_next_judge_cnt_b[0]].x = topology_info[x_pos_after_next_judge_cnt_b[0]].lvl_line;
                                                        // Full row: the follower goes to column lvl_line on
                                                        // its parent's row minus y_one. If the first device
                                                        // at row 59 filled columns 1 to 7, a real follower
                                                        // lands at row 58, column 1.
                                                        topology_info[x_pos_after_next_judge_cnt_b[0]].y = topology_info[topology_info[x_pos_after_next_judge_cnt_b[0]].adr_prev].y - y_one[topology_info[_temp_cur].y];
                                                        sub_matrix_x[topology_info[x_pos_after_next_judge_cnt_b[0]].y, topology_info[x_pos_after_next_judge_cnt_b[0]].x] = x_pos_after_next_judge_cnt_b[0];


                                                        // топология создана - теперь надо сделать разделение по линиям 
                                                        // от ссылки на ссылку
                                                        sub_matrix_lines[topology_info[x_pos_after_next_judge_cnt_b[0]].y, topology_info[x_pos_after_next_judge_cnt_b[0]].x] |= 4;
                                                        for (int i = topology_info[_temp_cur].x + 1; i < max_x - 1; i++)
                                                        {
                                                            sub_matrix_lines[topology_info[_temp_cur].y, i] |= 192;
                                                        }
                                                        sub_matrix_lines[topology_info[_temp_cur].y, topology_info[_temp_cur].x] |= 8;
                                                        sub_matrix_lines[topology_info[_temp_cur].y, max_x - 1] |= (64 + 256);
                                                        // The vertical run on the last column covers the
                                                        // rows between the new row and the current one; on
                                                        // this side they lie above the current row.
                                                        for (int i = topology_info[x_pos_after_next_judge_cnt_b[0]].y + 1; i < topology_info[_temp_cur].y; i++)
                                                        {
                                                            sub_matrix_lines[i, max_x - 1] |= (256 + 512);
                                                        }

                                                        // окончания
                                                        sub_matrix_lines[topology_info[x_pos_after_next_judge_cnt_b[0]].y, max_x - 1] |= 1024;
                                                        for (int i = 1; i < max_x - 1; i++)
                                                        {
                                                            sub_matrix_lines[topology_info[x_pos_after_next_judge_cnt_b[0]].y, i] |= 1024 * 3;
                                                        }
                                                        sub_matrix_lines[topology_info[x_pos_after_next_judge_cnt_b[0]].y, 0] |= (2048 + 512 + 128);
                                                    }
                                                    else
                                                    {
                                                        DebugInfo("если не поднят флаг переноса - сохранили на следующей позиции");
                                                        topology_info[x_pos_after_next_judge_cnt_b[0]].x = topology_info[_temp_cur].x + 1;
                                                        topology_info[x_pos_after_next_judge_cnt_b[0]].y = topology_info[_temp_cur].y;
                                                        sub_matrix_x[topology_info[x_pos_after_next_judge_cnt_b[0]].y, topology_info[x_pos_after_next_judge_cnt_b[0]].x] = x_pos_after_next_judge_cnt_b[0];

                                                        // топология создана - теперь надо сделать разделение по линиям 
                                                        // от ссылки на ссылку
                                                        sub_matrix_lines[topology_info[_temp_cur].y, topology_info[_temp_cur].x] |= 8;
                                                        sub_matrix_lines[topology_info[x_pos_after_next_judge_cnt_b[0]].y, topology_info[x_pos_after_next_judge_cnt_b[0]].x] |= 4;
                                                        if (topology_info[x_pos_after_next_judge_cnt_b[0]].x >= max_x - 2)
                                                        {
                                                            y_busy_x[topology_info[x_pos_after_next_judge_cnt_b[0]].y] = true;
                                                            y_one[topology_info[x_pos_after_next_judge_cnt_b[0]].y] += 1;
                                                        }
                                                    }

                                                }
                                                // The placed follower becomes the current device.
                                                first_z_1_b = x_pos_after_next_judge_cnt_b[0];
                                                _step = 10;
                                                DebugInfo("переходим к следующему");
                                                break;
                                            }
                                            #region  Multibranch
                                        case 3:
                                            {
                                                // Virtual followers or a fork on side B, handled as
                                                // on side A but with rows moving upward.
                                                DebugInfo(first_z_1_b.ToString() + " выявлено несколько извещателей идущий за данным адресом по линии B");

                                                /*
                                                 * 1) Обычно - задача просто отразить несколько последователей
                                                 * 2) При вызове режима 2 - необходимо выявить на какую сторону отражать
                                                 * 3) При вызове режима 1 и 2 - какому последователю из последователей отражать
                                                 */
                                                if (x_pos_after_next_judge_cnt_b_counter == 1)
                                                {
                                                    DebugInfo("Если реальный последователь один, остальные виртуальные");
                                                    DebugInfo("Разбираем виртуальные " + first_z_1_a.ToString());


                                                    int _temp_cur = 0;
                                                    if (x_pos_after_next_judge_cnt_b_counter_fake > 0)
                                                    {
                                                        int x_prev = topology_info[first_z_1_b].x + 1;
                                                        int y_prev = topology_info[first_z_1_b].y;
                                                        for (int i = 0; i < x_pos_after_next_judge_cnt_b_counter_fake; i++)
                                                        {
                                                            if (i > 0)
                                                            {
                                                                sub_matrix_lines[topology_info[x_pos_after_next_judge_b[i - 1]].y, topology_info[x_pos_after_next_judge_b[i - 1]].x] |= 8;
                                                            }
                                                            else
                                                            {
                                                                sub_matrix_lines[topology_info[first_z_1_b].y, topology_info[first_z_1_b].x] |= 8;
                                                            }
                                                            DebugInfo(first_z_1_b.ToString() + " Разбираем виртуальный адрес " + x_pos_after_next_judge_b[i].ToString());
                                                            if (!y_busy_x[y_prev])
                                                            {
                                                                topology_info[x_pos_after_next_judge_b[i]].x = x_prev++;
                                                                topology_info[x_pos_after_next_judge_b[i]].y = y_prev;

                                                                sub_matrix_x[topology_info[x_pos_after_next_judge_b[i]].y, topology_info[x_pos_after_next_judge_b[i]].x] = x_pos_after_next_judge_b[i];

                                                                // топология создана - теперь надо сделать разделение по линиям 
                                                                // от ссылки на ссылку
                                                                sub_matrix_lines[topology_info[x_pos_after_next_judge_b[i]].y, topology_info[x_pos_after_next_judge_b[i]].x] |= 4;
                                                                sub_matrix_lines[topology_info[x_pos_after_next_judge_b[i]].y, topology_info[x_pos_after_next_judge_b[i]].x - 1] |= 8;
                                                                DebugInfo("Разбирали виртуальный адрес " + x_pos_after_next_judge_a[i].ToString() + " - без переноса");
                                                            }
                                                            else
                                                            {
                                                                DebugInfo("Разбираем виртуальный адрес " + x_pos_after_next_judge_a[i].ToString() + " - есть перенос");
                                                                x_prev = 1;
                                                                // A full row wraps virtual followers to column 1 of
                                                                // row y_prev - y_one[y_prev].
                                                                y_prev = y_prev - y_one[y_prev];
                                                                topology_info[x_pos_after_next_judge_b[i]].x = x_prev++;
                                                                topology_info[x_pos_after_next_judge_b[i]].y = y_prev;

                                                                sub_matrix_x[topology_info[x_pos_after_next_judge_b[i]].y, topology_info[x_pos_after_next_judge_b[i]].x] = x_pos_after_next_judge_b[i];

                                                                // топология создана - теперь надо сделать разделение по линиям 
                                                                // от ссылки на ссылку
                                                                sub_matrix_lines[topology_info[x_pos_after_next_judge_b[i]].y, topology_info[x_pos_after_next_judge_b[i]].x] |= 4;
                                                                DebugInfo("Разбираем виртуальный адрес " + x_pos_after_next_judge_a[i].ToString() + " - есть перенос разобрали");
                                                                _temp_cur = i > 0 ? x_pos_after_next_judge_b[i - 1] : first_z_1_b;
                                                                sub_matrix_lines[topology_info[_temp_cur].y, max_x - 1] |= (64 + 256);
                                                                for (int l = topology_info[_temp_cur].y + 1; l < topology_info[x_pos_after_next_judge_b[i]].y; l--)
                                                                {
                                                                    sub_matrix_lines[l, max_x - 1] |= (256 + 512);
                                                                }
                                                                // окончания
                                                                sub_matrix_lines[topology_info[x_pos_after_next_judge_b[i]].y, max_x - 1] |= 1024;
                                                                for (int d = 1; d < max_x - 1; d++)
                                                                {
                                                                    sub_matrix_lines[topology_info[x_pos_after_next_judge_b[i]].y, d] |= 1024 * 3;
                                                                }
                                                                sub_matrix_lines[topology_info[x_pos_after_next_judge_b[i]].y, 0] |= (2048 + 512 + 128);
                                                            }
                                                            if (x_prev > max_x - 2)
                                                            {
                                                                y_busy_x[y_prev] = true;
                                                                y_one[y_prev]++;
                                                            }
                                                        }



                                                    }
                                                    // The real follower continues from the last virtual
                                                    // follower, or from the current device.
                                                    _temp_cur = x_pos_after_next_judge_cnt_b_counter_fake > 0 ? x_pos_after_next_judge_b[x_pos_after_next_judge_cnt_b_counter_fake - 1] : first_z_1_b;
                                                    DebugInfo("Разбираем реальный");
                                                    // создание начальной линии в ответвлении
                                                    if (y_busy_x[topology_info[_temp_cur].y])
                                                    {
                                                        topology_info[x_pos_after_next_judge_cnt_b[x_pos_after_next_judge_cnt_b_counter - 1]].x = topology_info[x_pos_after_next_judge_cnt_b[x_pos_after_next_judge_cnt_b_counter - 1]].lvl_line;
                                                        // Full row: the real follower goes y_one rows above
                                                        // the last placed device, at column lvl_line.
                                                        topology_info[x_pos_after_next_judge_cnt_b[x_pos_after_next_judge_cnt_b_counter - 1]].y = topology_info[_temp_cur].y - y_one[topology_info[_temp_cur].y];
                                                        sub_matrix_x[topology_info[x_pos_after_next_judge_cnt_b[x_pos_after_next_judge_cnt_b_counter - 1]].y, topology_info[x_pos_after_next_judge_cnt_b[x_pos_after_next_judge_cnt_b_counter - 1]].x] = x_pos_after_next_judge_cnt_b[x_pos_after_next_judge_cnt_b_counter - 1];



                                                        sub_matrix_lines[topology_info[x_pos_after_next_judge_cnt_b[x_pos_after_next_judge_cnt_b_counter - 1]].y, topology_info[x_pos_after_next_judge_cnt_b[x_pos_after_next_judge_cnt_b_counter - 1]].x] |= 4;
                                                        sub_matrix_lines[topology_info[_temp_cur].y, max_x - 2] |= 8;
                                                        sub_matrix_lines[topology_info[_temp_cur].y, max_x - 1] |= (64 + 256);
                                                        for (int i = topology_info[_temp_cur].y + 1; i < topology_info[x_pos_after_next_judge_cnt_b[x_pos_after_next_judge_cnt_b_counter - 1]].y; i++)
                                                        {
                                                            sub_matrix_lines[i, max_x - 1] |= (256 + 512);
                                                        }
                                                        sub_matrix_lines[topology_info[x_pos_after_next_judge_cnt_b[x_pos_after_next_judge_cnt_b_counter - 1]].y, max_x - 1] |= 1024;
                                                        for (int i = 1; i < max_x - 1; i++)
                                                        {
                                                            sub_matrix_lines[topology_info[x_pos_after_next_judge_cnt_b[x_pos_after_next_judge_cnt_b_counter - 1]].y, i] |= 1024 * 3;
                                                        }
                                                        DebugInfo("рисуем линию до начала экрана");
                                                        sub_matrix_lines[topology_info[x_pos_after_next_judge_cnt_b[x_pos_after_next_judge_cnt_b_counter - 1]].y, 0] |= (2048 + 512 + 128);
                                                    }
                                                    else
                                                    {
                                                        topology_info[x_pos_after_next_judge_cnt_b[x_pos_after_next_judge_cnt_b_counter - 1]].x = topology_info[_temp_cur].x + 1;
                                                        topology_info[x_pos_after_next_judge_cnt_b[x_pos_after_next_judge_cnt_b_counter - 1]].y = topology_info[_temp_cur].y;
                                                        sub_matrix_x[topology_info[x_pos_after_next_judge_cnt_b[x_pos_after_next_judge_cnt_b_counter - 1]].y, topology_info[x_pos_after_next_judge_cnt_b[x_pos_after_next_judge_cnt_b_counter - 1]].x] = x_pos_after_next_judge_cnt_b[x_pos_after_next_judge_cnt_b_counter - 1];

                                                        sub_matrix_lines[topology_info[_temp_cur].y, topology_info[_temp_cur].x] |= 8;
                                                        sub_matrix_lines[topology_info[x_pos_after_next_judge_cnt_b[x_pos_after_next_judge_cnt_b_counter - 1]].y, topology_info[x_pos_after_next_judge_cnt_b[x_pos_after_next_judge_cnt_b_counter - 1]].x] |= 4;
                                                    }
                                                    if (topology_info[x_pos_after_next_judge_cnt_b[x_pos_after_next_judge_cnt_b_counter - 1]].x >= max_x - 2)
                                                    {
                                                        y_one[topology_info[x_pos_after_next_judge_cnt_b[x_pos_after_next_judge_cnt_b_counter - 1]].y] += 1;
                                                        y_busy_x[topology_info[x_pos_after_next_judge_cnt_b[x_pos_after_next_judge_cnt_b_counter - 1]].y] = true;
                                                    }
                                                    // The real follower becomes the current device.
                                                    first_z_1_b = x_pos_after_next_judge_cnt_b[0];

                                                }
                                                else if (x_pos_after_next_judge_cnt_b_counter > 1)
                                                {
                                                    // Fork on side B. _chain and _chain_another are
                                                    // chosen by the same in_circle and cnt_after rules
                                                    // as on side A.
                                                    DebugInfo("ЕЕсли реальный не один !!! Это точно раздвоение Тут необходимо проследить полностью ветку раздвоения - после вернутся к основной !");
                                                    int _chain = 0;
                                                    int _chain_another = 0;
                                                    #region Разделение и одновременная работа ветвей

                                                    if (topology_info[x_pos_after_next_judge_cnt_b[0]].in_circle)
                                                    {
                                                        _chain = x_pos_after_next_judge_cnt_b[0];
                                                        _chain_another = x_pos_after_next_judge_cnt_b[1];
                                                    }

                                                    else if (topology_info[x_pos_after_next_judge_cnt_b[1]].in_circle)
                                                    {
                                                        _chain = x_pos_after_next_judge_cnt_b[1];
                                                        _chain_another = x_pos_after_next_judge_cnt_b[0];
                                                    }
                                                    else if (topology_info[x_pos_after_next_judge_cnt_b[0]].cnt_after >= topology_info[x_pos_after_next_judge_cnt_b[1]].cnt_after)
                                                    {

                                                        _chain = x_pos_after_next_judge_cnt_b[0];
                                                        _chain_another = x_pos_after_next_judge_cnt_b[1];

                                                    }
                                                    else
                                                    {
                                                        _chain = x_pos_after_next_judge_cnt_b[1];
                                                        _chain_another = x_pos_after_next_judge_cnt_b[0];
                                                    }

                                                    int _temp_cur = 0;
                                                    // создание линии в ответвлении 
                                                    // и создание топологии текущего извещателя заново
                                                    if (y_iso[topology_info[first_z_1_b].y])
                                                    {

                                                        // When the current row already carries a fork
                                                        // branch, the forking device is moved to column
                                                        // lvl_line on row y + y_one + 1 and its old cell is
                                                        // emptied. This uses the same formula as on side A.
                                                        sub_matrix_x[topology_info[first_z_1_b].y, topology_info[first_z_1_b].x] = 0;
                                                        sub_matrix_lines[topology_info[first_z_1_b].y, topology_info[first_z_1_b].x] &= 4096 - 6;
                                                        for (int i = topology_info[first_z_1_b].x; i < max_x - 1; i++)
                                                        {
                                                            sub_matrix_lines[topology_info[first_z_1_b].y, i] |= 192;
                                                        }
                                                        sub_matrix_lines[topology_info[first_z_1_b].y, max_x - 1] |= (64 + 512);
                                                        for (int i = topology_info[first_z_1_b].y + 1; i < topology_info[first_z_1_b].y + y_one[topology_info[first_z_1_b].y] + 1; i++)
                                                        {
                                                            sub_matrix_lines[i, max_x - 1] |= (256 + 512);
                                                        }

                                                        topology_info[first_z_1_b].x = topology_info[first_z_1_b].lvl_line;
                                                        topology_info[first_z_1_b].y = topology_info[first_z_1_b].y + y_one[topology_info[first_z_1_b].y] + 1;

                                                        sub_matrix_lines[topology_info[first_z_1_b].y, max_x - 1] |= 4096;
                                                        for (int i = topology_info[first_z_1_b].x; i < max_x - 1; i++)
                                                        {
                                                            sub_matrix_lines[topology_info[first_z_1_b].y, i] |= 4096 * 3;
                                                        }

                                                        // окончания
                                                        sub_matrix_lines[topology_info[first_z_1_b].y, topology_info[first_z_1_b].x - 1] |= (4096 * 2 + 256 + 128);
                                                        sub_matrix_lines[topology_info[first_z_1_b].y, topology_info[first_z_1_b].x] |= 4;
                                                        y_iso[topology_info[first_z_1_b].y] = true;
                                                        sub_matrix_x[topology_info[first_z_1_b].y, topology_info[first_z_1_b].x] = first_z_1_b;
                                                        sub_matrix_lines[topology_info[first_z_1_b].y, topology_info[first_z_1_b].x] |= 4;
                                                    }
                                                    topology_info[_chain_another].x = topology_info[_chain_another].lvl_line - 1 + 1;

                                                    // _chain_another goes one row above the current one,
                                                    // or y_one + 1 above when the row carries a fork
                                                    // branch. Current row 59 without a branch gives row
                                                    // 58.
                                                    topology_info[_chain_another].y = topology_info[first_z_1_b].y - (y_iso[topology_info[first_z_1_b].y] ? y_one[topology_info[first_z_1_b].y] + 1 : 1);
                                                    y_one[topology_info[first_z_1_b].y]++;



                                                    sub_matrix_x[topology_info[_chain_another].y, topology_info[_chain_another].x] = _chain_another;
                                                    sub_matrix_lines[topology_info[_chain_another].y, topology_info[_chain_another].x] |= 4;

                                                    // окончание 
                                                    sub_matrix_lines[topology_info[first_z_1_b].y, topology_info[first_z_1_b].x] |= (65536 + 16384);
                                                    for (int i = 1; i <= topology_info[first_z_1_b].x; i++)
                                                    {
                                                        sub_matrix_lines[topology_info[_chain_another].y, i] |= (1024 * 3);
                                                    }
                                                    sub_matrix_lines[topology_info[_chain_another].y, topology_info[_chain_another].x - 1] |= (32768);
                                                    if (topology_info[_chain_another].x >= max_x - topology_info[_chain_another].lvl_line)
                                                    {
                                                        y_one[topology_info[_chain_another].y]++;
                                                        y_busy_x[topology_info[_chain_another].y] = true;
                                                    }
                                                    #endregion
                                                    if (x_pos_after_next_judge_cnt_b_counter_fake > 0)
                                                    {
                                                        // Virtual followers at the fork are laid out after
                                                        // the current device and wrap upward by y_one.
                                                        int _x_prev = topology_info[first_z_1_b].x + 1;
                                                        int _y_prev = topology_info[first_z_1_b].y;

                                                        for (int i = 0; i < x_pos_after_next_judge_cnt_b_counter_fake; i++)
                                                        {



                                                            if (i > 0)
                                                            {
                                                                sub_matrix_lines[topology_info[x_pos_after_next_judge_b[i - 1]].y, topology_info[x_pos_after_next_judge_b[i - 1]].x] |= 8;
                                                            }
                                                            else
                                                            {
                                                                sub_matrix_lines[topology_info[first_z_1_b].y, topology_info[first_z_1_b].x] |= 8;
                                                            }

                                                            if (!y_busy_x[_y_prev])
                                                            {

                                                                topology_info[x_pos_after_next_judge_b[i]].x = _x_prev++;
                                                                topology_info[x_pos_after_next_judge_b[i]].y = _y_prev;

                                                                sub_matrix_x[topology_info[x_pos_after_next_judge_b[i]].y, topology_info[x_pos_after_next_judge_b[i]].x] = x_pos_after_next_judge_b[i];

                                                                // топология создана - теперь надо сделать разделение по линиям 
                                                                // от ссылки на ссылку
                                                                sub_matrix_lines[topology_info[x_pos_after_next_judge_b[i]].y, topology_info[x_pos_after_next_judge_b[i]].x] |= 4;
                                                            }
                                                            else
                                                            {
                                                                _x_prev = 1;
                                                                _y_prev = _y_prev - y_one[_y_prev];
                                                                topology_info[x_pos_after_next_judge_b[i]].x = _x_prev++;
                                                                topology_info[x_pos_after_next_judge_b[i]].y = _y_prev;

                                                                sub_matrix_x[topology_info[x_pos_after_next_judge_b[i]].y, topology_info[x_pos_after_next_judge_b[i]].x] = x_pos_after_next_judge_b[i];

                                                                // топология создана - теперь надо сделать разделение по линиям 
                                                                // от ссылки на ссылку
                                                                sub_matrix_lines[topology_info[x_pos_after_next_judge_b[i]].y, topology_info[x_pos_after_next_judge_b[i]].x] |= 4;

                                                                _temp_cur = i > 0 ? x_pos_after_next_judge_b[i - 1] : first_z_1_b;
                                                                sub_matrix_lines[topology_info[_temp_cur].y, max_x - 1] |= (64 + 512);
                                                                for (int l = topology_info[_temp_cur].y + 1; l < _y_prev; l++)
                                                                {
                                                                    sub_matrix_lines[l, max_x - 1] |= (256 + 512);
                                                                }
                                                                // окончания
                                                                sub_matrix_lines[topology_info[x_pos_after_next_judge_b[i]].y, max_x - 1] |= 1024;
                                                                for (int d = 1; d < max_x - 1; d++)
                                                                {
                                                                    sub_matrix_lines[topology_info[x_pos_after_next_judge_b[i]].y, d] |= 1024 * 3;
                                                                }
                                                                sub_matrix_lines[topology_info[x_pos_after_next_judge_b[i]].y, 0] |= (2048 + 512 + 128);
                                                                sub_matrix_lines[topology_info[x_pos_after_next_judge_b[i]].y, topology_info[x_pos_after_next_judge_b[i]].x] |= 4;
                                                            }

                                                            // Row counts as full once _x_prev reaches 7.
                                                            if (_x_prev >= max_x - 2)
                                                            {
                                                                y_one[_y_prev]++;
                                                                y_busy_x[_y_prev] = true;
                                                            }
                                                        }


                                                    }
                                                    // создание начальной линии в ответвлении
                                                    _temp_cur = x_pos_after_next_judge_cnt_b_counter_fake > 0 ? x_pos_after_next_judge_b[x_pos_after_next_judge_cnt_b_counter_fake - 1] : first_z_1_b;

                                                    // _chain continues the row from the last virtual
                                                    // follower or the current device. On a full row it
                                                    // wraps upward, and the line bits start from
                                                    // _chain's parent cell.
                                                    if (y_busy_x[topology_info[_temp_cur].y])
                                                    {
                                                        topology_info[_chain].x = topology_info[x_pos_after_next_judge_cnt_b[0]].lvl_line;
                                                        topology_info[_chain].y = topology_info[_temp_cur].y - y_one[topology_info[_temp_cur].y];
                                                        sub_matrix_x[topology_info[_chain].y, topology_info[_chain].x] = _chain;


                                                        sub_matrix_lines[topology_info[_chain].y, topology_info[_chain].x] |= 4;
                                                        for (int i = topology_info[topology_info[_chain].adr_prev].x + 1; i < max_x - 1; i++)
                                                        {
                                                            sub_matrix_lines[topology_info[topology_info[_chain].adr_prev].y, i] |= 192;
                                                        }
                                                        sub_matrix_lines[topology_info[topology_info[_chain].adr_prev].y, topology_info[topology_info[_chain].adr_prev].x] |= 8;
                                                        sub_matrix_lines[topology_info[topology_info[x_pos_after_next_judge_cnt_b[0]].adr_prev].y, max_x - 1] |= (64 + 256);
                                                        for (int i = topology_info[_chain].y + 1; i < topology_info[first_z_1_b].y; i++)
                                                        {
                                                            sub_matrix_lines[i, max_x - 1] |= (256 + 512);
                                                        }
                                                        sub_matrix_lines[topology_info[_chain].y, max_x - 1] |= 1024;
                                                        for (int i = 1; i < max_x - 1; i++)
                                                        {
                                                            sub_matrix_lines[topology_info[_chain].y, i] |= 1024 * 3;
                                                        }
                                                        sub_matrix_lines[topology_info[_chain].y, 0] |= (2048 + 512 + 128);
                                                    }
                                                    else
                                                    {

                                                        topology_info[_chain].x = topology_info[_temp_cur].x + 1;
                                                        topology_info[_chain].y = topology_info[_temp_cur].y;
                                                        sub_matrix_x[topology_info[_chain].y, topology_info[_chain].x] = _chain;
                                                        sub_matrix_lines[topology_info[_temp_cur].y, topology_info[_temp_cur].x] |= 8;
                                                        sub_matrix_lines[topology_info[_chain].y, topology_info[_chain].x] |= 4;
                                                    }

                                                    // Marks _chain's row as carrying a fork branch, as
                                                    // on side A.
                                                    y_iso[topology_info[_chain].y] = true;
                                                    if (topology_info[_chain].x >= max_x - topology_info[_chain].lvl_line - 1)
                                                    {
                                                        y_one[topology_info[_chain].y]++;
                                                        y_busy_x[topology_info[_chain].y] = true;
                                                    }
                                                    // _chain is pushed on the B stack, and the walk
                                                    // follows _chain_another.
                                                    first_z_b_a[first_z_b] = _chain;
                                                    first_z_b++;
                                                    first_z_1_b = _chain_another;
                                                }
                                                else
                                                {
                                                    // Only virtual followers: they are laid out, then
                                                    // the B stack is popped or the walk ends.
                                                    DebugInfo("Если реальных нет, только виртуальные !!! это по сути извещатели без изолятора !");

                                                    if (x_pos_after_next_judge_cnt_b_counter_fake > 0)
                                                    {

                                                        int _temp_cur = 0;
                                                        int x_prev = topology_info[first_z_1_b].x + 1;
                                                        int y_prev = topology_info[first_z_1_b].y;
                                                        for (int i = 0; i < x_pos_after_next_judge_cnt_b_counter_fake; i++)
                                                        {
                                                            if (i > 0)
                                                            {
                                                                sub_matrix_lines[topology_info[x_pos_after_next_judge_b[i - 1]].y, topology_info[x_pos_after_next_judge_b[i - 1]].x] |= 8;
                                                            }
                                                            else
                                                            {
                                                                sub_matrix_lines[topology_info[first_z_1_b].y, topology_info[first_z_1_b].x] |= 8;
                                                            }

                                                            if (!y_busy_x[y_prev])
                                                            {
                                                                topology_info[x_pos_after_next_judge_b[i]].x = x_prev++;
                                                                topology_info[x_pos_after_next_judge_b[i]].y = y_prev;

                                                                sub_matrix_x[topology_info[x_pos_after_next_judge_b[i]].y, topology_info[x_pos_after_next_judge_b[i]].x] = x_pos_after_next_judge_b[i];

                                                                // топология создана - теперь надо сделать разделение по линиям 
                                                                // от ссылки на ссылку
                                                                sub_matrix_lines[topology_info[x_pos_after_next_judge_b[i]].y, topology_info[x_pos_after_next_judge_b[i]].x] |= 4;
                                                            }
                                                            else
                                                            {
                                                                x_prev = 1;
                                                                y_prev = y_prev - y_one[y_prev];
                                                                topology_info[x_pos_after_next_judge_b[i]].x = x_prev++;
                                                                topology_info[x_pos_after_next_judge_b[i]].y = y_prev;

                                                                sub_matrix_x[topology_info[x_pos_after_next_judge_b[i]].y, topology_info[x_pos_after_next_judge_b[i]].x] = x_pos_after_next_judge_b[i];

                                                                // топология создана - теперь надо сделать разделение по линиям 
                                                                // от ссылки на ссылку
                                                                sub_matrix_lines[topology_info[x_pos_after_next_judge_b[i]].y, topology_info[x_pos_after_next_judge_b[i]].x] |= 4;
                                                                _temp_cur = i > 0 ? x_pos_after_next_judge_b[i - 1] : first_z_1_b;
                                                                sub_matrix_lines[topology_info[_temp_cur].y, max_x - 1] |= (64 + 256);
                                                                for (int l = topology_info[_temp_cur].y + 1; l < y_prev; l--)
                                                                {
                                                                    sub_matrix_lines[l, max_x - 1] |= (256 + 512);
                                                                }
                                                                // окончания
                                                                sub_matrix_lines[topology_info[x_pos_after_next_judge_b[i]].y, max_x - 1] |= 1024;
                                                                for (int d = 1; d < max_x - 1; d++)
                                                                {
                                                                    sub_matrix_lines[y_prev, d] |= 1024 * 3;
                                                                }
                                                                sub_matrix_lines[y_prev, 0] |= (2048 + 512 + 128);
                                                            }

                                                            if (x_prev >= max_x - 1)
                                                            {
                                                                y_one[y_prev]++;
                                                                y_busy_x[y_prev] = true;
                                                            }
                                                        }

                                                    }


                                                    if (first_z_b != 0)
                                                    {
                                                        first_z_b--;
                                                        first_z_1_b = first_z_b_a[first_z_b];
                                                    }
                                                    else
                                                    {
                                                        end_chain = true; break;
                                                    }
                                                    _step = 10;
                                                }

                                                _step = 1;

                                                break;
                                            }
                                        #endregion
                                        case 10:
                                            {
                                                // Step 10 only logs and resets to step 1.
                                                DebugInfo("если у нас нет пока извещателей с данной позицией");
                                                _step = 1; break;
                                            }
                                    }
                                } while (end_chain != true);
                            }

                            DebugInfo("ФИНИШ Анализ B");
                            // Advances start and goes back to check_position_00 for the next
                            // address. When start has reached end, finished is set and the outer
                            // loop ends after this state. The matrix below is published in both
                            // cases.
                            if (start < end)
                            {
                                step = Enums.Topology_step.check_position; step_l = Enums.Topology_step.check_position_00;
                                start++;
                                SendMessageUp(16, 0, 0, "Анализ извещателя " + start.ToString() + " ...");
                            }
                            else
                            {
                                finished = true;
                            }


                            // Compacts the working grid. Each row holding at least one device is
                            // copied to the next output row, so empty rows drop out of Matrix_Out.
                            DebugInfo(" Разбор конечной матрицы");
                            int counter = 0;


                            // All three output arrays are replaced rather than cleared. Anyone
                            // holding an earlier array keeps the earlier layout.
                            Matrix_Out = new int[max_y * 3, max_x];
                            Matrix_Out_lines = new int[max_y * 3, max_x];
                            Matrix_Out_names = new string[max_y * 3, max_x];

                            int tempAdr = 0;
                            int tempX = 0;
                            int tempY = 0;
                            // When no device answered with selector 1 (_count_cos is 0), output
                            // row 0 stays empty and copying starts at row 1.
                            if (_count_cos == 0)
                            {
                                counter++;
                            }
                            for (int i = 0; i < max_y * 3; i++)
                            {
                                bool added = false;
                                // Rows are copied whole, cells holding only line bits included. A
                                // row with no device is written but then overwritten, because
                                // counter does not advance for it.
                                for (int j = 0; j < max_x; j++)
                                {
                                    Matrix_Out[counter, j] = sub_matrix_x[i, j];
                                    Matrix_Out_lines[counter, j] = sub_matrix_lines[i, j];
                                    if (sub_matrix_x[i, j] != 0)
                                    {
                                        added = true;
                                        // Each device cell gets the device name from
                                        // GetDetectorName(true, true).
                                        Matrix_Out_names[counter, j] = ((DetectorGeneric)topology_info[sub_matrix_x[i, j]].device).GetDetectorName(true, true);
                                        // The flag added to a device cell depends on its class. It
                                        // is 0x1 for devices without pos_cos, 0x400000 for a
                                        // pos_cos BSA_0x0B and 0x2 for other pos_cos devices, each
                                        // combined with GetColorFromStateTopology. Doubled pos_cos
                                        // devices also get 0x20000.
                                        if (!topology_info[sub_matrix_x[i, j]].pos_cos)
                                        {

                                            Matrix_Out_lines[counter, j] |= (0x1 | GetColorFromStateTopology(sub_matrix_x[i, j]));
                                        }
                                        else
                                        {
                                            if (topology_info[sub_matrix_x[i, j]].device is BSA_0x0B) {
                                                Matrix_Out_lines[counter, j] |= (0x400000 | GetColorFromStateTopology(sub_matrix_x[i, j]));
                                            }
                                            else
                                            {
                                                Matrix_Out_lines[counter, j] |= (0x2 | GetColorFromStateTopology(sub_matrix_x[i, j]));
                                            }

                                            if (topology_info[sub_matrix_x[i, j]].doubled)
                                            {
                                                Matrix_Out_lines[counter, j] |= 0x20000;
                                            }
                                        }
                                    }
                                    // Empty cells hold 0 and so consult topology_info[0]. The two
                                    // branches record the same thing, so the net result is the
                                    // last cell in scan order whose entry has in_circle set,
                                    // whatever its pos_cos.
                                    if (
                                        !topology_info[Matrix_Out[counter, j]].pos_cos
                                        && topology_info[Matrix_Out[counter, j]].in_circle)
                                    {

                                        tempAdr = Matrix_Out[counter, j];
                                        tempX = j;
                                        tempY = counter;
                                    }
                                    else if ( topology_info[Matrix_Out[counter, j]].pos_cos && topology_info[Matrix_Out[counter, j]].in_circle)
                                    {
                                        tempAdr = Matrix_Out[counter, j];
                                        tempX = j;
                                        tempY = counter;
                                    }
                                }
                                if (added)
                                    counter++;
                            }
                            // If such a cell exists, an extra output row is added and a path of
                            // line bits is drawn. For a cell at row 2, column 4 with counter 5
                            // becoming 6: columns 5–7 of row 2 get 192, cell (2,8) gets 576, rows
                            // 3 and 4 of column 8 get 768, cell (5,8) gets 320 and columns 1–7 of
                            // row 5 get 192.
                            if (tempAdr != 0)
                            {
                                counter++;
                                // pic is a ref local, so OR-ing into it changes the array element
                                // directly.
                                ref int pic = ref Matrix_Out_lines[tempY, tempX];

                                pic |= 8;
                                for (int i = tempX + 1; i < max_x - 1; i++)
                                {
                                    Matrix_Out_lines[tempY, i] |= (192);
                                }
                                Matrix_Out_lines[tempY, max_x - 1] |= (64 + 512);
                                for (int i = tempY + 1; i < counter - 1; i++)
                                {
                                    Matrix_Out_lines[i, max_x - 1] |= (256 + 512);
                                }
                                Matrix_Out_lines[counter - 1, max_x - 1] |= (64 + 256);
                                for (int i = 1; i < max_x - 1; i++)
                                {
                                    Matrix_Out_lines[counter - 1, i] |= (192);
                                }

                            }
                        
                            // Publishes the number of output rows, counting any empty first row
                            // and the extra row added above.
                            SendMessageUp(15, counter, 0, "");
                            break;
                        }

                    #endregion
                }
            } while (finished != true && notSt==false && in_work==true);
            }
            finally
            {
            // Release is attempted on every exit from the state loop, and any exception from
            // ReleaseMutex is ignored.
            DebugInfo("Отпускаем ворк мьютерс");
            try {
                Work_Mutex.ReleaseMutex();
            } catch (Exception e) {
            }
            }
            #endregion
            // The total duration is logged whatever the outcome.
            DateTime DT_9 = DateTime.UtcNow;
            DebugInfo("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!! Total : " + (DT_9 - DT_0).ToString());
            string st_total = "";
            // The outcome decides the final message, and an abort takes priority over an error.
            // Only a completed run resets ret to Err_No and in_work to false; on the other two
            // paths ret keeps the last port result.
            if (in_work == false)
            {
                st_total = "Процесс прерван";
                SendMessageUp(81, 0, 0, null);
                SendMessageUp(17, 0, 0, st_total);
            }
            else if (notSt == true)
            {
                st_total = "Ошибка в процессе";
                SendMessageUp(81, 0, 0, null);
                SendMessageUp(17, 0, 0, st_total);
            }
            else {
                // The counts come from create_main_map. For example, _count_ 12 and count_all 3
                // report 9 devices with an isolator and 3 without.
                st_total = "Анализ завершен. Найдено: \n " + (_count_ - count_all).ToString() + " с/изол.  " + count_all.ToString() + " б/изол.";
                SendMessageUp(17, 0, 0, "Анализ топологии завершен");
                ret = Enums.Err_port.Err_No;
                in_work = false;

            }

            SendMessageUp(16, 0, 0, st_total);
            // After a 50 ms pause, anything left in the read buffer is discarded.
            Thread.Sleep(50);
            Clear_Read_Buffer();
            DebugInfo("Очистили буфер!");
            // Selector 3 is restored on every path that reaches here, matching the value applied
            // before the run.
            Set_Line(3);
            DebugInfo("Вернули кольцо");

            return ret;
        }
        #endregion
    }
}
