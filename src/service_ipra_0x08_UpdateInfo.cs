/*
 * Receives device data from the parent menu and refreshes the info sections built by CreateInfo.
 * UpdateStID stores the ID, redraws the alarm and EEPROM status and the save icon, and asks the
 * parent for EEPROM when none is held. UpdateEEPROM stores the EEPROM and sets the contact-type
 * switch from it. The save icon is shown only while the switch and the stored bits disagree.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;
using Android.Runtime;
using Enums;

namespace IXBENEX.Droid
{
    public partial class service_ipra_0x08 : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Обновление ID
        /// </summary>
        /// <param name="_id"></param>
        public void UpdateStID (byte[] _id)
        {
            StID = _id;
            UpdateInfo1();
            UpdateInfo2();
            UpdateSaveInfo();
            if (EEPROM == null)
            {
                // EEPROM is requested only while none is held, so later ID updates do not trigger
                // new reads.
                parent.UpdateEEPROM();
            }
        }
        /// <summary>
        /// Обновление EEPROM
        /// </summary>
        /// <param name="_eeprom"></param>
        public int UpdateEEPROM(byte[] _eeprom)
        {
            // Returns 1 without storing when the view is absent or lacks window focus. A return of
            // 0 means the data was stored and displayed.
            if (rootView == null || !rootView.HasWindowFocus || !Lay3info_ll.HasWindowFocus)
            {
                return 1;
            }
            EEPROM = _eeprom;
            UpdateInfo3();
            UpdateInfo4();
            return 0;
        }

        /// <summary>
        /// Обновление информационного пространства о состоянии сигнализации и EEPROM
        /// </summary>
        public void UpdateInfo1()
        {
            if (Lay1info_ll == null)
            {
                return;
            }
            // The codes 4 and 8 in this status are treated below as EEPROM1 and EEPROM2 errors.
            int status = Menu_service_fr.GetDeviceError();
            Menu_service_fr.GetDeviceExtError(false);
            Menu_service_fr.GetDeviceExtError(true);
            //Информация о состоянии вулканной сигнализации
            if ((StID[1] & 0x01) == 0)
            {
                info1_comp_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                info1_comp_info.Text = StringNames.Alarm_not_confirmed;

            }
            else
            {
                info1_comp_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                info1_comp_info.Text = StringNames.Alarm_confirmed;

            }

            if ((status & 4) != 0 || (status & 8) != 0)
            {
                // Both error texts are concatenated: status 12 gives the EEPROM1 and EEPROM2 texts
                // together, while status 4 gives only the first.
                info1_eeprom_info.Text =( ((status & 4) != 0 )? "EEPROM1: Ошибка":"")
                                        + ((status & 8) != 0 ? "EEPROM2: Ошибка" : "");
                info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));

            }
            else
            {
                info1_eeprom_info.Text = StringNames.Norma;
                info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
            }
            info1_eeprom_info.Visibility = ViewStates.Visible;
            RelativeLayout.LayoutParams rel_param = (RelativeLayout.LayoutParams)(infoView1_2.FindViewById(Resource.Id.service_info_txt).LayoutParameters);
            // A subject of 0 removes the centering rule added in CreateInfo1, since the title now
            // shares the row with a visible info line.
            rel_param.AddRule(LayoutRules.CenterVertical, 0);
            info1_eeprom_txt.LayoutParameters = rel_param;
        }
        /// <summary>
        /// Обновление информационного пространства об идентификаторе версии ПО
        /// </summary>
        public void UpdateInfo2()
        {
            if (Lay2info_ll == null)
            {
                return;
            }

        }
        /// <summary>
        /// Обновление информационного пространства об идентификаторе версии платы
        /// </summary>
        public void UpdateInfo3()
        {
            if (Lay3info_ll == null)
            {
                return;
            }

        }
        /// <summary>
        /// Обновление информационного пространства о типе контактов реле
        /// </summary>
        public void UpdateInfo4()
        {
            // Both the built row and a received EEPROM are needed before the switch is touched.
            if (Lay4info_ll == null || EEPROM == null)
            {
                return;
            }

            if (EEPROM.Length > 3)
            {
                // The two bits at shift 5 of byte 3 decide the state: EEPROM[3] = 0x60 gives 3 and
                // unchecks the switch, while 0x40 gives 2 and checks it. Arrays of four bytes or
                // fewer leave the switch unchanged.
                info4_type_switch.Checked =(((EEPROM[3] >> 5) & (byte)3) == 3 ? false : true);
            }
        }
        public void UpdateSaveInfo()
        {
            if (EEPROM == null|| Lay4info_ll == null)
            {
                return;
            }

            if (EEPROM.Length > 3)
            {
                // The icon is visible and clickable when the switch disagrees with the stored
                // field. For example, a field value of 3 (unchecked expected) with the switch
                // checked shows the icon; right after UpdateInfo4 the two agree, so the icon is
                // hidden.
                info4_type_iv.Visibility = info4_type_switch.Checked == (((EEPROM[3] >> 5) & (byte)3) == 3) ? ViewStates.Visible : ViewStates.Invisible;
                info4_type_iv.Clickable = info4_type_switch.Checked == (((EEPROM[3] >> 5) & (byte)3) == 3) ? true : false;
            }

        }
    }
}
