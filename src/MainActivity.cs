/*
 * Main Android activity that shows one fragment screen at a time in main_frame, under a bar with
 * Start/Stop, Reset and job-options buttons and an info line. OnCreate loads settings from shared
 * preferences into static fields, creates the single Port with a PortHandler, builds the bar and
 * opens the main menu. FnMenuSelected and StartService stop any running job before they swap the
 * screen. StartJob calls the start method of the current screen. Port messages come back through
 * PortMessage, which casts the screen to the type each message expects. Other classes use the
 * static activity, context, service and Config, so OnCreate must run before the static helpers are
 * used.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using WelleMex;

namespace IXBENEX.Droid
{
    /// <summary>
    /// Главное окно: меню, кнопка Старт/Стоп, связь порта с окнами
    /// </summary>
    [Activity(Label = "IXBENEX", MainLauncher = true, Theme = "@style/main_theme", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class MainActivity : FragmentActivity
    {
        /// <summary>
        /// Starts at the constant, because a const is fixed at compile time and its declaration
        /// order does not matter; OnCreate then overwrites it with the saved TextSize key.
        /// </summary>
        public static int TextSize = TextSizeFixed;
        public const int TextSizeFixed = 14;
        public const int DELAY_MS = 500;
        public static VectorDrawables my_drawable;
        public static ISharedPreferences Config;
        public static ISharedPreferencesEditor ConfigEditor;
        public static int DisplayWidth;
        public static int DisplayHeight;
        public static bool DEMO;
        /// <summary>
        /// Set in OnActivityResult to the last address that was actually connected; a demo choice
        /// leaves it unchanged.
        /// </summary>
        public static string connectedDeviceAddress;
        /// <summary>
        /// device_list and device_list_number run in parallel: each new address is appended with
        /// its 1-based position, so the first address gets 1 and the second gets 2, and
        /// reconnecting to a known address adds nothing.
        /// </summary>
        public static List<string> device_list = new List<string>();
        public static List<int> device_list_number = new List<int>();
        public static bool back_adr;
        public static int used_line;
        public static Version fw = new Version(3, 8);   // минимальная версия ПО БПИ
        public static int volume_max = 15;
        /// <summary>
        /// The single Port, created in OnCreate; the static Set_* helpers call it without a null
        /// check.
        /// </summary>
        public static Port service;
        public static Context context;
        /// <summary>
        /// PortHandler reaches the instance only through this field, so a newer activity instance
        /// takes over all port messages.
        /// </summary>
        public static MainActivity activity;

        /// <summary>
        /// Passed to General.Device.GetConvertValue; it is false unless something outside this
        /// class sets it.
        /// </summary>
        public bool raw_data;

        const int START_BTN = 14000;    // Старт/Стоп
        const int EXT_BTN = 14001;      // Сброс: прогон - перезапуск, адрес - технологические адреса
        const int INFO_TXT = 14002;     // сведения об устройстве (тест, прогон), сообщения порта
        const int OPT_BTN = 14003;      // настройки задания: диапазон адресов и флаги, которые оно читает
        const int REQUEST_CONNECT = 1;

        /// <summary>
        /// Decides button visibility, which start method StartJob calls and the key prefix in
        /// JobOptions; ShowScreen combines its values as bit flags.
        /// </summary>
        Enums.Menu_items current = Enums.Menu_items.MENU_MAIN;
        Android.Support.V4.App.Fragment screen;
        Button start_btn, ext_btn;
        ImageButton opt_btn;
        TextView info_txt;
        /// <summary>
        /// True from StartJob until Work_stop or a port message calls JobEnded; StartStop toggles
        /// on it.
        /// </summary>
        bool in_work;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(null);    // окна строятся заново: сохранённые фрагменты (без конструктора по умолчанию) не восстанавливать
            activity = this;
            context = this;

            // Private preferences file shared by all screens; ConfigEditor is the one editor
            // object that JobOptions commits through.
            Config = GetSharedPreferences("IXBENEX", FileCreationMode.Private);
            ConfigEditor = Config.Edit();
            TextSize = Config.GetInt("TextSize", TextSizeFixed);
            // Saved line type, cast to byte when the address job starts.
            used_line = Config.GetInt("LineType", (int)Enums.TypeLine.tl_STADARD);
            UpdateDisplaySize();

            my_drawable = new VectorDrawables(this);
            // The handler is created on the UI thread, so Android binds it to that thread's looper
            // and PortMessage runs on the UI thread.
            service = new Port(new PortHandler(), this);
            // Saved switches go to the port before any screen exists; the defaults are ARU on and
            // R measurement off.
            service.SetARU(Config.GetBoolean("AUenable", true));
            service.SetR(Config.GetBoolean("showR", false));

            SetContentView(Resource.Layout.activity_main);
            LinearLayout bar = FindViewById<LinearLayout>(Resource.Id.main_bar);
            start_btn = new Button(this) { Id = START_BTN, Text = Enums.StringNames.Start };
            start_btn.Click += (s, e) => StartStop();
            ext_btn = new Button(this) { Id = EXT_BTN, Text = Enums.StringNames.Reset };
            ext_btn.Click += (s, e) => ExtClick();
            info_txt = new TextView(this) { Id = INFO_TXT };
            opt_btn = new ImageButton(this) { Id = OPT_BTN };
            opt_btn.SetImageDrawable(my_drawable.GetMenuOption2Drawable());
            opt_btn.Click += (s, e) => JobOptions();
            // The bar controls are built in code, and their order here is the order they appear on
            // screen.
            bar.AddView(start_btn);
            bar.AddView(ext_btn);
            bar.AddView(opt_btn);
            bar.AddView(info_txt);

            // Called once the controls exist, because ShowScreen sets their visibility.
            FnMenuSelected(Enums.Menu_items.MENU_MAIN);
        }

        /// <summary>
        /// Stops any job, then sends the saved Timeout (default 200) and LogicOne (default 18) to
        /// the port on every screen change, so values changed on the Options screen apply from the
        /// next screen. A new fragment is built on each call. MENU_MAIN and any item not listed
        /// fall to the default branch, which also resets current to MENU_MAIN.
        /// </summary>
        public void FnMenuSelected(Enums.Menu_items item)
        {
            Work_stop();
            service.SetTimeout(Config.GetInt("Timeout", 200));     // то, что сохранили Настройки, - в порт
            service.SetLogicOne(Config.GetInt("LogicOne", 18));
            current = item;
            switch (item)
            {
                case Enums.Menu_items.MENU_SEARCH: screen = new menu_search_fr(service, this, this); break;
                case Enums.Menu_items.MENU_DIAGNOSTIC: screen = new menu_diagnostic_fr(service, this, this); break;
                case Enums.Menu_items.MENU_ADDRESS: screen = new menu_address_fr(service, this, this); break;
                case Enums.Menu_items.MENU_TEST: screen = new menu_test_fr(service, this, this); break;
                case Enums.Menu_items.MENU_PROGON: screen = new menu_progon_fr(service, this, this); break;
                case Enums.Menu_items.MENU_TOPOLOGIC: screen = new Menu_topologic_fr(service, this, this); break;
                case Enums.Menu_items.MENU_OPTIONS: screen = new menu_options_fr(service, this, this); break;
                case Enums.Menu_items.MENU_ABOUT: screen = new Menu_about_fr(service, this, this); break;
                default: current = Enums.Menu_items.MENU_MAIN; screen = new menu_main_fr(service, this, this); break;
            }
            ShowScreen();
        }

        /// <summary>
        /// Opens the service screen for one address without going through FnMenuSelected, so the
        /// timeout and logic level are not sent again here.
        /// </summary>
        public void StartService(byte adr)
        {
            Work_stop();
            current = Enums.Menu_items.MENU_SERVICE;
            Menu_service_fr fr = new Menu_service_fr(service, this);
            fr.SetAddress(adr);
            screen = fr;
            ShowScreen();
        }

        /// <summary>
        /// Sets the bar by masking current. For example, MENU_TEST shows Start and options and
        /// hides Reset; MENU_TOPOLOGIC shows only Start; MENU_PROGON and MENU_ADDRESS show all
        /// three. Screens whose value shares no bit with these masks hide all three buttons.
        /// </summary>
        void ShowScreen()
        {
            const Enums.Menu_items jobs = Enums.Menu_items.MENU_SEARCH | Enums.Menu_items.MENU_DIAGNOSTIC | Enums.Menu_items.MENU_ADDRESS |
                Enums.Menu_items.MENU_TEST | Enums.Menu_items.MENU_PROGON | Enums.Menu_items.MENU_TOPOLOGIC;
            start_btn.Visibility = (jobs & current) != 0 ? ViewStates.Visible : ViewStates.Gone;
            ext_btn.Visibility = (current & (Enums.Menu_items.MENU_ADDRESS | Enums.Menu_items.MENU_PROGON)) != 0 ? ViewStates.Visible : ViewStates.Gone;
            opt_btn.Visibility = (jobs & ~Enums.Menu_items.MENU_TOPOLOGIC & current) != 0 ? ViewStates.Visible : ViewStates.Gone;
            info_txt.Text = "";
            // The title is the enum member's name, except on the main menu.
            Title = current == Enums.Menu_items.MENU_MAIN ? "IXBENEX" : current.ToString();
            // CommitAllowingStateLoss does not throw when the replace happens after the activity
            // state has been saved, for example when a port message rebuilds a screen in the
            // background.
            SupportFragmentManager.BeginTransaction().Replace(Resource.Id.main_frame, screen).CommitAllowingStateLoss();
        }

        /// <summary>
        /// The first press starts the job and the next press stops it. On the address screen Start
        /// sets the static address_set flag to true, while Reset starts the same job with it false.
        /// </summary>
        void StartStop()
        {
            if (in_work)
            {
                Work_stop();
                return;
            }
            if (current == Enums.Menu_items.MENU_ADDRESS) menu_address_fr.address_set = true;
            StartJob();
        }

        /// <summary>
        /// in_work is set before the start call so a Stop press is honoured right away. Each cast
        /// depends on screen and current being set together in FnMenuSelected; values not listed
        /// here start nothing.
        /// </summary>
        void StartJob()
        {
            in_work = true;
            start_btn.Text = Enums.StringNames.Stop;
            switch (current)
            {
                case Enums.Menu_items.MENU_SEARCH: ((menu_search_fr)screen).SearchStart(); break;
                case Enums.Menu_items.MENU_DIAGNOSTIC: ((menu_diagnostic_fr)screen).DiagnosticStart(); break;
                // The saved line type is narrowed to byte; the second argument is always false
                // from here.
                case Enums.Menu_items.MENU_ADDRESS: ((menu_address_fr)screen).AddressStart((byte)used_line, false); break;
                case Enums.Menu_items.MENU_TEST: ((menu_test_fr)screen).StartTest(); break;
                case Enums.Menu_items.MENU_PROGON: ((menu_progon_fr)screen).ProgonStart(); break;
                case Enums.Menu_items.MENU_TOPOLOGIC: ((Menu_topologic_fr)screen).TopologicStart(); break;
            }
        }

        /// <summary>
        /// On the run (progon) screen, Reset restarts the run whether or not it is running. The
        /// only other screen that shows this button is the address screen, where it starts the job
        /// with address_set false and is ignored while a job runs.
        /// </summary>
        void ExtClick()
        {
            if (current == Enums.Menu_items.MENU_PROGON)
                ((menu_progon_fr)screen).ProgonRestart();
            else if (!in_work)
            {
                menu_address_fr.address_set = false;
                StartJob();
            }
        }

        // Настройки текущего задания: ключи, которые оно читает (префикс задания + имя), с подписями
        void JobOptions()
        {
            // Each job reads keys made from its prefix plus a name, such as sm_startAdr or
            // dm_autop. The default branch serves the run screen, the other screen that shows the
            // options button.
            string job;
            string[] flags;
            switch (current)
            {
                case Enums.Menu_items.MENU_SEARCH: job = "sm_"; flags = new[] { "stopFirst", "showAll", "resetLine" }; break;
                case Enums.Menu_items.MENU_DIAGNOSTIC: job = "dm_"; flags = new[] { "stopFirst", "autop" }; break;
                case Enums.Menu_items.MENU_ADDRESS: job = "am_"; flags = new string[0]; break;
                case Enums.Menu_items.MENU_TEST: job = "tm_"; flags = new[] { "led" }; break;
                default: job = "pm_"; flags = new[] { "demo", "showAll" }; break;
            }
            // Every flag name above needs an entry here, or labels[flag] throws
            // KeyNotFoundException when the dialog is built.
            var labels = new Dictionary<string, string> { ["stopFirst"] = Enums.StringNames.stopFirst, ["showAll"] = Enums.StringNames.Select_all,
                ["resetLine"] = Enums.StringNames.ResetLineBeforeAsk, ["led"] = Enums.StringNames.Indicator, ["demo"] = Enums.StringNames.Demonstration_full,
                ["autop"] = Enums.StringNames.Auto_scroll_full };
            // The test job has no address range: its fields are created but not shown, checked or
            // saved.
            bool range = current != Enums.Menu_items.MENU_TEST;

            Dialog dialog = new Dialog(this);
            LinearLayout lay = new LinearLayout(this) { Orientation = Orientation.Vertical };
            // If nothing is saved yet, the range shows 1 to 60.
            EditText from = new EditText(this) { Text = Config.GetInt(job + "startAdr", 1).ToString() };
            EditText to = new EditText(this) { Text = Config.GetInt(job + "endAdr", 60).ToString() };
            if (range)
            {
                lay.AddView(new TextView(this) { Text = Enums.StringNames.From });
                lay.AddView(from);
                lay.AddView(new TextView(this) { Text = Enums.StringNames.to });
                lay.AddView(to);
            }
            var boxes = new List<CheckBox>();
            // Each check box is added at the same index as its flag name; the save loop in the OK
            // handler depends on this.
            foreach (string flag in flags)
            {
                boxes.Add(new CheckBox(this) { Text = labels[flag], Checked = Config.GetBoolean(job + flag, false) });
                lay.AddView(boxes[boxes.Count - 1]);
            }
            Button ok = new Button(this) { Text = GetString(Resource.String.ok) };
            ok.Click += (s, e) =>
            {
                // Both start at zero because, with no range, TryParse never assigns them.
                byte start = 0, end = 0;
                // byte.TryParse already rejects negative values and values over 255, and the limit
                // narrows the range to 127. "128" parses but fails the check, and "-1" does not
                // parse. If the first field fails, the second is not parsed.
                if (range && !(byte.TryParse(from.Text, out start) && byte.TryParse(to.Text, out end) && start <= 127 && end <= 127))
                {
                    ShowMessage("Введите корректное значение от 0 до 127", true);
                    return;
                }
                if (range)
                {
                    ConfigEditor.PutInt(job + "startAdr", start);
                    ConfigEditor.PutInt(job + "endAdr", end);
                }
                for (int i = 0; i < flags.Length; i++) ConfigEditor.PutBoolean(job + flags[i], boxes[i].Checked);
                // Commit writes synchronously before the dialog closes. On invalid input the
                // handler returns earlier, so nothing is saved and the dialog stays open.
                ConfigEditor.Commit();
                dialog.Dismiss();
            };
            lay.AddView(ok);
            dialog.SetContentView(lay);
            dialog.Show();
        }

        /// <summary>
        /// Clears the port's work flag, closes the test screen's run if that screen is shown, then
        /// resets the button. The null checks let this run before the port or the bar exist.
        /// </summary>
        public void Work_stop()
        {
            if (service != null) service.SetWork(false);
            if (screen is menu_test_fr test) { test.FinishTest(); test.TestResetEnable(); }
            JobEnded();
        }

        void JobEnded()
        {
            in_work = false;
            if (start_btn != null) start_btn.Text = Enums.StringNames.Start;
        }

        /// <summary>
        /// Back returns from any screen to the main menu and leaves the app only from the main
        /// menu.
        /// </summary>
        public override void OnBackPressed()
        {
            if (current == Enums.Menu_items.MENU_MAIN)
                Exit();
            else
                FnMenuSelected(Enums.Menu_items.MENU_MAIN);
        }

        /// <summary>
        /// Work stops before the port is stopped and disposed, so no job is left running on a
        /// disposed port.
        /// </summary>
        public void Exit()
        {
            Work_stop();
            service.Stop();
            service.Dispose();
            Finish();
        }

        #region Bluetooth
        /// <summary>
        /// Returns false when the device has no adapter as well as when Bluetooth is off.
        /// </summary>
        public bool BluetoothCheckOn()
        {
            return BluetoothAdapter.DefaultAdapter != null && BluetoothAdapter.DefaultAdapter.IsEnabled;
        }

        public void BluetoothTurnOn()
        {
            // Does nothing on a device without a Bluetooth adapter.
            BluetoothAdapter.DefaultAdapter?.Enable();
        }

        public void BluetoothConnectOn()
        {
            // The chosen device comes back through OnActivityResult under REQUEST_CONNECT.
            StartActivityForResult(new Intent(this, typeof(BluetoothDeviceList)), REQUEST_CONNECT);
        }

        /// <summary>
        /// Only an OK result for the device list is handled. A missing or empty address turns on
        /// demo mode and nothing is connected; any real address turns demo mode off.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode != REQUEST_CONNECT || resultCode != Result.Ok) return;
            string address = data.GetStringExtra("device_address");
            DEMO = string.IsNullOrEmpty(address);
            if (DEMO) return;
            if (!device_list.Contains(address))
            {
                device_list.Add(address);
                device_list_number.Add(device_list.Count);
            }
            connectedDeviceAddress = address;
            // Devices are treated as classic Bluetooth unless the list returns the device_ble
            // flag.
            service.Connect(address, data.GetBooleanExtra("device_ble", false));
        }
        #endregion

        #region Сообщения порта
        /// <summary>
        /// Passes a message's code, both arguments and its object as text to the current activity;
        /// a null object stays null.
        /// </summary>
        class PortHandler : Handler
        {
            public override void HandleMessage(Message msg)
            {
                activity.PortMessage(msg.What, msg.Arg1, msg.Arg2, msg.Obj?.ToString());
            }
        }

        /// <summary>
        /// Codes 1, 2, 15, 16, 17 and 80 are handled first and return. Any other code is then
        /// checked against four enums in turn, and every switch runs, so a value that matches in
        /// several enums triggers all of them. arg1 is cut to a byte address, so 300 becomes 44.
        /// </summary>
        void PortMessage(int what, int arg1, int arg2, string text)
        {
            byte adr = (byte)arg1;
            switch (what)
            {
                case 1: ShowMessage(text, false); return;
                // Case 2 is read by arg1: the Options screen is rebuilt unless arg1 is 1; 2 shows
                // the text and starts the background read; 0 ends the job.
                case 2:
                    if (current == Enums.Menu_items.MENU_OPTIONS && arg1 != 1) FnMenuSelected(current);
                    if (arg1 == 2)
                    {
                        if (text != null) ShowMessage(text, false);
                        if (Port.GARLATOR_Info.BSL_mode) info_txt.Text = "БПИ: 0%";
                        // This work runs off the UI thread, and BslUpdate sends its screen updates
                        // back through RunOnUiThread. The map is read after the update even when
                        // the update fails.
                        Task.Factory.StartNew(() =>
                        {
                            if (Port.GARLATOR_Info.BSL_mode) BslUpdate();
                            service.Read_Map_GARLATOR();
                        });
                    }
                    if (arg1 == 0) JobEnded();
                    return;
                case 15: (screen as Menu_topologic_fr)?.UpdateTree(adr); return;
                case 16:
                case 80: (screen as Menu_topologic_fr)?.UpdateInfo(text); return;
                // 17 ends the topologic job: it shows the final text, finishes the screen and
                // resets the Start button.
                case 17: (screen as Menu_topologic_fr)?.UpdateInfo(text); (screen as Menu_topologic_fr)?.finish(); JobEnded(); return;
            }
            switch ((Serv_msgs)what)
            {
                case Serv_msgs.msg_Set_Search: (screen as menu_search_fr)?.AddTextBox(adr); break;
                case Serv_msgs.msg_Type_4_Search: (screen as menu_search_fr)?.UpdateTextBox(adr); break;
                case Serv_msgs.msg_Diagnostic: (screen as menu_diagnostic_fr)?.AddTextBox(adr); break;
                case Serv_msgs.msg_Mess: ShowMessage(text, false); JobEnded(); break;
                case Serv_msgs.msg_Search_Error: ShowMessage(text, true); JobEnded(); break;
                // Colours the test screen from the device state the port holds; any state other
                // than alarm, error or normal is shown as not present.
                case Serv_msgs.msg_State_4_Search:
                    menu_test_fr test = screen as menu_test_fr;
                    if (test == null) break;
                    switch (service.GetDevState(adr))
                    {
                        case Enums.StateDevice.st_Alarm: test.TestAlarm(adr); break;
                        case Enums.StateDevice.st_Err: test.TestError(adr); break;
                        case Enums.StateDevice.st_Normal: test.TestNormal(adr); break;
                        default: test.TestNot(adr); break;
                    }
                    break;
                case Serv_msgs.msg_Set_Alarm: (screen as menu_progon_fr)?.ProgonAlarm(adr); break;
                case Serv_msgs.msg_Set_AlarmHW_SW:
                case Serv_msgs.msg_Set_ResetStatus: (screen as menu_progon_fr)?.ProgonNormal(adr); break;
                case Serv_msgs.msg_Set_Error:   // порт шлёт его и для адресов без опроса тревоги (не подключены)
                    // Addresses with alarm polling enabled show an error, and the rest show as not
                    // present.
                    if (!service.GetTestDeviceAlarmEnable(adr)) { (screen as menu_progon_fr)?.ProgonNot(adr); break; }
                    (screen as menu_progon_fr)?.ProgonError(adr); break;
                case Serv_msgs.msg_Connect: (screen as menu_progon_fr)?.ProgonError(adr); break;
                case Serv_msgs.msg_Set_UnConnect: (screen as menu_progon_fr)?.ProgonNot(adr); break;
                // Rewrites the info line with the address, three current values in mA and the
                // status; the ID and Setup messages below append to this text, so they expect it
                // to be written first.
                case Serv_msgs.msg_Req_4_Search:
                case Serv_msgs.msg_Req_4_Testing:
                    double[] req = service.GetDeviceReq();
                    info_txt.Text = Enums.StringNames.Address_full + " " + adr + ": " + req[0] + "/" + req[1] + "/" + req[2] + " мА, " + service.GetDeviceReqStatus();
                    break;
                case Serv_msgs.msg_ID_4_Search:
                case Serv_msgs.msg_ID_4_Testing: info_txt.Text += ", " + text + " v" + arg2; break;
                case Serv_msgs.msg_Setup_4_Search:
                case Serv_msgs.msg_Setup_4_Testing: info_txt.Text += ", R " + text; break;
                case Serv_msgs.msg_Stop_Search:
                case Serv_msgs.msg_Stop_Testing: JobEnded(); break;
            }
            switch ((REQ_TYPE)what)
            {
                case REQ_TYPE.REQ_SEARCH_PRG: (screen as menu_address_fr)?.AddressUpdateList(arg1, arg2); break;
                case REQ_TYPE.REQ_SEARCH_MSG: (screen as menu_address_fr)?.UpdateInfo(text); break;
                case REQ_TYPE.REQ_SEARCH_END: (screen as menu_address_fr)?.UpdateInfo(text); JobEnded(); break;
            }
            switch ((Service_event)what)
            {
                case Service_event.Service_State: (screen as Menu_service_fr)?.UpdateINFO(adr, arg2); break;
                case Service_event.Error: ShowMessage(text, true); break;
            }
            switch ((Handles.TYPE_Message)what)
            {
                case Handles.TYPE_Message.HandleInfo: ShowMessage(text, false); break;
                case Handles.TYPE_Message.HandleBSL: info_txt.Text = "БПИ: " + text; break;
            }
        }
        #endregion

        // Обновление ПО БПИ; после перезагрузки БПИ читается его версия
        void BslUpdate()
        {
            // Both the update and the version read must return Err_No. Because && short-circuits,
            // the version is not read after a failed update, and the timer starts only on success.
            bool ok = service.BSL_update(Assets, Port.GARLATOR_Info.Data_Is_Valid) == Enums.Err_port.Err_No && service.Get_Version_GARLATOR() == Enums.Err_port.Err_No;
            if (ok) service.StartTimer(true);
            RunOnUiThread(() =>
            {
                // The Options screen is rebuilt so it picks up the new firmware data.
                if (current == Enums.Menu_items.MENU_OPTIONS) FnMenuSelected(current);
                info_txt.Text = ok ? "БПИ: ПО обновлено, v." + service.GARLATOR_info.GetStringBPIinfo() : "БПИ: ошибка обновления ПО";
            });
        }

        public void ShowDevice(byte adr)
        {
            info_txt.Text = Enums.StringNames.Address_full + " " + adr;
        }

        public void ShowMessage(string text, bool error)
        {
            Toast.MakeText(this, text, error ? ToastLength.Long : ToastLength.Short).Show();
        }

        public void SetServiceText(byte adr)
        {
            // The title shows the address and its device type as text.
            Title = Enums.StringNames.Address_full + " " + adr + " " + General.Device.Type_2_String(service.GetDeviceType(adr), true);
        }

        public void SetExtMenuProgon()
        {
            info_txt.Text = "";
        }

        // Звук: на стенде нет динамика, сигналы только отмечаются
        public void BeepOK() { }
        public void BeepError() { }
        public void SoundOff() { }

        public bool GestureShown()
        {
            return false;
        }

        /// <summary>
        /// Reads the current pixel size. ConfigChanges in the Activity attribute means rotation
        /// does not recreate the activity, so these values change only when this method is called
        /// again.
        /// </summary>
        public void UpdateDisplaySize()
        {
            DisplayWidth = Resources.DisplayMetrics.WidthPixels;
            DisplayHeight = Resources.DisplayMetrics.HeightPixels;
        }

        /// <summary>
        /// Multiplies by density and truncates; at density 2.75, 10 dp gives 27.5, which becomes
        /// 27. Uses the static context, so OnCreate must have run.
        /// </summary>
        public static int GetPxfromDP(int dp)
        {
            return (int)(dp * context.Resources.DisplayMetrics.Density);
        }

        /// <summary>
        /// These static wrappers pass straight to the port and need the port created in OnCreate.
        /// </summary>
        public static void Set_aru(bool enable)
        {
            service.SetARU(enable);
        }

        public static void Set_r_measure(bool enable)
        {
            service.SetR(enable);
        }

        public static void Set_line(byte line)
        {
            service.Set_Line(line);
        }

        #region Отображение значений
        /// <summary>
        /// An asterisk is put in front of the text when changed is true; the result is a Java
        /// string for Android text views.
        /// </summary>
        public Java.Lang.ICharSequence GetConvertValue(double value, double dop_value, bool changed, bool show_type, Enums.Convert_Type type = Enums.Convert_Type.NULL)
        {
            string txt = General.Device.GetConvertValue(value, dop_value, type, raw_data, show_type);
            return new Java.Lang.String(changed ? "*" + txt : txt);
        }

        /// <summary>
        /// Alarm shows red, error yellow and normal green; any other state shows gray.
        /// </summary>
        public Color GetDeviceColor(byte adr, bool b)
        {
            switch (service.GetStateDevice(adr))
            {
                case Enums.StateDevice.st_Alarm: return Color.ParseColor(Enums.Colors.Red);
                case Enums.StateDevice.st_Err: return Color.ParseColor(Enums.Colors.Yellow);
                case Enums.StateDevice.st_Normal: return Color.ParseColor(Enums.Colors.Green);
                default: return Color.ParseColor(Enums.Colors.Gray);
            }
        }

        /// <summary>
        /// Only the yellow error background gets black text; all others get white.
        /// </summary>
        public Color GetDeviceTextColor(byte adr)
        {
            return service.GetStateDevice(adr) == Enums.StateDevice.st_Err ? Color.Black : Color.White;
        }

        /// <summary>
        /// Same state mapping as GetDeviceColor, but it returns drawable resources.
        /// </summary>
        public int GetDeviceResourceColor(byte adr)
        {
            switch (service.GetStateDevice(adr))
            {
                case Enums.StateDevice.st_Alarm: return Resource.Drawable.Red;
                case Enums.StateDevice.st_Err: return Resource.Drawable.Yellow;
                case Enums.StateDevice.st_Normal: return Resource.Drawable.LightGreen;
                default: return Resource.Drawable.no_device;
            }
        }

        /// <summary>
        /// Same mapping again, using the LED menu drawables.
        /// </summary>
        public int GetDeviceResourceColorFull(byte adr)
        {
            switch (service.GetStateDevice(adr))
            {
                case Enums.StateDevice.st_Alarm: return Resource.Drawable.led_menu_muiar_on;
                case Enums.StateDevice.st_Err: return Resource.Drawable.led_menu_weather_on;
                case Enums.StateDevice.st_Normal: return Resource.Drawable.led_menu_on;
                default: return Resource.Drawable.led_menu_off;
            }
        }

        // Код загрязнения камеры (ID1 биты 5-7), как в IPDOTA_0x09_0x0A.GetErrorExtString: 3 - норма
        static readonly string[] infect_name = { "Нет сигнала", "Средне", "Низко", "Норма", "Низко", "Средне", "Сильно", "Чистка!" };
        /// <summary>
        /// Both arrays have eight entries indexed by the same code, so each name lines up with its
        /// level.
        /// </summary>
        static readonly string[] infect_level = { "-100%", "-50%", "-25%", "0%", "25%", "50%", "75%", "100%" };

        /// <summary>
        /// Only the low three bits are used, so the caller must pass the code already shifted down;
        /// any int then indexes 0 to 7. Code 11 becomes 3, giving "Норма 0%" in full form and "0%"
        /// in short form.
        /// </summary>
        public string GetInfectText(int code, bool full)
        {
            return (full ? infect_name[code & 7] + " " : "") + infect_level[code & 7];
        }

        public int GetInfectResourceColor(int extErrors)
        {
            // Compares the whole value without a mask, so only exactly 3 gets the plain border and
            // every other value gets orange.
            return extErrors != 3 ? Resource.Drawable.border_orange_rectangle : Resource.Drawable.border_layout;
        }

        public void SetBackgndDraw(View v, Drawable d)
        {
            v.Background = d;
        }
        #endregion
    }
}
