/*
 * Runs the polling service for one addressed device on the line and exposes the reads and writes
 * it uses. StartService takes Port_Mutex to switch the line type if needed. It then holds
 * Work_Mutex and loops between an init step, which reads the request reply, ID and EEPROM into the
 * DeviceGenList entry, and a normal step, which re-polls the device and applies queued commands.
 * Setter methods change shared fields (service_cmd, service_new_adr, service_eeprom,
 * led_state_flag, reset_flag), and the loop acts on them on its next pass. Each low-level read or
 * write sends a frame through StartTransaction with an expected reply length, then checks CRC and
 * the status byte.
 */
using System;
using System.Threading;
using IXBENEX.Droid;

namespace WelleMex
{
	public partial class Port
	{
		/// <summary>
		/// Blocks the calling thread for as long as in_work stays true. _adr is reassigned inside
		/// the loop after an address change or Re_Init, so later passes talk to the new address.
		/// </summary>
		public void StartService(byte _adr, byte _line)
		{
			// Seeds service_new_adr with the starting address, so a Re_Init or address write
			// queued without SetServiceNewAddress targets the same device.
			service_new_adr = _adr;
			bool err = false;
			try
			{
				// Waits at most 2000 ms for the port. On a timeout or an exception the method
				// returns without polling.
				if (Port_Mutex.WaitOne(2000) == false)
					return;
			}
			catch (Exception ex)
			{
				return;
			}
			// The line type is rewritten and saved under "LineType" only when it differs from
			// used_line. Commit makes the saved value persist.
			if (used_line != _line)
			{
				Write_IXBENEX_Line(_line);
				MainActivity.ConfigEditor.PutInt("LineType", _line);
				MainActivity.ConfigEditor.Commit();
			}
			try
			{
				// The port mutex covers only the line switch; the polling loop is guarded
				// separately by Work_Mutex.
				Port_Mutex.ReleaseMutex();
			}
			catch (Exception ex) { }
			try
			{
				if (Work_Mutex.WaitOne(2000) == false)
					err = true;
			}
			catch (Exception ex)
			{
				err = true;
			}
			if (err == false)
			{
				// The loop below repeats while in_work is true, so stopping it requires another
				// caller to clear the flag.
				in_work = true;
				TallaTix.Re_Get_ID_Var temp = new TallaTix.Re_Get_ID_Var(1);
				TallaTix.Re_Get_Ext_Req cnf_data = new TallaTix.Re_Get_Ext_Req();
				Enums.Err_port port_err = Enums.Err_port.Err_No;
				General.Limiting_Val_Sensor range = new General.Limiting_Val_Sensor();
				Enums.Service_step step = Enums.Service_step.StepInit;
				// Counts normal-step passes whose reply falls outside both range checks. It is
				// reset on init and on each successful ID read.
				int err_count = 0;
				do
				{
					// Start time of the pass, used at the end to pad the pass to timeout
					// milliseconds.
					DateTime dt = DateTime.UtcNow;
					switch (step)
					{
						// Init step. Pending commands are dropped, and the step only advances to
						// Step_Normal once the request, ID and EEPROM reads all succeed; otherwise
						// init repeats on the next pass.
						case Enums.Service_step.StepInit:
							service_cmd = 0;
							int event_data = 0;
							err_count = 0;
							// led_state_flag selects argument 3 instead of 2 for the request.
							if (led_state_flag)
								port_err = Read_Ext_Req_Dev(_adr, 0, 3, ref cnf_data);
							else
								port_err = Read_Ext_Req_Dev(_adr, 0, 2, ref cnf_data);
							// The entry is created from the reply if it is missing. UpdateLPS and
							// the Event_LPS_State bit are applied whatever port_err is.
							if (DeviceGenList[_adr] == null)
								DeviceGenList[_adr] = new Devices.DetectorGeneric(cnf_data);
							((Devices.DetectorGeneric)DeviceGenList[_adr]).UpdateLPS(cnf_data, false);
							event_data |= (int)Event_Data.Event_LPS_State;
							if (port_err == Enums.Err_port.Err_No)
							{
								// A reply counts as a responding device when Priznak or Status
								// passes the Limiting_Val_Sensor range checks. Only then is a
								// 1-byte ID read, followed by the EEPROM.
								if (range.IsRangeAnswerPr(cnf_data.Priznak) || range.IsRangeAnswerSt(cnf_data.Status))
								{
									port_err = Read_StID(_adr, 1);
									if (port_err == Enums.Err_port.Err_No)
									{
										UpdateDeviceList(ref DeviceGenList[_adr], false);
										event_data |= (int)Event_Data.Event_ID_Devices;
										port_err = Read_EEPROM(_adr);
										if (port_err == Enums.Err_port.Err_No)
										{
											event_data |= (int)Event_Data.Event_EEPROM;
											step = Enums.Service_step.Step_Normal;
										}
									}
								}
								else
									UpdateDeviceList(ref DeviceGenList[_adr], true);
							}
							// event_data tells the listener which stages finished. It is sent on
							// every init pass, including failed ones.
							SendMessageUp((int)Service_event.Service_State, _adr, event_data, null);
							break;
						// Normal step. It re-polls the device, then applies queued commands in a
						// fixed order: Re_Init, relay, reset, address write, EEPROM write,
						// autodetect, ID, EEPROM read-back, base device.
						case Enums.Service_step.Step_Normal:
							bool line_err = false;
							int ser_event_data = 0;
							if (led_state_flag)
								port_err = Read_Ext_Req_Dev(_adr, 0, 3, ref cnf_data);
							else
								port_err = Read_Ext_Req_Dev(_adr, 0, 2, ref cnf_data);
							((Devices.DetectorGeneric)DeviceGenList[_adr]).UpdateLPS(cnf_data, false);
							ser_event_data |= (int)Event_Data.Event_LPS_State;
							if (port_err == Enums.Err_port.Err_No)
							{
								if (range.IsRangeAnswerPr(cnf_data.Priznak) || range.IsRangeAnswerSt(cnf_data.Status))
								{
									// Re_Init switches to service_new_adr and restarts init. The
									// break leaves the switch, so the rest of this pass's commands
									// are skipped, while the LRC update and padding after the
									// switch still run.
									if ((service_cmd & (int)Enums.Service_cmd.Re_Init) != 0)
									{
										_adr = service_new_adr;
										step = Enums.Service_step.StepInit;
										break;
									}
									// After a relay change, an EEPROM re-read is flagged so it
									// happens later in this same pass.
									if (iso_rele_flag != 0)
									{
										Change_State_Rele(_adr, iso_rele_flag);
										iso_rele_flag= 0;
										service_cmd |= (int)Enums.Service_cmd.Update_EEPROM_Data;
									}
									// reset_flag is one-shot: it is cleared whatever Request_Reset
									// returns, and each result is reported as a user message.
									if (reset_flag == true)
									{
										switch (Request_Reset(_adr))
										{
											case Enums.Err_port.Err_Adr_Out_Range:
												SendMessageUp((int)Service_event.Error, _adr, 0, "Ошибка сброса извещателя, в линии присутствуют извещатели с нулевым адресом");
												break;
											case Enums.Err_port.Err_No:
												SendMessageUp((int)Service_event.Error, _adr, 0, "Компенсатор успешно сброшен");
												break;
											default:
												SendMessageUp((int)Service_event.Error, _adr, 0, "Ошибка сброса извещателя, проверьте пожалуйста его адрес. При необходимости обнулите и присвойте адрес в ручном режиме.");
												break;
										}
										reset_flag = false;
									}
									// Write_Address replaces service_cmd rather than OR-ing, so
									// other pending bits such as Write_EEPROM_Data are dropped.
									// The new address is probed first, and a valid answer there
									// means it is already in use.
									if ((service_cmd & (int)Enums.Service_cmd.Write_Address) != 0)
									{
										service_cmd = (int)Enums.Service_cmd.Update_EEPROM_Data;
										TallaTix.Re_Get_Ext_Req temp_cnf_data = new TallaTix.Re_Get_Ext_Req();
										port_err = Read_Ext_Req_Dev(service_new_adr, 0, 1, ref temp_cnf_data);
										if (port_err == Enums.Err_port.Err_No)
										{
											if (range.IsRangeAnswerPr(temp_cnf_data.Priznak) || range.IsRangeAnswerSt(temp_cnf_data.Status))
											{
												SendMessageUp((int)Service_event.Error, service_new_adr, 0, "Ошибка. Данный адрес уже занят");
											}
											else
											{
												bool eeprom_write_failed = false;
												// The EEPROM route is used when the device takes an
												// address only through EEPROM, or the target is
												// 0xFF, and its fragment type is known. Byte 0 of
												// the array given to SetServiceNewAddress is
												// overwritten in place with the new address.
												if (((Devices.DetectorGeneric)DeviceGenList[_adr]).IsWriteAdrOnlyByEEPROM() || service_new_adr == 0xFF)
												{
													if (((Devices.DetectorGeneric)DeviceGenList[_adr]).GetFragmentType() != Enums.Fragment_Type.FRAGMENT_UNKNOWN)
													{
														service_eeprom[0] = service_new_adr;
														port_err = WriteEEPROM(_adr, service_eeprom, false);
														if (port_err != Enums.Err_port.Err_No)
															eeprom_write_failed = true;
														else
														{
															// On success the old entry is discarded and the loop
															// re-inits at the new address.
															DeviceGenList[_adr] = null;
															_adr = service_new_adr;
															step = Enums.Service_step.StepInit;
															SendMessageUp((int)Service_event.Error, service_new_adr, 0, "Успех. Присвоен адрес " + service_new_adr.ToString());
															SendMessageUp((int)Service_event.Service_State, _adr, (int)Event_Data.Event_Wait, null);
															break;
														}
													}
												}
												// The direct address command runs when the EEPROM
												// route was not taken. A failed EEPROM write skips
												// it and goes straight to the check below.
												if (eeprom_write_failed == false)
												{
													port_err = WriteAdr(_adr, service_new_adr);
													if (port_err == Enums.Err_port.Err_No)
													{
														UpdateDeviceList(ref DeviceGenList[_adr], true);
														_adr = service_new_adr;
														step = Enums.Service_step.StepInit;
														SendMessageUp((int)Service_event.Error, service_new_adr, 0, "Успех. Присвоен адрес " + service_new_adr.ToString());
														SendMessageUp((int)Service_event.Service_State, _adr, (int)Event_Data.Event_Wait, null);
														// The pass is padded here before the break. The
														// padding after the switch then measures at least
														// timeout and does not sleep again.
														double t = (DateTime.UtcNow - dt).TotalMilliseconds;
														if (t < timeout)
															Thread.Sleep(timeout - (int)t);
														break;
													}
												}
												// After a failed write the new address is probed
												// again. A valid answer counts as success, so a
												// write whose confirmation was lost still moves the
												// loop to the new address.
												if (port_err != Enums.Err_port.Err_No)
												{
													port_err = Read_Ext_Req_Dev(service_new_adr, 0, 1, ref temp_cnf_data);
													if (port_err == Enums.Err_port.Err_No)
													{
														if (range.IsRangeAnswerPr(temp_cnf_data.Priznak) || range.IsRangeAnswerSt(temp_cnf_data.Status))
														{
															DeviceGenList[_adr] = null;
															_adr = service_new_adr;
															step = Enums.Service_step.StepInit;
															SendMessageUp((int)Service_event.Error, service_new_adr, 0, "Успех. Присвоен адрес " + service_new_adr.ToString());
															SendMessageUp((int)Service_event.Service_State, _adr, (int)Event_Data.Event_Wait, null);
															break;
														}
														else
															SendMessageUp((int)Service_event.Error, service_new_adr, 0, "Ошибка. Сбой присвоения адреса");
													}
												}
											}
										}
									}
									// On success the command becomes Update_EEPROM_Data, so the
									// data is read back later in this pass. On failure the bit
									// stays set and the write is retried next pass.
									if ((service_cmd & (int)Enums.Service_cmd.Write_EEPROM_Data) != 0)
									{
										port_err = WriteEEPROM(_adr, service_eeprom, false);
										if (port_err == Enums.Err_port.Err_No)
										{
											service_cmd = (int)Enums.Service_cmd.Update_EEPROM_Data;
											SendMessageUp((int)Service_event.Service_State, _adr, (int)Event_Data.Event_Write_EEPROM, null);
										}
									}
									if (((Devices.DetectorGeneric)DeviceGenList[_adr]).GetAutodetect() == true)
									{
										port_err = AutoDetect(_adr);
									}
									// The type is captured before the ID re-read. A different type
									// afterwards means another model answers at this address, so
									// the loop restarts init.
									Enums.TypeDevice last_type = ((Devices.DetectorGeneric)DeviceGenList[_adr]).GetTypeDevice();
									port_err = Read_StID(_adr, 0);
									if (port_err == Enums.Err_port.Err_No)
									{
										err_count = 0;
										if (((Devices.DetectorGeneric)DeviceGenList[_adr]).GetTypeDevice() != last_type)
											step = Enums.Service_step.StepInit;
										else
											ser_event_data |= (int)Event_Data.Event_ID_Devices;
									}
									// service_cmd is cleared as a whole only after a successful
									// read-back; otherwise the read is retried next pass.
									if ((service_cmd & (int)Enums.Service_cmd.Update_EEPROM_Data) != 0)
									{
										port_err = Read_EEPROM(_adr);
										if (port_err == Enums.Err_port.Err_No)
										{
											ser_event_data |= (int)Event_Data.Event_EEPROM;
											service_cmd = 0;
										}
									}
									// 255 or the device's own address means there is no separate
									// base device. Otherwise the base entry is created on first
									// sight with a 1-byte ID, and its ID is then read every pass
									// and copied into this device.
									byte base_adr = (byte)((Devices.DetectorGeneric)DeviceGenList[_adr]).GetBaseAddress();
									if (base_adr != _adr && base_adr != 255)
									{
										if (DeviceGenList[base_adr] == null)
										{
											TallaTix.Re_Get_Ext_Req temp_cnf_data = new TallaTix.Re_Get_Ext_Req();
											port_err = Read_Ext_Req_Dev(base_adr, 0, 1, ref temp_cnf_data);
											DeviceGenList[base_adr] = new Devices.DetectorGeneric(temp_cnf_data);
											port_err = Read_StID(base_adr, 1);
											if (port_err == Enums.Err_port.Err_No)
												UpdateDeviceList(ref DeviceGenList[base_adr], false);
										}
										port_err = Read_StID(base_adr, 0);
										((Devices.DetectorGeneric)DeviceGenList[_adr]).SetBaseStID(((Devices.DetectorGeneric)DeviceGenList[base_adr]).GetStID());
										if (port_err == Enums.Err_port.Err_No)
										{
											ser_event_data |= (int)Event_Data.Event_BaseID_Devices;
										}
									}
								}
								else
								{
									// An out-of-range answer queues an EEPROM re-read and counts
									// toward the two-strike return to init.
									service_cmd |= (int)Enums.Service_cmd.Update_EEPROM_Data;
									err_count++;
								}
							}
							else
								line_err = true;
							if (ser_event_data != 0)
								SendMessageUp((int)Service_event.Service_State, _adr, ser_event_data, null);
							// A failed request drops to init at once. Two out-of-range passes do
							// the same: the first sets err_count to 1, the second to 2, and the
							// loop re-inits.
							if (line_err == true || err_count >= 2)
							{
								SendMessageUp((int)Service_event.Service_State, _adr, (int)Event_Data.Event_Wait, null);
								step = Enums.Service_step.StepInit;
							}
							break;

					}
					// port_err holds the result of the last call made in this pass, for example
					// the base ID read, and decides whether Request_Update_R and Event_LRC follow.
					if (port_err == Enums.Err_port.Err_No)
					{
						Request_Update_R();
						SendMessageUp((int)Service_event.Service_State, _adr, (int)Event_Data.Event_LRC, null);
					}
					// Padding to the cycle length: if timeout were 300 and the pass took 120 ms,
					// the thread sleeps 180 ms.
					double time = (DateTime.UtcNow - dt).TotalMilliseconds;
					if (time < timeout)
						Thread.Sleep(timeout - (int)time);
				}
				while (in_work == true);
			}
			try
			{
				Work_Mutex.ReleaseMutex();
			}
			catch (Exception ex) { }
		}

		/// <summary>
		/// Stores the array reference rather than a copy. The loop reads both fields when
		/// Write_Address or Write_EEPROM_Data is set.
		/// </summary>
		public void SetServiceNewAddress(byte _new_adr, byte[] _eeprom)
		{
			service_new_adr = _new_adr;
			service_eeprom = _eeprom;
		}

		/// <summary>
		/// Bits are OR-ed, so several commands can be queued at once. The loop clears them by
		/// assignment once handled.
		/// </summary>
		public void SetServiceCMD(Enums.Service_cmd cmd)
		{
			service_cmd |= (int)cmd;
		}

		public bool GetLEDstate()
		{
			return led_state_flag;
		}

		/// <summary>
		/// Turning the LED off queues an EEPROM re-read on the next normal pass.
		/// </summary>
		public void SetLEDstate(bool _enable)
		{
			led_state_flag = _enable;
			if (_enable == false)
				service_cmd |= (int)Enums.Service_cmd.Update_EEPROM_Data;
		}

		/// <summary>
		/// Setting true arms the one-shot reset the loop performs on its next responding pass.
		/// Clearing it also ORs the Reset bit into service_cmd.
		/// </summary>
		public void SetReset(bool _enable)
		{
			reset_flag = _enable;
			if (_enable == false)
				service_cmd |= (int)Enums.Service_cmd.Reset;
		}

		/// <summary>
		/// Picks the frame type from the device's EEPROM write type and builds the frame from the
		/// service_eeprom field. A write type matching no case sends nothing and returns Err_No.
		/// </summary>
		public Enums.Err_port WriteEEPROM(byte _adr, byte[] _data, bool _address)
		{
			Enums.Err_port err = Enums.Err_port.Err_No;
			int data_size = ((Devices.DetectorGeneric)DeviceGenList[_adr]).GetEEPROM().Length;
			Enums.EEPROM_cmd temp = ((Devices.DetectorGeneric)DeviceGenList[_adr]).GetEEPROMWriteType();
			switch (temp)
			{
				case Enums.EEPROM_cmd.WRITE_EEPROM_4:
					{
						TallaTix.Write_EEPROM write_data = new TallaTix.Write_EEPROM(_adr, service_eeprom);
						err = Write_EEPROM(_adr, write_data);
					}
					break;
				case Enums.EEPROM_cmd.WRITE_EEPROM_6:
					{
						TallaTix.Write_Full_EEPROM write_data = new TallaTix.Write_Full_EEPROM(_adr, service_eeprom);
						err = Write_Full_EEPROM(_adr, write_data);
					}
					break;
				case Enums.EEPROM_cmd.WRITE_EEPROM_6_CRC:
					{
						TallaTix.Write_Full_EEPROM_CRC write_data = new TallaTix.Write_Full_EEPROM_CRC(_adr, service_eeprom);
						err = Write_Full_EEPROM_CRC(_adr, write_data);
					}
					break;
				case Enums.EEPROM_cmd.WRITE_EEPROM_X_CRC:
					{
						TallaTix.Write_EEPROM_Var_CRC write_data = new TallaTix.Write_EEPROM_Var_CRC(_adr, service_eeprom);
						// Only this variable-length frame has its CRC computed explicitly before
						// sending.
						write_data.Update_CRC();
						err = Write_EEPROM_Var_Dev(_adr, write_data);
					}
					break;
			}
			return err;
		}

		/// <summary>
		/// Single attempt with no retry: it rejects an out-of-range device address or B1, expects a
		/// 5-byte reply, then checks CRC and requires status 0.
		/// </summary>
		public Enums.Err_port Write_Full_EEPROM_CRC(byte Adr, TallaTix.Write_Full_EEPROM_CRC Data)
		{
			if (Adr > MAX_ADR_DEV || Data.B1 > MAX_ADR_DEV)
				return Enums.Err_port.Err_Adr_Out_Range;
			byte[] rbuf;
			Enums.Err_port err = StartTransaction((Byte[])Data, out rbuf, 5);
			if (err == Enums.Err_port.Err_No)
			{
				TallaTix.Re_Write_Full_EEPROM_CRC cnf_data = (TallaTix.Re_Write_Full_EEPROM_CRC)rbuf;
				if (cnf_data.Check_CRC())
				{
					if (cnf_data.Status == 0x00)
						return Enums.Err_port.Err_No;
					else
						return Enums.Err_port.Err_Status;
				}
				else
					err = Enums.Err_port.Err_CRC;
			}
			return err;
		}

		/// <summary>
		/// Data[0] is checked against MAX_ADR_DEV because byte 0 of the EEPROM image holds the
		/// device address, as the address-write path sets it.
		/// </summary>
		public Enums.Err_port Write_EEPROM_Var_Dev(byte Adr, TallaTix.Write_EEPROM_Var_CRC Data)
		{
			if (Adr > MAX_ADR_DEV || Data.Data[0] > MAX_ADR_DEV)
				return Enums.Err_port.Err_Adr_Out_Range;
			byte[] rbuf;
			Enums.Err_port err = StartTransaction((Byte[])Data, out rbuf, 5);
			if (err == Enums.Err_port.Err_No)
			{
				TallaTix.Re_Write_EEPROM_Var cnf_data = (TallaTix.Re_Write_EEPROM_Var)rbuf;
				if (cnf_data.Check_CRC())
				{
					if (cnf_data.Status == 0x00)
						return Enums.Err_port.Err_No;
					else
						return Enums.Err_port.Err_Status;
				}
				else
					err = Enums.Err_port.Err_CRC;
			}
			return err;
		}

		/// <summary>
		/// Same pattern as the CRC variant: a range check, one 5-byte transaction, then a CRC and
		/// status check.
		/// </summary>
		public Enums.Err_port Write_Full_EEPROM(byte Adr, TallaTix.Write_Full_EEPROM Data)
		{
			if (Adr > MAX_ADR_DEV || Data.B1 > MAX_ADR_DEV)
				return Enums.Err_port.Err_Adr_Out_Range;
			byte[] rbuf;
			Enums.Err_port err = StartTransaction((Byte[])Data, out rbuf, 5);
			if (err == Enums.Err_port.Err_No)
			{
				TallaTix.Re_Write_Full_EEPROM cnf_data = (TallaTix.Re_Write_Full_EEPROM)rbuf;
				if (cnf_data.Check_CRC())
				{
					if (cnf_data.Status == 0x00)
						return Enums.Err_port.Err_No;
					else
						return Enums.Err_port.Err_Status;
				}
				else
					err = Enums.Err_port.Err_CRC;
			}
			return err;
		}

		/// <summary>
		/// Single 5-byte transaction. A nonzero status gives Err_Status and a bad CRC gives
		/// Err_CRC.
		/// </summary>
		public Enums.Err_port Write_EEPROM(byte Adr, TallaTix.Write_EEPROM Data)
		{
			TallaTix.Re_Write_EEPROM cnf_data = new TallaTix.Re_Write_EEPROM();
			if (Adr > MAX_ADR_DEV || Data.B1 > MAX_ADR_DEV)
				return Enums.Err_port.Err_Adr_Out_Range;
			byte[] rbuf;
			Enums.Err_port err = StartTransaction((Byte[])Data, out rbuf, 5);
			if (err == Enums.Err_port.Err_No)
			{
				cnf_data = (TallaTix.Re_Write_EEPROM)rbuf;
				if (cnf_data.Check_CRC())
				{
					if (cnf_data.Status == 0x00) 
						return Enums.Err_port.Err_No;
					else
						return Enums.Err_port.Err_Status;
				}
				else
					err = Enums.Err_port.Err_CRC;
			}
			return err;
		}

		/// <summary>
		/// Dispatches on the device's EEPROM read type, stores the bytes in the entry and refreshes
		/// it with UpdEEPROM. An unmatched type returns Err_No without reading.
		/// </summary>
		public Enums.Err_port Read_EEPROM(byte _adr)
		{
			Enums.Err_port err = Enums.Err_port.Err_No;
			Enums.EEPROM_cmd temp = ((Devices.DetectorGeneric)DeviceGenList[_adr]).GetEEPROMReadType();
			switch (temp)
			{
				case Enums.EEPROM_cmd.READ_EEPROM_4:
					TallaTix.Re_Get_EEPROM cnf_ee_data = new TallaTix.Re_Get_EEPROM(0);
					err = Read_EEPROM_Dev(_adr, ref cnf_ee_data);
					if (err == Enums.Err_port.Err_No)
					{
						((Devices.DetectorGeneric)DeviceGenList[_adr]).UpdateEEPROM(cnf_ee_data.B);
						UpdateEEPROM(_adr);
					}
					break;
				case Enums.EEPROM_cmd.READ_EEPROM_6:
					TallaTix.Re_Get_Full_EEPROM cnf_ee_full_data = new TallaTix.Re_Get_Full_EEPROM(0);
					err = Read_EEPROM_Dev_Full(_adr, ref cnf_ee_full_data);
					if (err == Enums.Err_port.Err_No)
					{
						((Devices.DetectorGeneric)DeviceGenList[_adr]).UpdateEEPROM(cnf_ee_full_data.B);
						UpdateEEPROM(_adr);
					}
					break;
				case Enums.EEPROM_cmd.READ_EEPROM_x:
					// The read size is the length of the EEPROM image the entry already holds.
					int data_size = ((Devices.DetectorGeneric)DeviceGenList[_adr]).GetEEPROM().Length;
					TallaTix.Re_Get_EEPROM_Var cnf_ee_var_data = new TallaTix.Re_Get_EEPROM_Var();
					err = Read_EEPROM_Dev_Var(_adr, (byte)data_size, ref cnf_ee_var_data);
					if (err == Enums.Err_port.Err_No)
					{
						((Devices.DetectorGeneric)DeviceGenList[_adr]).UpdateEEPROM(cnf_ee_var_data.B);
						UpdateEEPROM(_adr);
						// A byte 0 that differs from the polled address means the device now
						// reports another address. The service is moved there through Re_Init.
						if (cnf_ee_var_data.B[0] != _adr)
						{
							service_new_adr = cnf_ee_var_data.B[0];
							SetServiceCMD(Enums.Service_cmd.Re_Init);
							SendMessageUp((int)Service_event.Service_State, cnf_ee_var_data.B[0], (int)Event_Data.Event_Wait, null);
						}
					}
					break;
			}
			return err;
		}

		/// <summary>
		/// Up to three attempts with a 9-byte reply. Transport and CRC errors are retried, while a
		/// received status returns at once. After three failures the last error is returned.
		/// </summary>
		public Enums.Err_port Read_EEPROM_Dev(byte Adr, ref TallaTix.Re_Get_EEPROM Data)
		{
			int i = 0;
			TallaTix.Get_EEPROM cnf_data = new TallaTix.Get_EEPROM(Adr);
			Enums.Err_port err = Enums.Err_port.Err_No;
			if (Adr > MAX_ADR_DEV)
				return Enums.Err_port.Err_Adr_Out_Range;
			do
			{
				byte[] rbuf;
				err = StartTransaction((Byte[])cnf_data, out rbuf, 9);
				if (err == Enums.Err_port.Err_No)
				{
					Data = (TallaTix.Re_Get_EEPROM)rbuf;
					if (Data.Check_CRC())
					{
						if (Data.Status == 0x00)
							return Enums.Err_port.Err_No;
						else
							return Enums.Err_port.Err_Status;
					}
					else
						err = Enums.Err_port.Err_CRC;
				}
				i++;
			} while (i < 3);
			return err;
		}

		/// <summary>
		/// Same retry pattern as Read_EEPROM_Dev, with an 11-byte reply.
		/// </summary>
		public Enums.Err_port Read_EEPROM_Dev_Full(byte Adr, ref TallaTix.Re_Get_Full_EEPROM Data)
		{
			int i = 0;
			TallaTix.Get_Full_EEPROM cnf_data = new TallaTix.Get_Full_EEPROM(Adr);
			if (Adr > MAX_ADR_DEV)
				return Enums.Err_port.Err_Adr_Out_Range;
			Enums.Err_port err;
			do
			{
				byte[] rbuf;
				err = StartTransaction((Byte[])cnf_data, out rbuf, 11);
				if (err == Enums.Err_port.Err_No)
				{
					Data = (TallaTix.Re_Get_Full_EEPROM)rbuf;
					if (Data.Check_CRC())
					{
						if (Data.Status == 0x00)
							return Enums.Err_port.Err_No;
						else
							return Enums.Err_port.Err_Status;
					}
					else
						err = Enums.Err_port.Err_CRC;
				}
				i++;
			} while (i < 3);
			return err;
		}

		/// <summary>
		/// The expected reply is 6 bytes plus the data size, so a 16-byte read expects 22 bytes. Up
		/// to three attempts are made.
		/// </summary>
		public Enums.Err_port Read_EEPROM_Dev_Var(byte Adr, byte size, ref TallaTix.Re_Get_EEPROM_Var Data)
		{
			int i = 0;
			TallaTix.Get_EEPROM_Var cnf_data = new TallaTix.Get_EEPROM_Var(Adr, size);
			Enums.Err_port err = Enums.Err_port.Err_No;
			if (Adr > MAX_ADR_DEV)
				return Enums.Err_port.Err_Adr_Out_Range;
			do
			{
				byte[] rbuf;
				err = StartTransaction((Byte[])cnf_data, out rbuf, 6 + size);
				if (err == Enums.Err_port.Err_No)
				{
					Data = (TallaTix.Re_Get_EEPROM_Var)rbuf;
					if (Data.Check_CRC())
					{
						if (Data.Status == 0x00)
							return Enums.Err_port.Err_No;
						else
							return Enums.Err_port.Err_Status;
					}
					else
						err = Enums.Err_port.Err_CRC;
				}
				i++;
			} while (i < 3);
			return err;
		}

		public void UpdateEEPROM(byte _adr)
		{
			((Devices.DetectorGeneric)DeviceGenList[_adr]).UpdEEPROM();
		}

		/// <summary>
		/// Returns null when no entry exists for the address.
		/// </summary>
		public byte[] GetEEPROM(byte _adr)
		{
			if (DeviceGenList[_adr] == null)
				return null;
			return ((Devices.DetectorGeneric)DeviceGenList[_adr]).GetEEPROM();
		}

		/// <summary>
		/// Creates an entry from the address if it is missing. A nonzero _size forces a variable
		/// read of that many bytes, as init does with 1; otherwise the read type decides.
		/// </summary>
		public Enums.Err_port Read_StID(byte _adr, byte _size)
		{
			Enums.Err_port err = Enums.Err_port.Err_No;
			if (DeviceGenList[_adr] == null)
				DeviceGenList[_adr] = new Devices.DetectorGeneric(_adr);
			Enums.StID_cmd temp = ((Devices.DetectorGeneric)DeviceGenList[_adr]).GetStIDReadType();

			if (_size != 0)
			{
				TallaTix.Re_Get_ID_Var cnf_id_var_data = new TallaTix.Re_Get_ID_Var((byte)_size);
				err = Read_Id_Dev_Var(_adr, _size, ref cnf_id_var_data);
				if (err == Enums.Err_port.Err_No)
				{
					((Devices.DetectorGeneric)DeviceGenList[_adr]).UpdateStID(cnf_id_var_data.ID);
					UpdateID(_adr);
				}
				return err;
			}
			switch (temp)
			{
				case Enums.StID_cmd.READ_STID_4:
					{
						TallaTix.Re_Get_ID cnf_id_data = new TallaTix.Re_Get_ID(0);
						err = Read_Id_Dev(_adr, ref cnf_id_data);
						if (err == Enums.Err_port.Err_No)
						{
							((Devices.DetectorGeneric)DeviceGenList[_adr]).UpdateStID(cnf_id_data.ID);
							UpdateID(_adr);
						}
					}
					break;
				case Enums.StID_cmd.READ_STID_x:
					// The length of the stored ID sets the read size. A length of zero skips the
					// read and returns Err_No.
					int id_size = ((Devices.DetectorGeneric)DeviceGenList[_adr]).GetStID().Length;
					if (id_size != 0)
					{
						TallaTix.Re_Get_ID_Var cnf_id_var_data = new TallaTix.Re_Get_ID_Var(id_size);
						err = Read_Id_Dev_Var(_adr, (byte)id_size, ref cnf_id_var_data);
						if (err == Enums.Err_port.Err_No)
						{
							((Devices.DetectorGeneric)DeviceGenList[_adr]).UpdateStID(cnf_id_var_data.ID);
							UpdateID(_adr);
						}
					}
					break;
			}
			return err;
		}

		/// <summary>
		/// Run_aru precedes each of up to three attempts. The reply is 9 bytes, with the same CRC
		/// and status handling as the EEPROM reads.
		/// </summary>
		public Enums.Err_port Read_Id_Dev(byte _adr, ref TallaTix.Re_Get_ID Data)
		{
			int i = 0;
			TallaTix.Get_ID cnf_data = new TallaTix.Get_ID(_adr);
			if (_adr > MAX_ADR_DEV)
				return Enums.Err_port.Err_Adr_Out_Range;
			Enums.Err_port err;
			do
			{
				Run_aru(_adr);
				byte[] rbuf;
				err = StartTransaction((Byte[])cnf_data, out rbuf, 9);
				if (err == Enums.Err_port.Err_No)
				{
					Data = (TallaTix.Re_Get_ID)rbuf;
					if (Data.Check_CRC())
					{
						if (Data.Status == 0x00)
							return Enums.Err_port.Err_No;
						else
							return Enums.Err_port.Err_Status;
					}
					else
						err = Enums.Err_port.Err_CRC;
				}
				i++;
			} while (i < 3);
			return err;
		}

		/// <summary>
		/// The address is checked before the request is built. Each attempt expects 6 plus size
		/// bytes, so a 1-byte ID expects 7.
		/// </summary>
		public Enums.Err_port Read_Id_Dev_Var(byte _adr, byte size, ref TallaTix.Re_Get_ID_Var Data)
		{
			if (_adr > MAX_ADR_DEV)
				return Enums.Err_port.Err_Adr_Out_Range;
			int i = 0;
			TallaTix.Get_ID_Var cnf_data = new TallaTix.Get_ID_Var(_adr, size);
			Enums.Err_port err;
			do
			{
				Run_aru(_adr);
				byte[] rbuf;
				err = StartTransaction((Byte[])cnf_data, out rbuf, 6 + size);
				if (err == Enums.Err_port.Err_No)
				{
					Data = (TallaTix.Re_Get_ID_Var)rbuf;
					if (Data.Check_CRC())
					{
						if (Data.Status == 0x00)
							return Enums.Err_port.Err_No;
						else
							return Enums.Err_port.Err_Status;
					}
					else
						err = Enums.Err_port.Err_CRC;
				}
				i++;
			} while (i < 3);
			return err;
		}

		public byte[] GetStID(byte _adr)
		{
			if (DeviceGenList[_adr] == null)
				return null;
			return ((Devices.DetectorGeneric)DeviceGenList[_adr]).GetStID();
		}

		/// <summary>
		/// Returns -1 when no entry exists for the address. Otherwise it returns the base address
		/// the entry reports, where 255 means none.
		/// </summary>
		public int GetDeviceBaseAddress(byte _adr)
		{
			if (DeviceGenList[_adr] == null)
				return -1;
			return ((Devices.DetectorGeneric)DeviceGenList[_adr]).GetBaseAddress();
		}
		public void UpdateID(byte _adr)
		{
			((Devices.DetectorGeneric)DeviceGenList[_adr]).UpdStID();
		}
	}
}
