/*
 * Service-menu fragment that stores the StID and EEPROM byte arrays callers pass in, alongside a
 * hardware flag read once at construction.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;

namespace IXBENEX.Droid
{
	public class service_iptmda_0x00_0x02 : Fragment
	{
		/// <summary>
		/// Static, so each new instance replaces the activity for every instance of this class.
		/// </summary>
		private static MainActivity activity;
		private Menu_service_fr parent;

		private byte[] StID;
		private byte[] EEPROM;
		private Boolean isFullHardware;

		public service_iptmda_0x00_0x02(MainActivity _activity, Menu_service_fr _parent)
		{
			activity = _activity;
			parent = _parent;
			// Read once here, so later changes to Menu_service_fr.full_hardware don't reach this
			// instance.
			isFullHardware = Menu_service_fr.full_hardware;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return base.OnCreateView(inflater, container, savedInstanceState);
		}

		internal byte[] GetNewEEPROM()
		{
			return null;
		}

		public void UpdateStID(byte[] _id)
		{
			// Keeps the caller's array reference, not a copy.
			StID = _id;
		}

		public int UpdateEEPROM(byte[] _eeprom)
		{
			EEPROM = _eeprom;
			return 0;
		}

	}
}
