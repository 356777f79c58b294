/*
 * Assigns and clears device addresses on a selected loop line of the port. It also provides the
 * supporting transactions: address writes, a bulk polling read, line switching and line-resistance
 * readings. AddressSet and AddressReset each hold Work_Mutex for the whole run, switch the line
 * through Prepare_garlator and step through an address range with Read_Ext_Req_Dev and WriteAdr
 * calls, reporting every step and a final summary through SendMessageUp. The shared in_work flag
 * keeps their loops running. When address_analize is set, devices found during assignment are
 * stored by address in DeviceGenList and swapped for revision-specific classes by
 * UpdateDeviceList. The getters at the end read those slots and return fixed defaults for empty
 * ones.
 */
using System;
using System.Collections.Generic;
using IXBENEX.Droid;
using Devices;
using General;

namespace WelleMex
{
    public partial class Port
    {
        #region Адресация
        /// <summary>
        /// Assigns addresses one by one: a device answering on address 0 is rewritten to the
        /// current target address, then the target moves by one, or by the device's address range
        /// when address_analize is on. REQ_SEARCH_PRG progress codes are 0 for an assigned address,
        /// 4 for a target already occupied and 1 for a communication stop. The run ends when the
        /// target passes the far bound, when the ring closes in ring-close mode, on a transport
        /// error, or when in_work is cleared.
        /// </summary>
        public void AddressSet(byte _startAdr, byte _endAdr, int _line, bool _use_circle_close, bool _use_back_adr)
        {
            try
            {
                // If Work_Mutex cannot be taken within 2 seconds, or WaitOne throws, the method
                // returns without sending any message or touching the port.
                if (!Work_Mutex.WaitOne(2000))
                {
                    return;
                }
            }
            catch (Exception exc)
            {
                return;
            }
            // in_work is checked at the top of every pass, so clearing it while the loop runs
            // stops the run at the next pass and produces the cancel summary.
            in_work = true;
            TallaTix.Re_Get_Ext_Req GetReqData = new TallaTix.Re_Get_Ext_Req(); //Параметры устройства

            General.Limiting_Val_Sensor val = new Limiting_Val_Sensor();

            // cntD is taken before any swap, so it is the size of the requested range: bounds 1
            // and 10 give 10. It only feeds the "(of N)" part of the summaries.
            int cntD = _endAdr - _startAdr + 1;
            int cntAdr = 0;

            // RLine stays -1 unless Check_circle_closed gets a usable reading, which then
            // overwrites it.
            double RLine = -1;
            // outer_pause counts passes spent with nothing on address 0 while ring-close mode is
            // on; every assignment resets it.
            int outer_pause = 0;

            string answer = null;

            int step = 1;

            Prepare_garlator((byte)_line, true);

            // Backward mode swaps the bounds and uses step -1, so the target walks from the upper
            // bound down to the lower one; _startAdr is the moving target in both modes.
            if (_use_back_adr)
            {
                step = -1;
                byte temp = _startAdr;
                _startAdr = _endAdr;
                _endAdr = temp;
            }

            do
            {
                if (!in_work)
                {
                    break;
                }

                // Each pass waits ISO_PAUSE before talking to the line.
                System.Threading.Thread.Sleep(ISO_PAUSE);

                // Address 0 is polled first because WriteAdr below moves whatever answers there to
                // the target address; a transport error on this poll ends the run with code 1.
                if (Read_Ext_Req_Dev(0, 0, 3, ref GetReqData) == Enums.Err_port.Err_No)
                {
                    // A reply counts as a present device when either its Priznak or its Status
                    // passes the Limiting_Val_Sensor range check; every presence decision in this
                    // file uses this same test.
                    if ((val.IsRangeAnswerPr(GetReqData.Priznak) == true) || (val.IsRangeAnswerSt(GetReqData.Status) == true))             // Нулевой адрес занят ---------------------------------------------------------
                    {
                        // The target address is polled before any write, and when something
                        // already answers there no write is made.
                        if (Read_Ext_Req_Dev(_startAdr, 0, 2, ref GetReqData) == Enums.Err_port.Err_No)
                        {
                            if ((val.IsRangeAnswerPr(GetReqData.Priznak) == true) || (val.IsRangeAnswerSt(GetReqData.Status) == true))
                            {

                                // Target occupied: it is skipped with code 4, or silently when the
                                // target is 0. With address_analize on, the occupant is also
                                // recorded in DeviceGenList.
                                if (_startAdr != 0)
                                {
                                    SendMessageUp((int)REQ_TYPE.REQ_SEARCH_PRG, _startAdr, 4, null);

                                    if (address_analize == true)
                                    {
                                        // The slot first receives a DetectorGeneric built from the
                                        // poll reply, then Read_StID and UpdateDeviceList replace
                                        // it with a revision-specific class through the ref
                                        // argument.
                                        DeviceGenList[_startAdr] = (new DetectorGeneric(GetReqData));

                                        Enums.Err_port err = Read_StID(_startAdr, (int)Enums.ST_ID.GetReqData);

                                        if (err == Enums.Err_port.Err_No)
                                        {
                                            UpdateDeviceList(ref DeviceGenList[_startAdr], false);

                                            // The target jumps by GetAddressRange times step. For
                                            // example, a range of 2 at target 3 gives next target
                                            // 5, or 1 in backward mode. If Read_StID fails, the
                                            // target does not move and the same address is polled
                                            // again on the next pass.
                                            _startAdr = (byte)(_startAdr + ((DetectorGeneric)DeviceGenList[_startAdr]).GetAddressRange() * step);
                                        }
                                    }
                                    else
                                    {
                                        // (byte)step is 255 when step is -1, and the byte addition
                                        // wraps modulo 256 in the default unchecked context, so
                                        // this decrements in backward mode: 5 + 255 = 260 gives 4.
                                        _startAdr += (byte)step;
                                    }
                                }
                                else
                                {
                                    _startAdr += (byte)step;
                                }
                            }
                            else
                            {
                                // Target free: address 0 is polled again and its reply overwrites
                                // GetReqData just before the write that moves that device to the
                                // target.
                                Read_Ext_Req_Dev(0, 0, 3, ref GetReqData);

                                Enums.Err_port err_wr = WriteAdr(0, _startAdr);

                                // The ISO_PAUSE after the write runs whether or not the write
                                // succeeded.
                                System.Threading.Thread.Sleep(ISO_PAUSE);

                                if (err_wr == Enums.Err_port.Err_No)
                                {
                                    // Successful write: code 0 is sent, the assigned count rises
                                    // and the idle counter is cleared.
                                    SendMessageUp((int)REQ_TYPE.REQ_SEARCH_PRG, _startAdr, 0, null);
                                    cntAdr++;
                                    outer_pause = 0;

                                    if (address_analize == true)
                                    {
                                        // GetReqData here holds the address-0 reply from just
                                        // before the write, so it seeds the DetectorGeneric for
                                        // the new address.
                                        DeviceGenList[_startAdr] = (new DetectorGeneric(GetReqData));

                                        Enums.Err_port err = Read_StID(_startAdr, (int)Enums.ST_ID.GetReqData);

                                        if (err == Enums.Err_port.Err_No)
                                        {
                                            UpdateDeviceList(ref DeviceGenList[_startAdr], false);

                                            _startAdr = (byte)(_startAdr + ((DetectorGeneric)DeviceGenList[_startAdr]).GetAddressRange() * step);
                                        }
                                    }
                                    else
                                    {
                                        _startAdr += (byte)step;
                                    }
                                }
                                else
                                {
                                    // When the write reports an error, the target is polled after
                                    // a pause, and a present reply there is counted exactly like a
                                    // successful write. If nothing present answers, nothing
                                    // changes and the next pass starts again from address 0; only
                                    // a transport error stops the run.
                                    System.Threading.Thread.Sleep(ISO_PAUSE);

                                    if (Read_Ext_Req_Dev(_startAdr, 0, 2, ref GetReqData) == Enums.Err_port.Err_No)
                                    {
                                        if ((val.IsRangeAnswerPr(GetReqData.Priznak) == true) || (val.IsRangeAnswerSt(GetReqData.Status) == true))
                                        {
                                            SendMessageUp((int)REQ_TYPE.REQ_SEARCH_PRG, _startAdr, 0, null);
                                            cntAdr++;
                                            outer_pause = 0;

                                            if (address_analize == true)
                                            {
                                                // Same recording as after a write, but seeded with
                                                // the target's own reply.
                                                DeviceGenList[_startAdr] = (new DetectorGeneric(GetReqData));

                                                Enums.Err_port err = Read_StID(_startAdr, (int)Enums.ST_ID.GetReqData);

                                                if (err == Enums.Err_port.Err_No)
                                                {
                                                    UpdateDeviceList(ref DeviceGenList[_startAdr], false);

                                                    _startAdr = (byte)(_startAdr + ((DetectorGeneric)DeviceGenList[_startAdr]).GetAddressRange() * step);
                                                }
                                            }
                                            else
                                            {
                                                _startAdr += (byte)step;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        in_work = false;
                                        SendMessageUp((int)REQ_TYPE.REQ_SEARCH_PRG, _startAdr, 1, null);
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The target poll failed at transport level, so the run stops with
                            // code 1. Because answer stays null, the run ends with the cancel
                            // summary.
                            SendMessageUp((int)REQ_TYPE.REQ_SEARCH_PRG, _startAdr, 1, null);
                            in_work = false;
                            break;
                        }
                    }
                    else
                    {
                        // Nothing answers on address 0. The neighbouring address is polled,
                        // _startAdr - 1 while _startAdr <= _endAdr and otherwise _startAdr + 1,
                        // except when the target is 0; its reply is not examined.
                        if (_startAdr > 0)
                        {
                            if (_startAdr <= _endAdr)
                            {
                                Read_Ext_Req_Dev((byte)(_startAdr - 1), 0, 3, ref GetReqData);
                            }
                            else if (_startAdr >= _endAdr)
                            {
                                Read_Ext_Req_Dev((byte)(_startAdr + 1), 0, 3, ref GetReqData);
                            }
                        }
                        // Only ring-close mode counts idle passes toward the periodic
                        // REQ_SEARCH_WAIT notice.
                        if (_use_circle_close == true)
                        {
                            outer_pause++;
                        }
                        // The waiting message is sent on every idle pass.
                        SendMessageUp((int)REQ_TYPE.REQ_SEARCH_MSG, _startAdr, 1, "Ожидание подключения устройства с 0 адресом");
                    }
                }
                else
                {
                    in_work = false;
                    SendMessageUp((int)REQ_TYPE.REQ_SEARCH_PRG, _startAdr, 1, null);
                    break;
                }

                // The target has moved past the far bound in the walking direction: step 1 with
                // upper bound 10 reaching 11, or step -1 with lower bound 1 reaching 0. The ring
                // is then measured once, the run is marked finished and the completed summary is
                // built.
                if ((_startAdr > _endAdr && step == 1) || (_startAdr < _endAdr && step == -1))
                {
                    System.Threading.Thread.Sleep(125);

                    Check_circle_closed((byte)_line, ref RLine);
                    in_work = false;
                    answer = "Завершено. ";
                    // For example, cntAdr 8 with cntD 10 reads "Присвоено 8(из 10) адр."; equal
                    // counts drop the bracket.
                    answer += "Присвоено " + cntAdr.ToString() + ((cntAdr != cntD) ? "(из " + cntD.ToString() + ") адр." : " адр.");
                    // The resistance is shown as "---" above config key R_line_open (default
                    // 50000) and is otherwise rounded to 0.1; Math.Round rounds exact midpoints to
                    // even.
                    answer += " Сопротивление линии " + ((RLine > MainActivity.Config.GetInt("R_line_open", 50000)) ? "---" : Math.Round(RLine, 1).ToString()) + " Ом";
                }
                else
                {
                    System.Threading.Thread.Sleep(125);

                    // In ring-close mode, every pass that did not finish the range also checks the
                    // far end of the loop. A resistance below R_line_max ends the run early with
                    // its own summary.
                    if (_use_circle_close == true)
                    {
                        if (Check_circle_closed((byte)_line, ref RLine))
                        {
                            answer = "Присвоено " + cntAdr.ToString() + ((cntAdr != cntD) ? "(из " + cntD.ToString() + ") адр." : " адр.");
                            answer += " Остановка по замыканию кольца.";
                            answer += " Сопротивление линии " + ((RLine > MainActivity.Config.GetInt("R_line_open", 50000)) ? "---" : Math.Round(RLine, 1).ToString()) + " Ом";
                            break;
                        }
                    }
                }
                if (_use_circle_close == true)
                {
                    // After more than 10 counted idle passes, that is on the 11th, a
                    // REQ_SEARCH_WAIT notice is sent and the counter restarts.
                    if (outer_pause > 10)
                    {
                        outer_pause = 0;
                        SendMessageUp((int)REQ_TYPE.REQ_SEARCH_WAIT, _startAdr, 1, null);
                    }
                }
            }
            while (in_work == true);

            // answer is still null only when the loop ended through a transport error or through
            // in_work being cleared; both cases are reported as a cancel with the count so far.
            if (answer == null)
            {
                answer = "Отмена. Присвоено " + cntAdr.ToString() + ((cntAdr != cntD) ? "(из " + cntD.ToString() + ") адр." : " адр.");
            }

            // REQ_SEARCH_END carries the summary with errNoMessage, and REQ_SEARCH_MSG repeats it
            // as display text. The address passed is the target reached, not the original start.
            SendMessageUp((int)REQ_TYPE.REQ_SEARCH_END, _startAdr, (int)Answerdata.errNoMessage, answer);
            SendMessageUp((int)REQ_TYPE.REQ_SEARCH_MSG, _startAdr, 1, answer);

            // Re-sends the line held in used_line, which Write_IXBENEX_Line sets on a CRC-valid
            // switch.
            Prepare_garlator(used_line, true);

            try
            {
                // Exceptions from ReleaseMutex, such as when this thread does not own the mutex,
                // are swallowed.
                Work_Mutex.ReleaseMutex();
            }
            catch (Exception sexc)
            {
            }
        }

        /// <summary>
        /// Clears addresses back to 0 across a range: every device answering at an address in the
        /// range is rewritten to 0 with WriteAdr. Progress codes are 0 for cleared, 2 for nothing
        /// present, and 5 for a td_BSA_V revision 11 device that still answers after a failed
        /// write. The run ends "completed" after the last address. It ends "interrupted" on a
        /// transport error, on three consecutive failures at one address, or when in_work is
        /// cleared.
        /// </summary>
        public void AddressReset(byte _startAdr, byte _endAdr, byte _line, bool _use_back_adr)
        {
            try
            {
                if (!Work_Mutex.WaitOne(2000))
                {
                    return;
                }
            }
            catch (Exception exc)
            {
                return;
            }
            in_work = true;
            TallaTix.Re_Get_Ext_Req GetReqData = new TallaTix.Re_Get_Ext_Req();

            General.Limiting_Val_Sensor val = new Limiting_Val_Sensor();
            // mas_AdrForSearch maps each address in the range to itself and holds 0 elsewhere. Its
            // 128 entries index addresses 0..127. Entry 0 is always 0, so address 0 is skipped
            // even when it lies in the range.
            byte[] mas_AdrForSearch = new byte[128];

            int cntD = 0;
            int cntAdr = 0;
            int outer_pause = 0;
            int step = 1;

            bool end_search = false;

            string answer;

            Prepare_garlator(_line, true);

            if (_startAdr < _endAdr)
            {
                // Перевернем значения если левый диапазон меньше
                byte tmp = _startAdr;
                _startAdr = _endAdr;
                _endAdr = tmp;
            }

            // step is still 1 here, so the fill runs from the high bound down; bounds 10 and 12
            // set entries 12, 11 and 10.
            for (int i = _startAdr; i >= _endAdr; i -= step)
            {
                mas_AdrForSearch[i] = (byte)i;
            }

            // The range size, e.g. 12 - 10 + 1 = 3.
            cntD = _startAdr - _endAdr + 1;

            // Since the target advances by _startAdr -= step, the default walk goes downward (12,
            // 11, 10), while backward mode swaps the bounds and walks upward (10, 11, 12).
            if (_use_back_adr)
            {
                step = -1;
                byte temp = _startAdr;
                _startAdr = _endAdr;
                _endAdr = temp;
            }

            do
            {
                if (!in_work)
                {
                    break;
                }
                // Within the walked range, only address 0 reaches the else branch, where it is
                // stepped over without a poll or a count.
                if (mas_AdrForSearch[_startAdr] != 0)
                {
                    // Each address poll is preceded by twice ISO_PAUSE.
                    System.Threading.Thread.Sleep(ISO_PAUSE * 2);
                    if (Read_Ext_Req_Dev(mas_AdrForSearch[_startAdr], 0, 3, ref GetReqData) == Enums.Err_port.Err_No)
                    {
                        if ((val.IsRangeAnswerPr(GetReqData.Priznak) == true) || (val.IsRangeAnswerSt(GetReqData.Status) == true))
                        {
                            // A present device is told to take address 0; on success, code 0 is
                            // sent, the address is counted and the walk moves on.
                            if (WriteAdr(mas_AdrForSearch[_startAdr], 0) == Enums.Err_port.Err_No)
                            {
                                SendMessageUp((int)REQ_TYPE.REQ_SEARCH_PRG, mas_AdrForSearch[_startAdr], 0, null);

                                // The walk continues while the target has not reached the far
                                // bound in the walking direction. Once the target equals that
                                // bound, the address just handled was the last one, so end_search
                                // is set instead of moving.
                                if ((_startAdr > _endAdr && step == 1) || (_startAdr < _endAdr && step == -1))
                                {
                                    _startAdr -= (byte)step;
                                }
                                else
                                {
                                    end_search = true;
                                }
                                cntAdr++;
                                outer_pause = 0;
                            }
                            else
                            {
                                // The write failed: the same address is polled again after
                                // ISO_PAUSE. The poll's transport result is not checked, and the
                                // decision uses whatever GetReqData then holds.
                                System.Threading.Thread.Sleep(ISO_PAUSE);
                                Read_Ext_Req_Dev(mas_AdrForSearch[_startAdr], 0, 3, ref GetReqData);
                                if ((val.IsRangeAnswerPr(GetReqData.Priznak) == true) || (val.IsRangeAnswerSt(GetReqData.Status) == true))
                                {
                                    // Still present: its StID is read and the DeviceGenList entry
                                    // at this address has its type and revision refreshed. That
                                    // entry has to hold a DetectorGeneric already, for example one
                                    // stored by AddressSet with address_analize on.
                                    Read_StID(mas_AdrForSearch[_startAdr], (int)Enums.ST_ID.GetReqData);
                                    ((DetectorGeneric)DeviceGenList[_startAdr]).SetTypeRevision(((DetectorGeneric)DeviceGenList[_startAdr]).GetStID());
                                    // A td_BSA_V of revision 11 that refuses the write is skipped
                                    // with code 5. continue inside a do-while jumps to the loop
                                    // condition, so end_search is still honoured.
                                    if ((((DetectorGeneric)DeviceGenList[_startAdr]).GetTypeDevice() == Enums.TypeDevice.td_BSA_V) && (((DetectorGeneric)DeviceGenList[_startAdr]).GetRevision() == 11))
                                    {
                                        outer_pause = 0;
                                        SendMessageUp((int)REQ_TYPE.REQ_SEARCH_PRG, mas_AdrForSearch[_startAdr], 5, null);

                                        if ((_startAdr > _endAdr && step == 1) || (_startAdr < _endAdr && step == -1))
                                        {
                                            _startAdr -= (byte)step;
                                        }
                                        else
                                        {
                                            end_search = true;
                                        }
                                        continue;
                                    }
                                    // Any other device that stays present is retried at the same
                                    // address. The third consecutive failure breaks out with
                                    // end_search false, which gives the interrupted summary.
                                    outer_pause++;
                                    if (outer_pause >= 3)
                                    {
                                        break;
                                    }
                                }
                                else
                                {
                                    // The device no longer answers after the failed write, so the
                                    // address is counted as cleared with code 0.
                                    cntAdr++;
                                    outer_pause = 0;
                                    SendMessageUp((int)REQ_TYPE.REQ_SEARCH_PRG, mas_AdrForSearch[_startAdr], 0, null);

                                    if ((_startAdr > _endAdr && step == 1) || (_startAdr < _endAdr && step == -1))
                                    {
                                        _startAdr -= (byte)step;
                                    }
                                    else
                                    {
                                        end_search = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The poll succeeded but found no present device: code 2 is sent and
                            // the address is not counted, so cntAdr can end below cntD.
                            SendMessageUp((int)REQ_TYPE.REQ_SEARCH_PRG, mas_AdrForSearch[_startAdr], 2, null);
                            if ((_startAdr > _endAdr && step == 1) || (_startAdr < _endAdr && step == -1))
                            {
                                _startAdr -= (byte)step;
                            }
                            else
                            {
                                end_search = true;
                            }
                            outer_pause = 0;
                        }
                    }
                    else
                    {
                        // A transport error on the poll reports an error end and clears in_work.
                        // The loop then ends without end_search, which also yields the interrupted
                        // summary.
                        SendMessageUp((int)REQ_TYPE.REQ_SEARCH_END, _startAdr, 1, "Ошибка");
                        in_work = false;
                    }
                }
                else
                {
                    if ((_startAdr > _endAdr && step == 1) || (_startAdr < _endAdr && step == -1))
                    {
                        _startAdr -= (byte)step;
                    }
                    else
                    {
                        end_search = true;
                    }
                }

            }
            while ((in_work == true) && (end_search != true));

            // Both summaries give the processed count and, when it differs from cntD, the range
            // size, e.g. 2 of 3 addresses.
            if (end_search == true)
            {
                answer = "Завершено. Обработано " + cntAdr.ToString() + ((cntAdr != cntD) ? "(из " + cntD.ToString() + ") адр." : " адр.");
            }
            else
            {
                answer = "Прервано. Обработано " + cntAdr.ToString() + ((cntAdr != cntD) ? "(из " + cntD.ToString() + ") адр." : " адр.");
            }

            // The address reported is the table entry at the final target, which is 0 only when
            // the walk stopped on address 0.
            SendMessageUp((int)REQ_TYPE.REQ_SEARCH_END, mas_AdrForSearch[_startAdr], (int)Answerdata.errNoMessage, answer);

            in_work = false;

            try
            {
                Work_Mutex.ReleaseMutex();
            }
            catch (Exception sexc)
            {
            }
        }
        #endregion
        #region Устройства

        #region IXBENEX
        /// <summary>
        /// Sends one address-rewrite request from Adr to NewAdr. Err_No comes back only when the
        /// transaction succeeds, the reply CRC checks and its Status byte is 0. A bad CRC gives
        /// Err_CRC, a non-zero status gives Err_Status, and a transaction error is returned
        /// unchanged. Either address above MAX_ADR_DEV is rejected before anything is sent.
        /// </summary>
        public Enums.Err_port WriteAdr(byte Adr, byte NewAdr)
        {
            if ((Adr > MAX_ADR_DEV) || (NewAdr > MAX_ADR_DEV))
            {
                return Enums.Err_port.Err_Adr_Out_Range;
            }

            TallaTix.Write_Addr_EEPROM Req = new TallaTix.Write_Addr_EEPROM(Adr, NewAdr);
            byte[] ReData;

            Enums.Err_port Answer = StartTransaction((byte[])Req, out ReData, 5);

            if (Answer == Enums.Err_port.Err_No)
            {
                // The reply bytes become a Re_Write_Addr_EEPROM through the type's conversion from
                // byte[].
                TallaTix.Re_Write_Addr_EEPROM Re = ReData;
                if (Re.Check_CRC() == true)
                {
                    if (Re.Status == 0x00)
                    {
                        Answer = Enums.Err_port.Err_No;
                    }
                    else
                    {
                        Answer = Enums.Err_port.Err_Status;
                    }
                }
                else
                {
                    Answer = Enums.Err_port.Err_CRC;
                }
            }
            return Answer;
        }
        /// <summary>
        /// Sends one Get_Request for Start_Adr..End_Adr, then reads fixed 7-byte replies one after
        /// another until a reply with Adr &gt;= End_Adr arrives. Each CRC-valid reply is stored in
        /// Data at its own Adr, so Data needs room for every address that can answer. count_disable
        /// is only added to, once for each reply that fails both presence checks. Port_Mutex is
        /// held for the whole exchange.
        /// </summary>
        public Enums.Err_port SearchQuick(byte Start_Adr, byte End_Adr, byte Led, ref int count_disable, ref TallaTix.Re_Get_Request[] Data)
        {
            Enums.Err_port Answer = Enums.Err_port.Err_No;

            if ((Start_Adr > MAX_ADR_DEV) || (End_Adr > MAX_ADR_DEV))
            {
                return Enums.Err_port.Err_Adr_Out_Range;
            }

            try
            {
                if (Port_Mutex.WaitOne(2000) == false)
                {
                    return Enums.Err_port.Err_Mutex_Time_Out;
                }
            }
            catch (System.Threading.AbandonedMutexException exc)
            {
                Answer = Enums.Err_port.Err_Mutex_Time_Out;
            }

            if (Answer == Enums.Err_port.Err_No)
            {
                TallaTix.Get_Request Req = new TallaTix.Get_Request(Start_Adr, End_Adr, 0, Led);
                TallaTix.Re_Get_Request Re;
                General.Limiting_Val_Sensor val = new Limiting_Val_Sensor();

                // A failed write replaces Write_Port's own code with Err_Write_Port and skips
                // reading.
                Answer = Write_Port(Req);
                if (Answer == Enums.Err_port.Err_No)
                {
                    int rec_bytes = 7;
                    byte[] recbuf;
                    bool err = false;
                    do
                    {
                        // A null buffer leaves the loop at once with Err_Read_Port, before the
                        // reset frame below could be sent.
                        recbuf = Read_Port(rec_bytes);

                        if (recbuf != null)
                        {
                            Re = recbuf;
                            if (Re.Check_CRC() == true)
                            {
                                // A later reply for the same address overwrites the earlier entry.
                                Data[Re.Adr] = Re;

                                if ((val.IsRangeAnswerPr(Re.Priznak) == false) && (val.IsRangeAnswerSt(Re.Status) == false))
                                {
                                    count_disable = count_disable + 1;
                                }
                            }
                            else
                            {
                                err = true;
                                Answer = Enums.Err_port.Err_CRC;
                            }
                        }
                        else
                        {
                            Answer = Enums.Err_port.Err_Read_Port;
                            err = true;
                            break; // На выход сразу если была ошибка
                        }
                        // Only a CRC error reaches this point: a 7-byte frame whose first byte is
                        // the ResetSpec command is written and reading stops.
                        if (err == true)
                        {
                            byte[] TempArr = new byte[rec_bytes];
                            TempArr[0] = (byte)Enums.MBR_Commands.ResetSpec;
                            Write_Port(TempArr);
                            break;
                        }
                    }
                    while (Re.Adr < End_Adr);
                }
                else
                {
                    Answer = Enums.Err_port.Err_Write_Port;
                }
            }

            try
            {
                // The release runs on every path that got past the wait, including the
                // abandoned-mutex case, and its exceptions are swallowed.
                Port_Mutex.ReleaseMutex();
            }
            catch (Exception sexc)
            {
            }
            return Answer;
        }
        /// <summary>
        /// Controls the recording in AddressSet. When on, found devices are stored in DeviceGenList
        /// and the target moves by each device's address range. When off, nothing is stored and the
        /// target moves by one address.
        /// </summary>
        public void SetAddressAnalize(bool _data)
        {
            address_analize = _data;
        }
        #endregion
        #endregion

        #region ARU
        /// <summary>
        /// Runs one line-reading transaction in the given mode and converts any non-null reply into
        /// _data regardless of the returned code, so _data can change even when the result is not
        /// Err_No.
        /// </summary>
        public Enums.Err_port Read_IXBENEX_Line_R(byte _mode, ref TallaTix.Re_IXBENEX_Read_Line _data)
        {
            TallaTix.IXBENEX_Read_Line Req = new TallaTix.IXBENEX_Read_Line(_mode);

            byte[] ReData;

            Enums.Err_port Answer = StartTransaction((byte[])Req, out ReData, 13);

            if (ReData != null)
            {
                _data = ReData;
            }

            return Answer;
        }

        public void SetTimeout(int _data)
        {
            timeout = _data;
        }

        public void SetLogicOne(int _data)
        {
            logic_one = _data;
        }

        public void SetARU(bool _data)
        {
            aru = _data;
        }

        /// <summary>
        /// r_measure gates Request_Update_R: while it is false, that method sets both line values
        /// to 50001 instead of reading.
        /// </summary>
        public void SetR(bool _data)
        {
            r_measure = _data;
        }

        /// <summary>
        /// Takes one reading per call and alternates targets. When r_measure_a is true it uses
        /// regime 0x01 and updates r_measure_line_a, then flips; the next call uses regime 0x03 and
        /// updates r_measure_line_b. A failed read leaves both values as they were.
        /// </summary>
        private void Request_Update_R()
        {
            if (r_measure == true)
            {
                byte regime = 0;

                if (r_measure_a)
                {
                    r_measure_a = false;
                    regime = 0x01;
                }
                else
                {
                    r_measure_a = true;
                    regime = 0x03;
                }

                TallaTix.Re_IXBENEX_Read_Line Data = default(TallaTix.Re_IXBENEX_Read_Line);

                if (Read_IXBENEX_Line_R(regime, ref Data) == Enums.Err_port.Err_No)
                {
                    // Each quantity is a little-endian 16-bit value from two bytes of Data.Data at
                    // its ARU_R_IND index, scaled by fixed factors; for example, bytes 0x34 then
                    // 0x12 give 0x1234 = 4660.
                    double I_a1_IN = 19.799999999999997 * (Data.Data[(int)ARU_R_IND.RInd_IA1] | Data.Data[(int)ARU_R_IND.RInd_IA1 + 1] << 8) / 4095.0;
                    double I_a2_IN = 19.799999999999997 * ((Data.Data[(int)ARU_R_IND.RInd_IA2]) | (Data.Data[(int)ARU_R_IND.RInd_IA2 + 1] << 8)) / 4095.0;
                    double A1_IN = ((Data.Data[(int)ARU_R_IND.RInd_A1]) | (Data.Data[(int)ARU_R_IND.RInd_A1 + 1] << 8)) * 3.3 / 81511.42545;
                    double A2_IN = ((Data.Data[(int)ARU_R_IND.RInd_A2]) | (Data.Data[(int)ARU_R_IND.RInd_A2 + 1] << 8)) * 3.3 / 81511.42545;

                    if (regime != 0x03)
                    {
                        if (A1_IN != 0)
                        {
                            r_measure_line_a = Math.Abs((I_a1_IN - I_a2_IN) / A1_IN);
                        }
                        else
                        {
                            r_measure_line_a = 99999;
                        }
                    }
                    else
                    {
                        if (A2_IN != 0)
                        {
                            r_measure_line_b = Math.Abs((I_a2_IN - I_a1_IN) / A2_IN);
                        }
                        else
                        {
                            r_measure_line_b = 99999;
                        }
                    }
                }
            }
            else
            {
                r_measure_line_a = 50001;
                r_measure_line_b = 50001;
            }
        }

        /// <summary>
        /// Formats the latest line values. Values at or above LINE_OPEN_MAX become "---". Values
        /// above 1000 are divided by 1000, rounded to one decimal and given "k" (1234.5 gives
        /// "1.2k"); others are just rounded (850.26 gives "850.3"). _type 0 returns line a, 1
        /// returns line b, and anything else returns "a/b". Convert.ToString uses the current
        /// culture, so the separator may be a comma.
        /// </summary>
        public string GetR(byte _type)
        {
            string sa = "";
            string sb = "";
            string sAnswer;

            if (r_measure_line_a < LINE_OPEN_MAX)
            {
                if (r_measure_line_a > 1000)
                {
                    sa = Convert.ToString(Math.Round(r_measure_line_a / 1000, 1)) + "k";
                }
                else
                {
                    sa = Convert.ToString(Math.Round(r_measure_line_a, 1));
                }
            }
            else
            {
                sa = "---";
            }


            if (r_measure_line_b < LINE_OPEN_MAX)
            {
                if (r_measure_line_b > 1000)
                {
                    sb = Convert.ToString(Math.Round(r_measure_line_b / 1000, 1)) + "k";
                }
                else
                {
                    sb = Convert.ToString(Math.Round(r_measure_line_b, 1));
                }
            }
            else
            {
                sb = "---";
            }
            if (_type == 0)
            {
                sAnswer = sa;
            }
            else
            {
                if (_type == 1)
                {
                    sAnswer = sb;
                }
                else
                {
                    sAnswer = sa + "/" + sb;
                }
            }

            return sAnswer;
        }

        #endregion
        #region Adjustment
        /// <summary>
        /// Switches the port to the given line through Write_IXBENEX_Line, sending 3 when 0 is
        /// passed. Returns an error text on failure and null on success.
        /// </summary>
        private string Prepare_garlator(byte line, bool au_nul)
        {
            string error = null;

            Enums.Err_port err;

            if (line != 0)
            {
                err = Write_IXBENEX_Line(line);
            }
            else
            {
                err = Write_IXBENEX_Line(3);
            }

            if (err != Enums.Err_port.Err_No)
            {
                error = "Ошибка смены линий";
            }

            return error;
        }
        /// <summary>
        /// Writes the one-byte line setting with retries. Each null reply or bad CRC adds one to
        /// cnt_err, and a CRC-valid reply sets it to 4, so there are at most four attempts. Only a
        /// CRC-valid reply updates used_line. The result is the last transaction status, or Err_CRC
        /// when the last reply failed its CRC.
        /// </summary>
        public Enums.Err_port Write_IXBENEX_Line(byte _line)
        {
            byte[] Setings = new byte[1];
            Enums.Err_port final;
            int cnt_err = 0;

            Setings[0] = _line;

            TallaTix.IXBENEX_Conf_Write Req = new TallaTix.IXBENEX_Conf_Write(0x00, 0x01, Setings);
            TallaTix.Re_IXBENEX_Conf_Write Re;

            do
            {
                byte[] ReData;

                final = StartTransaction((byte[])Req, out ReData, 4);

                if (ReData != null)
                {
                    Re = ReData;
                    if (Re.Check_CRC() == false)
                    {
                        final = Enums.Err_port.Err_CRC;
                        DebugInfo("результат : " + final.ToString());
                        cnt_err++;
                    }
                    else
                    {
                        used_line = _line;
                        DebugInfo("результат : Переключено");
                        cnt_err = 4;
                    }
                }
                else
                {
                    cnt_err++;
                }
            }
            while (cnt_err <= 3);

            return final;
        }
        /// <summary>
        /// Checks whether the loop is closed by reading the line opposite the active one (1 gives
        /// 3, anything else gives 1) and computing a value into r_line. It returns true only when
        /// that value is below config R_line_max (default 200). If the read fails or the divisor
        /// rounds to 0 at four decimals, r_line keeps the caller's value and false is returned.
        /// </summary>
        private bool Check_circle_closed(byte active_line, ref double r_line)
        {
            byte check_line;

            if (active_line == 1)
            {
                check_line = 3;
            }
            else
            {
                check_line = 1;
            }

            bool consistently = false;

            // Data starts from the 0x08 constructor and is replaced by the reply only when the
            // read returns a non-null reply.
            TallaTix.Re_IXBENEX_Read_Line Data = new TallaTix.Re_IXBENEX_Read_Line(0x08);

            if (Read_IXBENEX_Line_R(check_line, ref Data) == Enums.Err_port.Err_No)
            {
                double I_a1_IN = 19.799999999999997 * (Data.Data[(int)ARU_R_IND.RInd_IA1] | Data.Data[(int)ARU_R_IND.RInd_IA1 + 1] << 8) / 4095.0;
                double I_a2_IN = 19.799999999999997 * ((Data.Data[(int)ARU_R_IND.RInd_IA2]) | (Data.Data[(int)ARU_R_IND.RInd_IA2 + 1] << 8)) / 4095.0;
                double A1_IN = (double)((Data.Data[(int)ARU_R_IND.RInd_A1]) | (Data.Data[(int)ARU_R_IND.RInd_A1 + 1] << 8)) * 3.3 / 81511.42545;
                double A2_IN = (double)((Data.Data[(int)ARU_R_IND.RInd_A2]) | (Data.Data[(int)ARU_R_IND.RInd_A2 + 1] << 8)) * 3.3 / 81511.42545;

                if (check_line == 3)
                {
                    if (Math.Round(A2_IN, 4) != 0)
                    {
                        r_line = Math.Abs((I_a2_IN - I_a1_IN) / A2_IN);

                        if (r_line < MainActivity.Config.GetInt("R_line_max", 200))
                        {
                            consistently = true;
                        }
                    }
                }
                else
                {
                    if (Math.Round(A1_IN, 4) != 0)
                    {
                        r_line = Math.Abs((I_a1_IN - I_a2_IN) / A1_IN);

                        if (r_line < MainActivity.Config.GetInt("R_line_max", 200))
                        {
                            consistently = true;
                        }
                    }
                }
            }
            return consistently;
        }
        /// <summary>
        /// Switches only when the requested line differs from used_line, then records it as
        /// used_line even if the switch failed.
        /// </summary>
        public void Set_Line(byte _line)
        {

            if (used_line != _line)
            {
                Prepare_garlator(_line, false);
            }

            used_line = _line;
        }
        #endregion

        #region Внутренние функции
        /// <summary>
        /// Replaces the DetectorGeneric referenced by _object with a class matching its type and
        /// revision, built from the old object. Because _object is passed by ref, passing a
        /// DeviceGenList element updates that slot. With _reset, the type and revision are set from
        /// a zeroed one-byte array instead of the device's StID. UpdStID is then called on
        /// whichever object results.
        /// </summary>
        private void UpdateDeviceList(ref object _object, bool _reset)
        {
            // A new byte array, so its single byte is 0.
            byte[] bob = new byte[1];



            if (_reset == true)
            {
                ((DetectorGeneric)_object).SetTypeRevision(bob);
            }
            else
            {
                ((DetectorGeneric)_object).SetTypeRevision(((DetectorGeneric)_object).GetStID());
            }

            // redetermined marks a known type whose revision has no case, e.g. td_BSA revision 14
            // or td_IPGTA revision 2; such objects become UNKNOWN below.
            bool redetermined = false;

            int rev = ((DetectorGeneric)_object).GetRevision();

            // td_BSA and td_BSA_V share one revision table, as do td_IPRA_NC and td_IPRA_NO, and
            // td_BPKPA accepts any revision. For example, td_BSA revision 12 becomes
            // BSA_0x0C_0x0D.
            switch (((DetectorGeneric)_object).GetTypeDevice())
            {
                #region ДИП
                case Enums.TypeDevice.td_BKA:
                    switch (rev)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                        case 8:
                        case 9:
                        case 10:
                        case 11:
                        case 12:
                            _object = (new BKA_0x00_0x0C((DetectorGeneric)_object));
                            break;
                        case 13:
                        case 14:
                            _object = (new BKA_0x0D_0x0E((DetectorGeneric)_object));
                            break;
                        default:
                            redetermined = true;
                            break;
                    }
                    break;
                case Enums.TypeDevice.td_BPKPA:
                    _object = (new BPKPA_0x0x((DetectorGeneric)_object));
                    break;
                case Enums.TypeDevice.td_BSA:
                case Enums.TypeDevice.td_BSA_V:
                    switch (rev)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                        case 8:
                        case 9:
                        case 10:
                            _object = (new BSA_0x00_0x0A((DetectorGeneric)_object));
                            break;
                        case 11:
                            _object = (new BSA_0x0B((DetectorGeneric)_object));
                            break;
                        case 12:
                        case 13:
                            _object = (new BSA_0x0C_0x0D((DetectorGeneric)_object));
                            break;
                        default:
                            redetermined = true;
                            break;
                    }
                    break;
                case Enums.TypeDevice.td_IPDOTA:
                    switch (rev)
                    {
                        case 0:
                        case 1:
                            _object = (new IPDOTA_0x00_0x01((DetectorGeneric)_object));
                            break;
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                            _object = (new IPDOTA_0x02_0x07((DetectorGeneric)_object));
                            break;
                        case 8:
                            _object = (new IPDOTA_0x08((DetectorGeneric)_object));
                            break;
                        case 9:
                        case 10:
                            _object = (new IPDOTA_0x09_0x0A((DetectorGeneric)_object));
                            break;
                        default:
                            redetermined = true;
                            break;
                    }
                    break;
                case Enums.TypeDevice.td_IPRA_NC:
                case Enums.TypeDevice.td_IPRA_NO:
                    switch (rev)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                            _object = (new IPRA_0x00_0x07((DetectorGeneric)_object));
                            break;
                        case 8:
                            _object = (new IPRA_0x08((DetectorGeneric)_object));
                            break;
                        case 9:
                        case 10:
                            _object = (new IPRA_0x09_0x0A((DetectorGeneric)_object));
                            break;
                        default:
                            redetermined = true;
                            break;
                    }
                    break;
                case Enums.TypeDevice.td_IPTMDA:
                    switch (rev)
                    {
                        case 0:
                        case 1:
                        case 2:
                            _object = (new IPTMDA_0x00_0x02((DetectorGeneric)_object));
                            break;
                        case 3:
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                            _object = (new IPTMDA_0x03_0x07((DetectorGeneric)_object));
                            break;
                        case 8:
                        case 9:
                            _object = (new IPTMDA_0x08_0x09((DetectorGeneric)_object));
                            break;
                        default:
                            redetermined = true;
                            break;
                    }
                    break;
                case Enums.TypeDevice.td_IPTMA:
                    switch (rev)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                            _object = (new IPTMA_0x00_0x03((DetectorGeneric)_object));
                            break;
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                        case 8:
                            _object = (new IPTMA_0x04_0xX((DetectorGeneric)_object));
                            break;
                        default:
                            redetermined = true;
                            break;
                    }
                    break;
                case Enums.TypeDevice.td_IPPA:
                    switch (rev)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                            _object = (new IPPA_0x00_0x04((DetectorGeneric)_object));
                            break;
                        case 5:
                            _object = (new IPPA_0x05((DetectorGeneric)_object));
                            break;
                        case 6:
                            _object = (new IPPA_0x06((DetectorGeneric)_object));
                            break;
                        case 7:
                        case 8:
                            _object = (new IPPA_0x07_0x08((DetectorGeneric)_object));
                            break;
                        default:
                            redetermined = true;
                            break;
                    }
                    break;
                case Enums.TypeDevice.td_IPGTA:
                    switch (rev)
                    {
                        case 0:
                        case 1:
                            _object = (new IPGTA_0x00_0x01((DetectorGeneric)_object));
                            break;
                        default:
                            redetermined = true;
                            break;
                    }
                    break;
                #endregion
                // td_Unknow and any type not listed here become UNKNOWN without a revision check.
                case Enums.TypeDevice.td_Unknow:
                default:
                    _object = (new UNKNOWN((DetectorGeneric)_object));
                    break;
            }

            if (redetermined == true)
            {
                UNKNOWN un = new UNKNOWN((DetectorGeneric)_object);
                _object = (UNKNOWN)un;
            }

            ((DetectorGeneric)_object).UpdStID();
        }
        /// <summary>
        /// The error and diagnostic getters below catch every exception, including one from an
        /// empty slot, and return their default: 0, null or an empty string.
        /// </summary>
        public int GetDeviceMainErrors(byte _adr)
        {
            int answer = 0;

            try
            {
                answer = ((DetectorGeneric)DeviceGenList[_adr]).GetMainErrorInt();
            }
            catch (Exception exc)
            {
            }

            return answer;
        }
        public string[,] GetDeviceMainErrorsString(byte _adr)
        {
            string[,] answer = null;

            try
            {
                answer = ((DetectorGeneric)DeviceGenList[_adr]).GetMainErrorString();
            }
            catch (Exception exc)
            {
            }

            return answer;
        }
        public int GetDeviceExtErrors(byte _adr, bool _source)
        {
            int answer = 0;

            try
            {
                answer = ((DetectorGeneric)DeviceGenList[_adr]).GetExtErrorInt(_source);
            }
            catch (Exception exc)
            {
            }

            return answer;
        }
        /// <summary>
        /// Unless _full is set, everything up to and including the last space is stripped, so "A B
        /// C" becomes "C". If the lookup throws, the empty default is returned, and a null from the
        /// device is returned as null.
        /// </summary>
        public string GetDeviceExtErrorsString(byte _adr, bool _full)
        {
            string answer = "";

            try
            {
                answer = ((DetectorGeneric)DeviceGenList[_adr]).GetExtErrorString();
            }
            catch (Exception exc)
            {
            }
            if (answer != null)
            {
                while (answer.Contains(" ") && (_full == false))
                {
                    answer = answer.Remove(0, answer.IndexOf(" ") + 1);
                }
            }

            return answer;
        }
        /// <summary>
        /// Delegates to the static DetectorGeneric method and does not touch DeviceGenList.
        /// </summary>
        public string GetFullStringNameParameters(object _indata)
        {
            return global::Devices.DetectorGeneric.GetFullStringNameParameters(_indata);
        }
        public string[,] GetDeviceDiagnosticString(byte _adr)
        {
            string[,] answer = null;

            try
            {
                answer = ((DetectorGeneric)DeviceGenList[_adr]).GetExtDiagnosticInfo();
            }
            catch (Exception exc)
            {
            }

            return answer;
        }
        public int GetDeviceButtons(byte _adr)
        {
            int answer = 0;

            try
            {
                answer = ((DetectorGeneric)DeviceGenList[_adr]).GetButtons();
            }
            catch (Exception exc)
            {
            }

            return answer;
        }
        /// <summary>
        /// The state and info getters check the slot for null and return a fixed value, here
        /// st_UnConnect, but do not catch exceptions.
        /// </summary>
        public Enums.StateDevice GetStateDevice(byte _adr)
        {
            if (DeviceGenList[_adr] == null)
            {
                return Enums.StateDevice.st_UnConnect;
            }

            return ((DetectorGeneric)DeviceGenList[_adr]).GetState();
        }
        /// <summary>
        /// An empty slot returns the fixed not-connected text; otherwise State_2_String turns the
        /// state into text, honouring _caps.
        /// </summary>
        public string GetStateDeviceString(byte _adr, bool _caps)
        {
            if (DeviceGenList[_adr] == null)
            {
                return "Не подкл.";
            }

            return General.Device.State_2_String(((DetectorGeneric)DeviceGenList[_adr]).GetState(), _caps);
        }
        /// <summary>
        /// Returns Line, Priznak and Status, each multiplied by 0.1960784 and optionally rounded,
        /// using _led_on as the flag for all three reads. An empty slot returns three zeros. A raw
        /// 255 gives 49.999992, or 50 with round set.
        /// </summary>
        public double[] GetDeviceReqRound(byte _adr, bool round, bool _led_on)
        {
            double[] answers = new double[3];

            if (DeviceGenList[_adr] == null)
            {
                return answers;
            }

            int Line;
            int Priznak;
            int Status;

            if (_led_on)
            {
                 Line = ((DetectorGeneric)DeviceGenList[_adr]).GetLine(true);
                 Priznak = ((DetectorGeneric)DeviceGenList[_adr]).GetPriznak(true);
                 Status =((DetectorGeneric)DeviceGenList[_adr]).GetStatus(true);
            }
            else
            {
                 Line = ((DetectorGeneric)DeviceGenList[_adr]).GetLine(false);
                 Priznak = ((DetectorGeneric)DeviceGenList[_adr]).GetPriznak(false);
                 Status =((DetectorGeneric)DeviceGenList[_adr]).GetStatus(false);
            }

            answers[0] = (round) ? Math.Round(Line * 0.1960784) : Line * 0.1960784;
            answers[1] = (round) ? Math.Round(Priznak * 0.1960784) : Priznak * 0.1960784;
            answers[2] = (round) ? Math.Round(Status * 0.1960784) : Status * 0.1960784;

            return answers;
        }
        /// <summary>
        /// td_UnConnect marks an empty slot, distinct from the td_Unknow type of a device that
        /// answered.
        /// </summary>
        public Enums.TypeDevice GetDeviceType(byte _adr)
        {
            if (DeviceGenList[_adr] == null)
            {
                return Enums.TypeDevice.td_UnConnect;
            }

            return ((DetectorGeneric)DeviceGenList[_adr]).GetTypeDevice();
        }
        /// <summary>
        /// An empty slot returns 0, which UpdateDeviceList also accepts as a real revision, so this
        /// value alone does not show whether the slot is empty.
        /// </summary>
        public byte GetDeviceRevision(byte _adr)
        {
            if (DeviceGenList[_adr] == null)
            {
                return 0;
            }

            return ((DetectorGeneric)DeviceGenList[_adr]).GetRevision();
        }
        /// <summary>
        /// Firmware, serial and main info return null for an empty slot.
        /// </summary>
        internal string GetDeviceFirmware(byte _adr)
        {
            if (DeviceGenList[_adr] != null)
            {
                return (((DetectorGeneric)DeviceGenList[_adr]).GetFW());
            }
            return null;
        }
        internal string GetDeviceSerial(byte _adr)
        {
            if (DeviceGenList[_adr] != null)
            {
                return (((DetectorGeneric)DeviceGenList[_adr]).GetSN());
            }
            return null;
        }
        internal string GetMainInfo(byte _adr)
        {
            if (DeviceGenList[_adr] != null)
            {
                return (((DetectorGeneric)DeviceGenList[_adr]).GetMainInfo());
            }

            return null;
        }

        /// <summary>
        /// An empty slot reports no main dial.
        /// </summary>
        public bool IsHaveDialMain(byte _adr)
        {
            if (DeviceGenList[_adr] == null)
            {
                return false;
            }

            return (((DetectorGeneric)DeviceGenList[_adr]).IsHaveDialMain());
        }

        /// <summary>
        /// An empty slot gives 0 columns; the colour and value getters below give null and 0 in the
        /// same case.
        /// </summary>
        public int GetMainColumns(byte _adr)
        {
            if (DeviceGenList[_adr] != null)
            {
                return (((DetectorGeneric)DeviceGenList[_adr]).GetMainColumns());
            }

            return 0;
        }
        public int[] GetMainColors(byte _adr)
        {
            if (DeviceGenList[_adr] != null)
            {
                return (((DetectorGeneric)DeviceGenList[_adr]).GetMainColors());
            }
            return null;
        }
        public double GetMainValue(byte _adr)
        {
            if (DeviceGenList[_adr] != null)
            {
                return (((DetectorGeneric)DeviceGenList[_adr]).GetMainValue());
            }
            return 0;
        }
        #endregion

    }
}
