/*
 * Builds a device object for one detector kind from a generic one, copying its identity fields and
 * fixed-size copies of its status (stID) and EEPROM bytes, then setting fixed capabilities and the
 * main diagnostic display layout. When new status bytes arrive, UpdStID reads a temperature and
 * recomputes the error flags, the main gauge and the diagnostic text table. UpdEEPROM recomputes
 * only the errors and the table. Both paths read the shared stID and EEPROM arrays, and bits 4–7
 * of EEPROM[3] decide which of four outputs are checked and shown.
 */
using System;
using Android.Util;

using Enums;

namespace Devices
{
	class BSA_0x0C_0x0D : DetectorGeneric
	{
		public BSA_0x0C_0x0D (DetectorGeneric _data)
		{
			Address = _data.GetAddress ();
			Type = _data.GetTypeDevice ();
			Revision = _data.GetRevision ();
			State = _data.GetState ();
			Line = _data.GetLine (false);

			Priznak = _data.GetPriznak (false);

			Status = _data.GetStatus (false);
			// The copies below are truncated or zero-padded, so stID always has 9 bytes and EEPROM
			// always has 6. A 4-byte source leaves the rest zero, a longer one loses its extra
			// bytes, and a null source leaves the array all zero. This fixed size lets later
			// methods index up to stID[8] and EEPROM[4] without length checks.
			EEPROM = new byte[6];
			stID = new byte[9];
			byte[] _stid = _data.GetStID ();
			if (_stid != null)
				for (int i = 0; i < _stid.Length; i++)
					if (i < stID.Length) stID [i] = _stid [i];
			_stid = _data.GetEEPROM ();
			if (_stid != null)
				for (int i = 0; i < _stid.Length; i++)
					if (i < EEPROM.Length) EEPROM [i] = _stid [i];

			fragment_type = Fragment_Type.FRAGMENT_BSA_0x0C_0x0D;
			write_eeprom_type = EEPROM_cmd.WRITE_EEPROM_6_CRC;
			read_eeprom_type = EEPROM_cmd.READ_EEPROM_x;
			read_id_type = StID_cmd.READ_STID_x;
			name_full = "Блок сопряжения";
			name_small = "БСА";
			name = "БС";

			buttons = 11;
			address_range = 4;
			haveIsolator = true;
			// Serial number and firmware flags are set here only from revision 13 up; lower
			// revisions do not set them in this constructor.
			if (Revision >= 13)
			{
				haveSerial = true;
				haveFW = true;
			}

			haveDiagMain = true;
			DiagMainNumsColumn = 4;
			// Six params but five strings per string array: UpdGraficInfo fills params indices 0–5
			// and string indices 0–4.
			DiagMainParams = new float[6];
			DiagMainNameString = new string[3] { "U", "U, RAW", "U, В" };
			DiagMainParamsString = new string[5] { "", "", "", "", "" };
			DiagMainParamsSourceString = new string[5] { "", "", "", "", "" };
			DiagMainPoints = new bool[6] { false, false, false, false, false, false };
		}

		/// <summary>
		/// Errors and the table both depend on the output-enable bits in EEPROM[3], so both are
		/// redone; the gauge is not redrawn here.
		/// </summary>
		public void UpdEEPROM ()
		{
			UpdErrors ();
			GetDiagnosticData ();
		}

		public void UpdStID ()
		{
			if (stID != null)
			{
				// Byte 5 of the status holds the temperature; the same byte feeds the temperature
				// row in the table.
				Temperature = stID [5];
				UpdErrors ();
				UpdGraficInfo ();
				GetDiagnosticData ();
			}
		}

		/// <summary>
		/// Rebuilds error_main and error_ext from zero on each call. Each output enabled by
		/// EEPROM[3] bits 4–7 has a 2-bit code in stID[2] (bits 0–1, 2–3, 4–5, 6–7). Code 0 goes to
		/// a separate power mask, and codes 1–3 set distinct error_ext bits. Example:
		/// EEPROM[3]=0x10 and stID[2]=0x02 check only the first output, whose code 2 sets error_ext
		/// bit 0x08.
		/// </summary>
		public void UpdErrors ()
		{
			if (stID == null) return;
			error_main = 0;
			error_ext = 0;
			// The power mask is merged only at the end, so code-0 conditions do not trigger the
			// 0x80 or 0x10 summary bits in error_main.
			int error_ext_power = 0;

			error_ext |= (stID [1] & 0x01) == 0 ? 0 : 1;
			if ((EEPROM [3] >> 4 & 0x01) != 0)
				switch (stID [2] & 0x03)
				{
					case 0:
						error_ext_power |= 0x02;
						break;
					case 1:
						error_ext |= 0x10;
						break;
					case 2:
						error_ext |= 0x08;
						break;
					case 3:
						error_ext |= 0x04;
						break;
					default:
						error_ext |= 0x10;
						break;
				}
			if ((EEPROM [3] >> 5 & 0x01) != 0)
				switch (stID [2] >> 2 & 0x03)
				{
					case 0:
						error_ext_power |= 0x20;
						break;
					case 1:
						error_ext |= 0x100;
						break;
					case 2:
						error_ext |= 0x80;
						break;
					case 3:
						error_ext |= 0x40;
						break;
					default:
						error_ext |= 0x100;
						break;
				}
			if ((EEPROM [3] >> 6 & 0x01) != 0)
				switch (stID [2] >> 4 & 0x03)
				{
					case 0:
						error_ext_power |= 0x200;
						break;
					case 1:
						error_ext |= 0x1000;
						break;
					case 2:
						error_ext |= 0x0800;
						break;
					case 3:
						error_ext |= 0x0400;
						break;
					default:
						error_ext |= 0x1000;
						break;
				}
			if ((EEPROM [3] >> 7 & 0x01) != 0)
				switch (stID [2] >> 6 & 0x03)
				{
					case 0:
						error_ext_power |= 0x2000;
						break;
					case 1:
						error_ext |= 0x10000;
						break;
					case 2:
						error_ext |= 0x8000;
						break;
					case 3:
						error_ext |= 0x4000;
						break;
					default:
						error_ext |= 0x10000;
						break;
				}
			if (stID != null && stID.Length > 1)
			{
				// stID[1] bits 2 and 3 map to error_main 1 and 2 only with an isolator; bit 4 maps
				// to 4 either way.
				if (IsHaveIsolator ())
				{
					error_main |= (stID [1] >> 2 & 0x01) == 0 ? 0 : 1;
					error_main |= (stID [1] >> 3 & 0x01) == 0 ? 0 : 2;
				}
				error_main |= (stID [1] >> 4 & 0x01) == 0 ? 0 : 4;
				error_main |= error_ext == 0 ? 0 : 0x80;
			}
			// In normal state, any non-power error also raises error_main bit 0x10.
			if (State == StateDevice.st_Normal && error_ext != 0) error_main |= 0x10;
			error_ext |= error_ext_power;
		}

		/// <summary>
		/// Fills the main gauge from stID[4], shown both as volts and as the raw number, on a 0–255
		/// raw scale labelled 0 to 3,3. Params 3 and 4 place EEPROM[4] and EEPROM[2] on that scale,
		/// and their labels come from Get_SettingValue_0_27 with one decimal.
		/// </summary>
		public void UpdGraficInfo ()
		{
			DiagMainNumsColumn = 4;

			DiagMainColors [0] = 2;
			DiagMainColors [1] = 0;
			DiagMainColors [2] = 1;
			DiagMainColors [3] = 2;

			int stid_pos = 4;

			DiagMainValue = stID [(int)stid_pos];
			DiagMainValueSource = stID [(int)stid_pos];

			DiagMainValueString2 = General.Device.GetConvertValue (DiagMainValue, 0, Convert_Type.VOLT, false, false);
			DiagMainValueString = DiagMainValueSource.ToString ();

			DiagMainParams [0] = 0;
			DiagMainParams [1] = 255;
			DiagMainParams [2] = (float)System.Convert.ToDouble (General.Device.GetConvertValue (stid_pos, 0, Convert_Type.RANGE_0_27_3V, false, false));
			DiagMainParams [3] = (float)System.Convert.ToDouble (General.Device.GetConvertValue (EEPROM [4], 0, Convert_Type.RANGE_0_27_3V, false, false));
			DiagMainParams [4] = (float)System.Convert.ToDouble (General.Device.GetConvertValue (EEPROM [2], 0, Convert_Type.RANGE_0_27_3V, false, false));
			DiagMainParams [5] = 0;

			DiagMainParamsString [0] = "0";
			DiagMainParamsString [1] = "3,3";
			DiagMainParamsString [2] = General.Device.Get_SettingValue_0_27 (stid_pos, false).ToString ("0.0");
			DiagMainParamsString [3] = General.Device.Get_SettingValue_0_27 (EEPROM [4], false).ToString ("0.0");
			DiagMainParamsString [4] = General.Device.Get_SettingValue_0_27 (EEPROM [2], false).ToString ("0.0");

			DiagMainParamsSourceString [0] = "0";
			DiagMainParamsSourceString [1] = "255";
			DiagMainParamsSourceString [2] = General.Device.GetConvertValue (stid_pos, 0, Convert_Type.RANGE_0_27_3V, false, false);
			DiagMainParamsSourceString [3] = General.Device.GetConvertValue (EEPROM [4], 0, Convert_Type.RANGE_0_27_3V, false, false);
			DiagMainParamsSourceString [4] = General.Device.GetConvertValue (EEPROM [2], 0, Convert_Type.RANGE_0_27_3V, false, false);
		}

		/// <summary>
		/// Writes rows only for revision 12 or later and types other than td_BSA_V; otherwise the
		/// table is left untouched. Columns are name, converted value, raw decimal, then three
		/// blanks. Outputs 1–4 read stID[4], [6], [7] and [8], skipping byte 5, which holds
		/// temperature. Each disabled output still gets an "off" row, so exactly five rows are
		/// written. Example: EEPROM[3]=0x30 gives voltages for outputs 1–2, "off" for outputs 3–4,
		/// then temperature.
		/// </summary>
		void GetDiagnosticData ()
		{
			int i = 0;
			if (Type != TypeDevice.td_BSA_V && Revision >= 12)
			{
				if ((EEPROM [3] >> 4 & 0x01) != 0)
				{
					diag_list_txt [i, 0] = StringNames.u + StringNames.Out1;
					diag_list_txt [i, 1] = General.Device.GetConvertValue (stID [4], 0, Convert_Type.VOLT, false, true);
					diag_list_txt [i, 2] = stID [4].ToString ("D");
					diag_list_txt [i, 3] = "";
					diag_list_txt [i, 4] = "";
					diag_list_txt [i++, 5] = "";
				} else
				{
					diag_list_txt [i, 0] = StringNames.Out1;
					diag_list_txt [i, 1] = StringNames.off;
					diag_list_txt [i, 2] = StringNames.off;
					diag_list_txt [i, 3] = "";
					diag_list_txt [i, 4] = "";
					diag_list_txt [i++, 5] = "";
				}
				if ((EEPROM [3] >> 5 & 0x01) != 0)
				{
					diag_list_txt [i, 0] = StringNames.u + StringNames.Out2;
					diag_list_txt [i, 1] = General.Device.GetConvertValue (stID [6], 0, Convert_Type.VOLT, false, true);
					diag_list_txt [i, 2] = stID [6].ToString ("D");
					diag_list_txt [i, 3] = "";
					diag_list_txt [i, 4] = "";
					diag_list_txt [i++, 5] = "";
				} else
				{
					diag_list_txt [i, 0] = StringNames.Out2;
					diag_list_txt [i, 1] = StringNames.off;
					diag_list_txt [i, 2] = StringNames.off;
					diag_list_txt [i, 3] = "";
					diag_list_txt [i, 4] = "";
					diag_list_txt [i++, 5] = "";
				}
				if ((EEPROM [3] >> 6 & 0x01) != 0)
				{
					diag_list_txt [i, 0] = StringNames.u + StringNames.Out3;
					diag_list_txt [i, 1] = General.Device.GetConvertValue (stID [7], 0, Convert_Type.VOLT, false, true);
					diag_list_txt [i, 2] = stID [7].ToString ("D");
					diag_list_txt [i, 3] = "";
					diag_list_txt [i, 4] = "";
					diag_list_txt [i++, 5] = "";
				} else
				{
					diag_list_txt [i, 0] = StringNames.Out3;
					diag_list_txt [i, 1] = StringNames.off;
					diag_list_txt [i, 2] = StringNames.off;
					diag_list_txt [i, 3] = "";
					diag_list_txt [i, 4] = "";
					diag_list_txt [i++, 5] = "";
				}
				if ((EEPROM [3] >> 7 & 0x01) != 0)
				{
					diag_list_txt [i, 0] = StringNames.u + StringNames.Out4;
					diag_list_txt [i, 1] = General.Device.GetConvertValue (stID [8], 0, Convert_Type.VOLT, false, true);
					diag_list_txt [i, 2] = stID [8].ToString ("D");
					diag_list_txt [i, 3] = "";
					diag_list_txt [i, 4] = "";
					diag_list_txt [i++, 5] = "";
				} else
				{
					diag_list_txt [i, 0] = StringNames.Out4;
					diag_list_txt [i, 1] = StringNames.off;
					diag_list_txt [i, 2] = StringNames.off;
					diag_list_txt [i, 3] = "";
					diag_list_txt [i, 4] = "";
					diag_list_txt [i++, 5] = "";
				}
				diag_list_txt [i, 0] = StringNames.Temperature_full;
				// The sbyte cast makes raw values above 127 negative, so 246 converts as -10 while
				// the raw column still shows 246.
				diag_list_txt [i, 1] = General.Device.GetConvertValue ((sbyte)stID [5], 0, Convert_Type.CELCIY, false, true);
				diag_list_txt [i, 2] = stID [5].ToString ("D");
				diag_list_txt [i, 3] = "";
				diag_list_txt [i, 4] = "";
				diag_list_txt [i++, 5] = "";
				// A null name in the row after temperature marks where the filled rows end.
				diag_list_txt [i, 0] = null;
			}
		}
	}
}
