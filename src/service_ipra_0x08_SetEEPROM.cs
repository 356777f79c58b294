/*
 * Produces an EEPROM image for writing back: a copy of the last received EEPROM whose contact-type
 * field in byte 3 is set from the switch state.
 */
using Android.Support.V4.App;
using Android.Widget;
using Android.Graphics;
using Android.Views;
using Android.OS;
using Android.Content;
using Android.Content.Res;
using Android.Text;
using Android.Webkit;
using Android.Views.InputMethods;
using Android.Text.Method;
using Android.Support.V4.Content;
using Android.App;
using Java.Interop;
using Enums;

namespace IXBENEX.Droid
{
    public partial class service_ipra_0x08: Android.Support.V4.App.Fragment
    {
        internal byte[] GetNewEEPROM()
        {
            // Cloning leaves the stored EEPROM untouched, so UpdateSaveInfo still compares against
            // the device's values. A null EEPROM yields null.
            byte[] new_eeprom = (byte[])EEPROM?.Clone();
            if (new_eeprom != null)
            {
                // Checked passes 2 and unchecked passes 3, with the same 2 and 5 arguments.
                // UpdateInfo4 reads a value of 3 at shift 5 as unchecked.
                if (info4_type_switch.Checked)
                {
                    Bit_Operations.SetBitVal_OR(ref new_eeprom[3], 2, 2, 5);
                }
                else
                {
                    Bit_Operations.SetBitVal_OR(ref new_eeprom[3], 3, 2, 5);
                }
            }

            return new_eeprom;
        }

    }
}
