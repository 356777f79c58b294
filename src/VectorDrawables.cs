/*
 * Loads a fixed set of drawable resources once, in the constructor, and hands them out through
 * getters so UI code never resolves resource IDs itself. Each readonly field is filled through
 * SetDrawable, which switches between the platform loader and the support-library vector loader by
 * API level, both themed by the given context. GetIconDrawable turns a device type and state into
 * a red, green or orange device picture, while GetIconInfo and GetInfectDrawable turn small
 * integer codes into coloured dots. Every getter returns a stored reference, so repeated calls and
 * different callers receive the same Drawable object.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Support.Graphics.Drawable;
using Android.Support.V4.Content.Res;
using Android.Views;
using Enums;
using static Enums.Convert_Type;

namespace IXBENEX.Droid
{
	/// <summary>
	/// The context's resources and theme are read only during construction; after that every getter
	/// is a plain field read.
	/// </summary>
	public class VectorDrawables
	{
		/// <summary>
		/// Device pictures come in triples: GetIconDrawable shows the _r field for st_Alarm, _g for
		/// st_Normal and _o for st_Err.
		/// </summary>
		private readonly Android.Graphics.Drawables.Drawable bka_r;
		private readonly Android.Graphics.Drawables.Drawable bka_g;
		private readonly Android.Graphics.Drawables.Drawable bka_o;
		private readonly Android.Graphics.Drawables.Drawable bpkpa_r;
		private readonly Android.Graphics.Drawables.Drawable bpkpa_g;
		private readonly Android.Graphics.Drawables.Drawable bpkpa_o;
		private readonly Android.Graphics.Drawables.Drawable bsa_r;
		private readonly Android.Graphics.Drawables.Drawable bsa_g;
		private readonly Android.Graphics.Drawables.Drawable bsa_o;
		private readonly Android.Graphics.Drawables.Drawable bsa_v_r;
		private readonly Android.Graphics.Drawables.Drawable bsa_v_g;
		private readonly Android.Graphics.Drawables.Drawable bsa_v_o;
		/// <summary>
		/// spdota, sppta, sptta and spra hold the sensor pictures; their resource names start with
		/// ip rather than sp, e.g. spdota_r loads ipdota_red.
		/// </summary>
		private readonly Android.Graphics.Drawables.Drawable spdota_r;
		private readonly Android.Graphics.Drawables.Drawable spdota_g;
		private readonly Android.Graphics.Drawables.Drawable spdota_o;
		private readonly Android.Graphics.Drawables.Drawable sppta_r;
		private readonly Android.Graphics.Drawables.Drawable sppta_g;
		private readonly Android.Graphics.Drawables.Drawable sppta_o;
		private readonly Android.Graphics.Drawables.Drawable spra_r;
		private readonly Android.Graphics.Drawables.Drawable spra_g;
		private readonly Android.Graphics.Drawables.Drawable spra_o;
		/// <summary>
		/// sptta_* is shared by td_IPTMA and td_IPTMDA, and spra_* by td_IPRA_NC and td_IPRA_NO, so
		/// each of those pairs looks identical on screen.
		/// </summary>
		private readonly Android.Graphics.Drawables.Drawable sptta_r;
		private readonly Android.Graphics.Drawables.Drawable sptta_g;
		private readonly Android.Graphics.Drawables.Drawable sptta_o;
		/// <summary>
		/// Default result of GetIconDrawable whenever the type or state has no picture of its own.
		/// </summary>
		private readonly Android.Graphics.Drawables.Drawable no_device;
		/// <summary>
		/// no_error is exposed only through GetNoErrors; error_iso is the fault variant chosen by
		/// GetISO, and error_eeprom is what GetEEPROM returns.
		/// </summary>
		private readonly Android.Graphics.Drawables.Drawable no_error;
		private readonly Android.Graphics.Drawables.Drawable error_iso;
		private readonly Android.Graphics.Drawables.Drawable error_eeprom;
		/// <summary>
		/// Coloured dots shared by GetIconInfo and GetInfectDrawable; icon_gray is their fallback,
		/// and icon_red is loaded from the ic_fire resource rather than a plain circle.
		/// </summary>
		private readonly Android.Graphics.Drawables.Drawable icon_gray;
		private readonly Android.Graphics.Drawables.Drawable icon_red;
		private readonly Android.Graphics.Drawables.Drawable icon_green;
		private readonly Android.Graphics.Drawables.Drawable icon_orange;
		private readonly Android.Graphics.Drawables.Drawable icon_orange_green;
		/// <summary>
		/// Service icons; rele is loaded from the magnet resource and edit from pencil, so field
		/// names and resource names differ here.
		/// </summary>
		private readonly Android.Graphics.Drawables.Drawable iso;
		private readonly Android.Graphics.Drawables.Drawable led;
		private readonly Android.Graphics.Drawables.Drawable rele;
		private readonly Android.Graphics.Drawables.Drawable edit;
		private readonly Android.Graphics.Drawables.Drawable reset;
		private readonly Android.Graphics.Drawables.Drawable save_red;
		/// <summary>
		/// Menu icons, each returned unchanged by one of the single-line getters at the end of the
		/// class.
		/// </summary>
		private readonly Android.Graphics.Drawables.Drawable menu_play;
		private readonly Android.Graphics.Drawables.Drawable menu_stop;
		private readonly Android.Graphics.Drawables.Drawable menu_search;
		private readonly Android.Graphics.Drawables.Drawable menu_diagnostic;
		private readonly Android.Graphics.Drawables.Drawable menu_address;
		private readonly Android.Graphics.Drawables.Drawable menu_test;
		private readonly Android.Graphics.Drawables.Drawable menu_progon;
		private readonly Android.Graphics.Drawables.Drawable menu_option;
		private readonly Android.Graphics.Drawables.Drawable menu_option2;
		private readonly Android.Graphics.Drawables.Drawable menu_exit;
		private readonly Android.Graphics.Drawables.Drawable menu_about;

		/// <summary>
		/// Orange warning icon, returned by GetWarningDrawable.
		/// </summary>
		private readonly Android.Graphics.Drawables.Drawable warning_orange;

		/// <summary>
		/// Reads context.Resources and context.Theme for every field, so the context must be fully
		/// set up before this runs; the order of the loads does not matter, since each field is
		/// independent of the others.
		/// </summary>
		public VectorDrawables(Context context)
		{
			if (spdota_r == null) spdota_r = SetDrawable(context, Resource.Drawable.ipdota_red);
			if (spdota_g == null) spdota_g = SetDrawable(context, Resource.Drawable.ipdota_green);
			if (spdota_o == null) spdota_o = SetDrawable(context, Resource.Drawable.ipdota_orange);
			if (sppta_r == null) sppta_r = SetDrawable(context, Resource.Drawable.ippta_red);
			if (sppta_g == null) sppta_g = SetDrawable(context, Resource.Drawable.ippta_green);
			if (sppta_o == null) sppta_o = SetDrawable(context, Resource.Drawable.ippta_orange);
			if (sptta_r == null) sptta_r = SetDrawable(context, Resource.Drawable.iptta_red);
			if (sptta_g == null) sptta_g = SetDrawable(context, Resource.Drawable.iptta_green);
			if (sptta_o == null) sptta_o = SetDrawable(context, Resource.Drawable.iptta_orange);
			if (spra_r == null) spra_r = SetDrawable(context, Resource.Drawable.ipra_red);
			if (spra_g == null) spra_g = SetDrawable(context, Resource.Drawable.ipra_green);
			if (spra_o == null) spra_o = SetDrawable(context, Resource.Drawable.ipra_orange);
			if (bka_r == null) bka_r = SetDrawable(context, Resource.Drawable.bka_red);
			if (bka_g == null) bka_g = SetDrawable(context, Resource.Drawable.bka_green);
			if (bka_o == null) bka_o = SetDrawable(context, Resource.Drawable.bka_orange);
			if (bsa_r == null) bsa_r = SetDrawable(context, Resource.Drawable.bsa_red);
			if (bsa_g == null) bsa_g = SetDrawable(context, Resource.Drawable.bsa_green);
			if (bsa_o == null) bsa_o = SetDrawable(context, Resource.Drawable.bsa_orange);
			if (bsa_v_r == null) bsa_v_r = SetDrawable(context, Resource.Drawable.bsa_v_red);
			if (bsa_v_g == null) bsa_v_g = SetDrawable(context, Resource.Drawable.bsa_v_green);
			if (bsa_v_o == null) bsa_v_o = SetDrawable(context, Resource.Drawable.bsa_v_orange);
			if (bpkpa_r == null) bpkpa_r = SetDrawable(context, Resource.Drawable.bpkpa_red);
			if (bpkpa_g == null) bpkpa_g = SetDrawable(context, Resource.Drawable.bpkpa_green);
			if (bpkpa_o == null) bpkpa_o = SetDrawable(context, Resource.Drawable.bpkpa_orange);
			if (no_device == null) no_device = SetDrawable(context, Resource.Drawable.no_device);
			if (no_error == null) no_error = SetDrawable(context, Resource.Drawable.no_error);
			if (error_iso == null) error_iso = SetDrawable(context, Resource.Drawable.error_iso);
			if (error_eeprom == null) error_eeprom = SetDrawable(context, Resource.Drawable.error_eeprom);

			if (icon_gray == null) icon_gray = SetDrawable(context, Resource.Drawable.ic_brightness_1_black_24dp);
			if (icon_red == null) icon_red = SetDrawable(context, Resource.Drawable.ic_fire);
			if (icon_green == null) icon_green = SetDrawable(context, Resource.Drawable.ic_brightness_1_green);
			if (icon_orange == null) icon_orange = SetDrawable(context, Resource.Drawable.ic_brightness_1_red_orange_24dp);
			if (icon_orange_green == null) icon_orange_green = SetDrawable(context, Resource.Drawable.ic_brightness_1_orange_green);
			if (iso == null) iso = SetDrawable(context, Resource.Drawable.iso);
			if (led == null) led = SetDrawable(context, Resource.Drawable.led);
			if (rele == null) rele = SetDrawable(context, Resource.Drawable.magnet);
			if (edit == null) edit = SetDrawable(context, Resource.Drawable.pencil);

			if (reset == null) reset = SetDrawable(context, Resource.Drawable.refresh);
			if (save_red == null) save_red = SetDrawable(context, Resource.Drawable.save_red);

			if (menu_play == null) menu_play = SetDrawable(context, Resource.Drawable.ic_menu_play);
			if (menu_stop == null) menu_stop = SetDrawable(context, Resource.Drawable.ic_menu_stop);
			if (menu_search == null) menu_search = SetDrawable(context, Resource.Drawable.ic_menu_search);
			if (menu_diagnostic == null) menu_diagnostic = SetDrawable(context, Resource.Drawable.ic_menu_diagnostic);
			if (menu_address == null) menu_address = SetDrawable(context, Resource.Drawable.ic_menu_address);
			if (menu_test == null) menu_test = SetDrawable(context, Resource.Drawable.ic_menu_tets);
			if (menu_progon == null) menu_progon = SetDrawable(context, Resource.Drawable.ic_menu_progon);
			if (menu_option == null) menu_option = SetDrawable(context, Resource.Drawable.ic_menu_option);
			if (menu_option2 == null) menu_option2 = SetDrawable(context, Resource.Drawable.ic_menu_option2);
			if (menu_exit == null) menu_exit = SetDrawable(context, Resource.Drawable.ic_menu_exit);
			if (menu_about == null) menu_about = SetDrawable(context, Resource.Drawable.ic_menu_about);

			if (warning_orange == null) warning_orange = SetDrawable(context, Resource.Drawable.ic_warning_orange_24dp);
		}

		/// <summary>
		/// Loads resId with the context's theme applied. On Android N (API 24) and later the
		/// platform path through ResourcesCompat.GetDrawable is used; below that
		/// VectorDrawableCompat.Create parses the resource as a vector drawable, so on those
		/// versions the IDs passed here must name vector XML resources.
		/// </summary>
		private Android.Graphics.Drawables.Drawable SetDrawable(Context _context, int resId)
		{
			if (Build.VERSION.SdkInt >= BuildVersionCodes.N) return ResourcesCompat.GetDrawable(_context.Resources, resId, _context.Theme);
			else return VectorDrawableCompat.Create(_context.Resources, resId, _context.Theme);
		}

		/// <summary>
		/// Starts from no_device and replaces it only when the type is one of the ten listed type
		/// values and the state is st_Normal, st_Alarm or st_Err. Example: (td_BKA, st_Alarm)
		/// returns bka_r, whereas (td_BKA, st_UnConnect), (td_BSK, st_Normal) and (td_IPGTA,
		/// st_Alarm) all return no_device because that state or type has no case.
		/// </summary>
		public Android.Graphics.Drawables.Drawable GetIconDrawable(TypeDevice type, StateDevice state)
		{
			Android.Graphics.Drawables.Drawable _d = no_device;

			switch (type)
			{
				case TypeDevice.td_IPTMA:
				case TypeDevice.td_IPTMDA:
					switch (state)
					{
						// Unknown and unconnected states break without assigning, so they keep the
						// no-device picture; every inner switch below treats them the same way.
						case StateDevice.st_Unknow:
						case StateDevice.st_UnConnect:
							break;
						case StateDevice.st_Normal:
							_d = sptta_g;
							break;
						case StateDevice.st_Alarm:
							_d = sptta_r;
							break;
						case StateDevice.st_Err:
							_d = sptta_o;
							break;
					}
					break;
				case TypeDevice.td_IPDOTA:
					switch (state)
					{
						case StateDevice.st_Unknow:
						case StateDevice.st_UnConnect:
							break;
						case StateDevice.st_Normal:
							_d = spdota_g;
							break;
						case StateDevice.st_Alarm:
							_d = spdota_r;
							break;
						case StateDevice.st_Err:
							_d = spdota_o;
							break;
					}
					break;
				case TypeDevice.td_IPPA:
					switch (state)
					{
						case StateDevice.st_Unknow:
						case StateDevice.st_UnConnect:
							break;
						case StateDevice.st_Normal:
							_d = sppta_g;
							break;
						case StateDevice.st_Alarm:
							_d = sppta_r;
							break;
						case StateDevice.st_Err:
							_d = sppta_o;
							break;
					}
					break;
				case TypeDevice.td_IPRA_NC:
				case TypeDevice.td_IPRA_NO:
					switch (state)
					{
						case StateDevice.st_Unknow:
						case StateDevice.st_UnConnect:
							break;
						case StateDevice.st_Normal:
							_d = spra_g;
							break;
						case StateDevice.st_Alarm:
							_d = spra_r;
							break;
						case StateDevice.st_Err:
							_d = spra_o;
							break;
					}
					break;
				case TypeDevice.td_BKA:
					switch (state)
					{
						case StateDevice.st_Unknow:
						case StateDevice.st_UnConnect:
							break;
						case StateDevice.st_Normal:
							_d = bka_g;
							break;
						case StateDevice.st_Alarm:
							_d = bka_r;
							break;
						case StateDevice.st_Err:
							_d = bka_o;
							break;
					}
					break;
				case TypeDevice.td_BSA:
					switch (state)
					{
						case StateDevice.st_Unknow:
						case StateDevice.st_UnConnect:
							break;
						case StateDevice.st_Normal:
							_d = bsa_g;
							break;
						case StateDevice.st_Alarm:
							_d = bsa_r;
							break;
						case StateDevice.st_Err:
							_d = bsa_o;
							break;
					}
					break;
				// td_BSA_V gets its own bsa_v set, distinct from the td_BSA pictures.
				case TypeDevice.td_BSA_V:
					switch (state)
					{
						case StateDevice.st_Unknow:
						case StateDevice.st_UnConnect:
							break;
						case StateDevice.st_Normal:
							_d = bsa_v_g;
							break;
						case StateDevice.st_Alarm:
							_d = bsa_v_r;
							break;
						case StateDevice.st_Err:
							_d = bsa_v_o;
							break;
					}
					break;
				case TypeDevice.td_BPKPA:
					switch (state)
					{
						case StateDevice.st_Unknow:
						case StateDevice.st_UnConnect:
							break;
						case StateDevice.st_Normal:
							_d = bpkpa_g;
							break;
						case StateDevice.st_Alarm:
							_d = bpkpa_r;
							break;
						case StateDevice.st_Err:
							_d = bpkpa_o;
							break;
					}
					break;
			}

			// Unlisted types such as td_Unknow, td_UnConnect, td_BSK and td_IPGTA arrive here
			// still holding no_device.
			return _d;
		}

		public Android.Graphics.Drawables.Drawable GetNoErrors()
		{
			return no_error;
		}

		/// <summary>
		/// Matches the byte as a raw number, not against STATE_LED: 1 green, 2 red (fire image), 3
		/// orange, 4 orange-green; 0 and 5 through 255 fall through to icon_gray. Example: led 3
		/// returns icon_orange.
		/// </summary>
		public Android.Graphics.Drawables.Drawable GetIconInfo(byte led)
		{
			switch (led)
			{
				case 1:
					return icon_green;
				case 2:
					return icon_red;
				case 3:
					return icon_orange;
				case 4:
					return icon_orange_green;
			}

			return icon_gray;
		}

		public Android.Graphics.Drawables.Drawable GetISO(bool error)
		{
			if (error)
			{
				return error_iso;
			}
			else
			{
				return iso;
			}
		}

		public Android.Graphics.Drawables.Drawable GetEEPROM(bool error)
		{
			return error_eeprom;
		}

		public Android.Graphics.Drawables.Drawable GetLED()
		{
			return led;
		}

		public Android.Graphics.Drawables.Drawable GetRele()
		{
			return rele;
		}

		public Android.Graphics.Drawables.Drawable GetEdit()
		{
			return edit;
		}

		public Android.Graphics.Drawables.Drawable GetReset()
		{
			return reset;
		}

		public Android.Graphics.Drawables.Drawable GetSaveRed()
		{
			return save_red;
		}

		/// <summary>
		/// Maps _state 0 through 7 onto a colour scale: red at 0 and 7, orange at 1, 5 and 6,
		/// orange-green at 2 and 4, green only at 3. Any other int, negative or above 7, keeps the
		/// icon_gray start value. Example: _state 5 returns icon_orange, _state 8 returns
		/// icon_gray.
		/// </summary>
		public Android.Graphics.Drawables.Drawable GetInfectDrawable(int _state)
		{
			Android.Graphics.Drawables.Drawable _d = icon_gray;

			switch (_state)
			{
				case 0:
					_d = icon_red;
					break;
				case 1:
					_d = icon_orange;
					break;
				case 2:
					_d = icon_orange_green;
					break;
				case 3:
					_d = icon_green;
					break;
				case 4:
					_d = icon_orange_green;
					break;
				case 5:
					_d = icon_orange;
					break;
				case 6:
					_d = icon_orange;
					break;
				case 7:
					_d = icon_red;
					break;

			}

			return _d;
		}

		/// <summary>
		/// Each menu and warning getter returns the instance loaded in the constructor, the same
		/// object on every call, so tinting or resizing it in one place affects every other holder.
		/// </summary>
		public Android.Graphics.Drawables.Drawable GetMenuPlayDrawable() { return menu_play; }
		public Android.Graphics.Drawables.Drawable GetMenuStopDrawable() { return menu_stop; }
		public Android.Graphics.Drawables.Drawable GetMenuSearchDrawable() { return menu_search; }
		public Android.Graphics.Drawables.Drawable GetMenuDiagDrawable() { return menu_diagnostic; }
		public Android.Graphics.Drawables.Drawable GetMenuAddressDrawable() { return menu_address; }
		public Android.Graphics.Drawables.Drawable GetMenuTestDrawable() { return menu_test; }
		public Android.Graphics.Drawables.Drawable GetMenuProgonDrawable() { return menu_progon; }
		public Android.Graphics.Drawables.Drawable GetMenuOptionDrawable() { return menu_option; }
		public Android.Graphics.Drawables.Drawable GetMenuOption2Drawable() { return menu_option2; }
		public Android.Graphics.Drawables.Drawable GetMenuExitDrawable() { return menu_exit; }
		public Android.Graphics.Drawables.Drawable GetMenuAboutDrawable() { return menu_about; }
		public Android.Graphics.Drawables.Drawable GetWarningDrawable() { return warning_orange; }
	}
}
