/*
 * Builds the view content of the service screen's info sections inside layouts found in the
 * activity. CreateInfo1 fills the alarm and EEPROM status block from two reusable inflated rows.
 * CreateInfo2 and CreateInfo3 only clear their containers. CreateInfo4 builds the relay
 * contact-type row with its switch and a save icon. Each method clears its container before adding
 * views, so repeated calls from UpdateLayout do not duplicate content; the view fields set here
 * are later filled by the UpdateInfo methods.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using Enums;

namespace IXBENEX.Droid
{
    public partial class service_ipra_0x08 : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Inflated in OnCreateView and reused on every rebuild rather than recreated.
        /// </summary>
        private RelativeLayout infoView1_1;                 //Раскладка для информации о состоянии сигнализации
        private RelativeLayout infoView1_2;                 //Раскладка для информации о состоянии EEPROM
        LinearLayout Lay1info_ll;                           //Информационное пространство о состоянии сигнализации и EEPROM
        TextView info1_comp_txt;                            //Текст о состоянии сигнализации
        TextView info1_comp_info;                           //Инфо о состоянии сигнализации
        ImageView info1_comp_iv;                            //Изображение - состояние сигнализации
        TextView info1_eeprom_txt;                          //Текст о состоянии EEPROM
        TextView info1_eeprom_info;                         //Инфо о состоянии EEPROM
        ImageView info1_eeprom_iv;                          //Изображение - состояние EEPROM

        LinearLayout Lay2info_ll;                           //Создание информационного пространства об идентификаторе версии ПО
        LinearLayout Lay3info_ll;                           //Создание информационного пространства об идентификаторе версии платы
        LinearLayout Lay4info_ll;                           //Информационное пространство о типе контактов реле
        RelativeLayout infoView4_1;                         //Раскладка для информации о типе контактов

        TextView info4_type_txt;                            //Текст типа контактов реле
        Switch info4_type_switch;                           //Свтч для изменения типа контактов
        TextView info4_type_info;                           //Инфо о типе контактов
        /// <summary>
        /// Despite the label, this image is the save icon whose click triggers the parent's
        /// SaveEEPROM.
        /// </summary>
        ImageView info4_type_iv;                            //Изображение - состояние эепром для чтения\сохранения


        /// <summary>
        /// Создание информационного пространства о состоянии сигнализации и EEPROM
        /// </summary>
        private void CreateInfo1()
        {
            // If the container is not found, the field becomes null and the section is skipped.
            // UpdateInfo1 relies on that null to do nothing.
            Lay1info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.service_id_0x08_layout_3);

            if (Lay1info_ll != null)
            {
                // Clearing detaches infoView1_1 and infoView1_2 left over from a previous call.
                // Adding a view that still has a parent throws, so this must precede the AddView
                // calls below.
                Lay1info_ll.RemoveAllViews();
                while (Lay1info_ll.ChildCount > 0) ;
            }
            else
            {
                return;
            }

            //Заголовок
            TextView info1_txt = new TextView(activity);
            LinearLayout.LayoutParams lay_param = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            lay_param.SetMargins(5, 5, 5, 5);
            info1_txt.LayoutParameters = lay_param;
            info1_txt.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.colorAccent)));
            info1_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 2);
            info1_txt.Text = StringNames.service_info1;

            //Информация о состоянии вулканной сигнализации
            info1_comp_iv = (ImageView)infoView1_1.FindViewById(Resource.Id.service_info_imageView);
            RelativeLayout.LayoutParams rel_param = (RelativeLayout.LayoutParams)info1_comp_iv.LayoutParameters;
            // Icon side is TextSize times 2.5 in dip, truncated to an int, then converted to
            // pixels. For example, TextSize 16 gives 40 dip, which is 80 px at density 2.
            rel_param.Width = (int)Android.Util.TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            rel_param.Height = (int)Android.Util.TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info1_comp_iv.LayoutParameters = rel_param;
            // Icon 0 is the initial state, shown until UpdateInfo1 switches it to icon 1 or 2.
            info1_comp_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

            info1_comp_txt = (TextView)infoView1_1.FindViewById(Resource.Id.service_info_txt);
            info1_comp_txt.Text = StringNames.Alarm_signal;
            info1_comp_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info1_comp_info = (TextView)infoView1_1.FindViewById(Resource.Id.service_info_info);
            info1_comp_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);

            //Разделитель
            LinearLayout.LayoutParams param = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
            lay_param.SetMargins(5, 5, 5, 5);
            // A full-width TextView only 2 pixels high with the accent background acts as the
            // divider between the two status rows.
            TextView line1 = new TextView(activity);
            line1.LayoutParameters = param;
            line1.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.colorAccent)));

            //Информация о состоянии EEPROM
            info1_eeprom_iv = (ImageView)infoView1_2.FindViewById(Resource.Id.service_info_imageView);
            // Assigns the very same LayoutParams object as the alarm icon, so both icons share one
            // size.
            info1_eeprom_iv.LayoutParameters = rel_param;
            info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

            info1_eeprom_txt = (TextView)infoView1_2.FindViewById(Resource.Id.service_info_txt);
            info1_eeprom_txt.Text = StringNames.eeprom;
            info1_eeprom_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);

            // rel_param now refers to the EEPROM title's own params. Centering it vertically suits
            // the row while its info line is Gone; UpdateInfo1 removes that rule when it shows the
            // line.
            rel_param = (RelativeLayout.LayoutParams)(infoView1_2.FindViewById(Resource.Id.service_info_txt).LayoutParameters);
            rel_param.AddRule(LayoutRules.CenterVertical);
            info1_eeprom_txt.LayoutParameters = rel_param;

            info1_eeprom_info = (TextView)infoView1_2.FindViewById(Resource.Id.service_info_info);
            info1_eeprom_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info1_eeprom_info.Visibility = ViewStates.Gone;

            // The order of adding sets the on-screen order: header, alarm row, divider, EEPROM
            // row.
            Lay1info_ll.AddView(info1_txt);
            Lay1info_ll.AddView(infoView1_1);
            Lay1info_ll.AddView(line1);
            Lay1info_ll.AddView(infoView1_2);
        }
        /// <summary>
        /// Создание информационного пространства об идентификаторе версии ПО
        /// </summary>
        private void CreateInfo2()
        {
            // This section only empties its container and adds nothing. Lay2info_ll serves solely
            // as the non-null check in UpdateInfo2.
            Lay2info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.service_id_0x08_layout_4);
            if (Lay2info_ll != null)
            {
                Lay2info_ll.RemoveAllViews();
                while (Lay2info_ll.ChildCount > 0) ;
            }

        }
        /// <summary>
        /// Создание информационного пространства об идентификаторе версии платы
        /// </summary>
        private void CreateInfo3()
        {
            // Same as CreateInfo2. The container is only emptied, and Lay3info_ll is what
            // UpdateInfo3 and UpdateEEPROM look at.
            Lay3info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.service_id_0x08_layout_5);
            if (Lay3info_ll != null)
            {
                Lay3info_ll.RemoveAllViews();
                while (Lay3info_ll.ChildCount > 0) ;
            }

        }


        /// <summary>
        /// Создание информационного пространства о типе контактов реле
        /// </summary>
        private void CreateInfo4()
        {

            // Same lookup-and-clear pattern as CreateInfo1. infoView4_1 must be detached before it
            // is added again.
            Lay4info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.service_id_0x08_layout_6);


            if (Lay4info_ll != null)
            {
                Lay4info_ll.RemoveAllViews();
                while (Lay4info_ll.ChildCount > 0) ;
            }
            else
            {
                return;
            }

            //Заголовок
            TextView info4_txt = new TextView(activity);
            LinearLayout.LayoutParams lay_param = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            lay_param.SetMargins(5, 5, 5, 5);
            info4_txt.LayoutParameters = lay_param;
            info4_txt.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.colorAccent)));
            info4_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 2);
            info4_txt.Text = StringNames.service_info4;

            //Информация о типе контактов
            info4_type_iv = (ImageView)infoView4_1.FindViewById(Resource.Id.service_info_imageView);
            RelativeLayout.LayoutParams rel_param = (RelativeLayout.LayoutParams)info4_type_iv.LayoutParameters;
            // Same sizing as the alarm icon: TextSize times 2.5 dip, converted to pixels.
            rel_param.Width = (int)Android.Util.TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            rel_param.Height = (int)Android.Util.TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info4_type_iv.LayoutParameters = rel_param;
            info4_type_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            // The save icon starts hidden and unclickable. UpdateSaveInfo shows it and allows
            // clicks once EEPROM is known and the switch differs from the stored contact type.
            info4_type_iv.Visibility = ViewStates.Invisible;
            info4_type_iv.Clickable = false;
            // Removing before adding keeps at most one SaveIcon_Click subscription from this
            // method, however many times the row is rebuilt.
            info4_type_iv.Click -= SaveIcon_Click;
            info4_type_iv.Click += SaveIcon_Click;


            info4_type_txt = (TextView)infoView4_1.FindViewById(Resource.Id.service_info_txt);
            info4_type_txt.Text = StringNames.Type_contact;
            info4_type_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);

            // As in CreateInfo1, the title is centered while its info line stays Gone.
            rel_param = (RelativeLayout.LayoutParams)(infoView4_1.FindViewById(Resource.Id.service_info_txt).LayoutParameters);
            rel_param.AddRule(LayoutRules.CenterVertical);
            info4_type_txt.LayoutParameters = rel_param;

            info4_type_info = (TextView)infoView4_1.FindViewById(Resource.Id.service_info_info);
            info4_type_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info4_type_info.Visibility = ViewStates.Gone;

            info4_type_switch = (Switch)infoView4_1.FindViewById(Resource.Id.service_info_type_switch);
            // The checked state shows the NO label and the unchecked state the NC label.
            // GetNewEEPROM and UpdateInfo4 map these states to and from the EEPROM bits.
            info4_type_switch.TextOn = StringNames.NO;
            info4_type_switch.TextOff = StringNames.NC;
            info4_type_switch.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info4_type_switch.SetTypeface(null, TypefaceStyle.Bold);

            // The hardware flag read in UpdateLayout is handed, together with the whole
            // contact-type row, to the parent menu's ElementsEnable.
            Menu_service_fr.ElementsEnable(infoView4_1, isFullHardware);

            // Header is added first, then the contact-type row.
            Lay4info_ll.AddView(info4_txt);
            Lay4info_ll.AddView(infoView4_1);
        }

        private void SaveIcon_Click(object sender, System.EventArgs e)
        {
            // The Clickable flag set by UpdateSaveInfo gates the save, so clicks while it is false
            // do nothing.
            if (((View)sender).Clickable)
            {
                parent.SaveEEPROM();
            }
        }
    }
}
