/*
 * Runs a dialog-styled device picker that returns the chosen device's address and a BLE flag to
 * the caller through the activity result; choices from the discovered list also carry a bonded
 * flag. It lists the connected bonded device and scans for nearby devices whose names contain a
 * fixed marker. A nested broadcast receiver appends scan results as they arrive and signals when a
 * scan ends. Two one-second timers share static flags with the receiver and DoDiscovery: one
 * counts the seconds of a running scan, the other waits a few seconds after a scan ends, checks
 * permissions and restarts discovery on the UI thread. Scanning therefore repeats until the user
 * picks a device or backs out.
 */
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace IXBENEX.Droid
{
    // The Activity for scanning and selecting the device
    [Activity(Label = "@string/bt_search", Theme = "@android:style/Theme.Dialog", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden)]

    public class BluetoothDeviceList : Activity
    {
        /// <summary>
        /// Row count of the two string tables allocated in OnCreate.
        /// </summary>
        private static readonly int size = 20;
        /// <summary>
        /// Number of one-second ticks CheckStatusDisFinish waits after a scan ends before it
        /// restarts discovery.
        /// </summary>
        private static readonly int update_time_sec = 5;
        /// <summary>
        /// Number of one-second ticks CheckStatusDisStart counts after DoDiscovery before it treats
        /// the scan as over, and then only if the adapter no longer reports discovering.
        /// </summary>
        private static readonly int stop_time_sec = 15;

        /// <summary>
        /// Result extra keys read by the caller; the address extra is an empty string when the user
        /// backs out or picks demo mode.
        /// </summary>
        public const string EXTRA_DEVICE_ADDRESS = "device_address";

        /// <summary>
        /// Boolean extra, true when the chosen device reports type Le.
        /// </summary>
        public const string EXTRA_DEVICE_BLE = "device_ble";  

        /// <summary>
        /// Boolean extra, set only for devices chosen from the discovered list.
        /// </summary>
        public const string EXTRA_DEVICE_BONDED = "device_bonded";

        /// <summary>
        /// Last device resolved from a list click; being static it outlives this activity instance,
        /// DevicePairedListClick reuses it when the address matches, and DeviceListConnect reads it
        /// directly.
        /// </summary>
        private static BluetoothDevice device = null;

        private static BluetoothAdapter adapter;

        /// <summary>
        /// Labels and addresses are kept in parallel: the row at position n in an adapter has its
        /// address at index n in the matching JavaList, which is how the click handlers turn a
        /// tapped row into a MAC.
        /// </summary>
        private static ArrayAdapter<string> pairedDevicesAdapter;
        private static JavaList<string> pairedDevicesAdapterAdr;

        /// <summary>
        /// Static so the nested Receiver can append to them without a reference to the activity.
        /// </summary>
        private static ArrayAdapter<string> newDevicesAdapter;
        private static JavaList<string> newDevicesAdapterAdr;

        /// <summary>
        /// One receiver instance registered for three actions; OnDestroy unregisters it once, which
        /// drops all three registrations.
        /// </summary>
        private Receiver receiver;

        /// <summary>
        /// Handles scan broadcasts: appends qualifying found devices to the discovered list and,
        /// when a scan ends, resets the title and hands control to the post-scan timer by flipping
        /// the shared flags.
        /// </summary>
        public class Receiver : BroadcastReceiver
        {
            private readonly Activity chat;
            public Receiver(Activity _chat)
            {
                this.chat = _chat;
            }
            public override void OnReceive(Context context, Intent intent)
            {
                string action;

                action = intent.Action; // Get the BluetoothDevice object from the Intent

                if (action == BluetoothDevice.ActionFound)
                {
                    BluetoothDevice device = (BluetoothDevice)intent.GetParcelableExtra(BluetoothDevice.ExtraDevice);
                    // A found device is listed only if it is not the connected one, is not already
                    // listed (the same address can be broadcast several times in one scan), has a
                    // name, and that name contains the marker substring.
                    if ((device.Address != MainActivity.connectedDeviceAddress) && !newDevicesAdapterAdr.Contains(device.Address) && (device.Name != null) && (device.Name.Contains("GARLATOR")))
                    {
                        // device_list_number runs parallel to device_list, so the address's index
                        // in one gives its number in the other. A label looks like "[3] Name
                        // (44:55)": Substring(12) of 00:11:22:33:44:55 keeps the last two octets.
                        if (device_list.Contains(device.Address))
                        {
                            newDevicesAdapter.Add("[" + device_list_number[device_list.IndexOf(device.Address)].ToString() + "] " + device.Name + " (" + device.Address.Substring(12) + ")");
                            newDevicesAdapterAdr.Add(device.Address);
                        }
                        else
                        {
                            // Devices absent from the saved list get a dash instead of a number.
                            newDevicesAdapter.Add("[-] " + device.Name + " (" + device.Address.Substring(12) + ")");
                            newDevicesAdapterAdr.Add(device.Address);
                        }
                    }
                }
                // When discovery is finished, change the Activity title
                else if (action == BluetoothAdapter.ActionDiscoveryFinished)
                {
                    chat.SetProgressBarIndeterminateVisibility(false);
                    chat.Title = Enums.StringNames.Select_device;
                    // Switches from the running-scan counter to the post-scan counter without
                    // waiting for stop_time_sec to elapse.
                    BluetoothDeviceList.start_timer_dis_finish = true;
                    BluetoothDeviceList.start_timer_dis_start = false;
                }
            }
        }

        /// <summary>
        /// Both lists are assigned from MainActivity in OnCreate, so they are the same list
        /// instances, read as a pair.
        /// </summary>
        private static List<string> device_list = null;

        private static List<int> device_list_number = null;

        private static string[,] SortedDevice;

        private static string[,] NotSortedDevice;

        private static Timer timer_dis_start;

        private static Timer timer_dis_finish;

        /// <summary>
        /// Set when a scan has ended; CheckStatusDisFinish counts ticks only while it is true.
        /// </summary>
        private static bool start_timer_dis_finish = false;

        /// <summary>
        /// Set by DoDiscovery; CheckStatusDisStart counts ticks only while it is true. Both flags
        /// are written from the UI thread, the receiver and the timer threads.
        /// </summary>
        private static bool start_timer_dis_start = false;

        private static bool is_ble = false;

        /// <summary>
        /// True once the permission alert has been shown, which keeps the per-tick check from
        /// stacking dialogs; only the demo button clears it.
        /// </summary>
        private static bool ask_per = false;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Must precede SetContentView, since window features cannot be requested after content
            // is set; it enables the title spinner toggled during scans.
            RequestWindowFeature(WindowFeatures.IndeterminateProgress); 

            SetContentView(Resource.Layout.Main_Devices);

            // Set result CANCELED in case the user backs
            SetResult(Result.Canceled);

            // A tap outside the dialog does not close it, so the result is set only by a list
            // click, the demo button or Back.
            SetFinishOnTouchOutside(false);

            // Each timer gets its own counter object as callback state. Both fire at once and then
            // every 1000 ms on thread-pool threads; as wired below, timer_dis_start runs
            // CheckStatusDisFinish and timer_dis_finish runs CheckStatusDisStart.
            TimerDiscovery m_Start = new TimerDiscovery();
            TimerDiscovery m_Finish = new TimerDiscovery();

            TimerCallback tcb_start = new TimerCallback(CheckStatusDisFinish);
            TimerCallback tcb = new TimerCallback(CheckStatusDisStart);
            timer_dis_start = new Timer(tcb_start, m_Start, 0, 1000);
            timer_dis_finish = new Timer(tcb, m_Finish, 0, 1000);

            // Initialize array adapters. One for already paired devices and
            // one for newly discovered devices
            pairedDevicesAdapter = new ArrayAdapter<string>(this, Resource.Layout.Device_Name);
            newDevicesAdapter = new ArrayAdapter<string>(this, Resource.Layout.Device_Name);
            pairedDevicesAdapterAdr = new JavaList<string>();
            newDevicesAdapterAdr = new JavaList<string>();

            // Find and set up the ListView for paired devices
            var pairedListView = FindViewById<ListView>(Resource.Id.paired_devices);
            pairedListView.Adapter = pairedDevicesAdapter;
            pairedListView.ItemClick += DevicePairedListClick;

            // Find and set up the ListView for newly discovered devices
            var newDevicesListView = FindViewById<ListView>(Resource.Id.new_devices);
            newDevicesListView.Adapter = newDevicesAdapter;
            newDevicesListView.ItemClick += DeviceListClick;
            

            // Register for broadcasts when a device is discovered
            if ((int)Build.VERSION.SdkInt >= 23)
            {
                // On API 23 and later each permission that is not granted is requested on its own
                // with request code 0; exceptions from the check are ignored.
                List<string> anyPermissions = new List<string>();

                anyPermissions.Add("android.permission.BLUETOOTH"); 
                anyPermissions.Add("android.permission.BLUETOOTH_ADMIN");   
                anyPermissions.Add("android.permission.ACCESS_COARSE_LOCATION"); 
                anyPermissions.Add("android.permission.ACCESS_FINE_LOCATION"); 
                anyPermissions.Add("android.permission.WRITE_SYNC_SETTINGS");

                foreach (string x in anyPermissions)
                {
                    try
                    {
                        if (CheckSelfPermission(x) != Permission.Granted)
                        {
                            string[] perms = new string[1];
                            perms[0] = x;
                            RequestPermissions(perms, 0);
                        }
                    }
                    catch
                    {

                    }
                }
            }

            receiver = new Receiver(this);
            IntentFilter filter;

            filter = new IntentFilter(BluetoothDevice.ActionFound);
            RegisterReceiver(receiver, filter);

            // Register for broadcasts when discovery has finished
            filter = new IntentFilter(BluetoothAdapter.ActionDiscoveryFinished);
            RegisterReceiver(receiver, filter);

            // Register for broadcasts when bonded state is changed
            filter = new IntentFilter(BluetoothDevice.ActionBondStateChanged);
            RegisterReceiver(receiver, filter);

            // Get the local Bluetooth adapter
            adapter = BluetoothAdapter.DefaultAdapter;

            // Get a set of currently paired devices
            var pairedDevices = adapter.BondedDevices;

            // The paired section is shown even when it ends up holding only the placeholder row.
            FindViewById(Resource.Id.title_paired_devices).Visibility = ViewStates.Visible;

            SortedDevice = new string[size, 3];
            NotSortedDevice = new string[size, 2];

            // Shares MainActivity's lists; both the Receiver and the paired-list label look up
            // device numbers through them.
            device_list_number = MainActivity.device_list_number;
            device_list = MainActivity.device_list;

            // If there are paired devices, add each one to the ArrayAdapter
            if (pairedDevices.Count > 0)
            {
                // Only the bonded device whose address equals the connected address is listed, so
                // this section shows the connected device if it is bonded.
                foreach (var device in pairedDevices)
                {
                    if (device.Address == MainActivity.connectedDeviceAddress)
                    {
                        pairedDevicesAdapter.Add("[" + device_list_number[device_list.IndexOf(device.Address)].ToString() + "] " + device.Name + " (" + device.Address.Substring(12) + ")");
                        pairedDevicesAdapterAdr.Add(device.Address);
                    }
                }
            }
            // Placeholder row with address "0"; CheckMAC rejects it, so tapping it does nothing.
            if (pairedDevicesAdapter.Count == 0)
            {
                string noDevices = "[-] " + this.Resources.GetText(Resource.String.none_paired);
                pairedDevicesAdapter.Add(noDevices);
                pairedDevicesAdapterAdr.Add("0");
            }

            // Cancel a scan already in progress, then start a new one and arm the running-scan
            // counter.
            CancelDiscovery();
            DoDiscovery();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Stops scanning, removes the receiver and disposes both timers so no further ticks
            // are scheduled after the activity is gone.
            if (adapter != null)
            {
                adapter.CancelDiscovery();
            }
            UnregisterReceiver(receiver);
            timer_dis_start.Dispose();
            timer_dis_finish.Dispose();
        }

        private void CancelDiscovery()
        {

            // CancelDiscovery is sent only while a scan is actually running.
            if (adapter.IsDiscovering)
            {
                adapter.CancelDiscovery();
            }
        }

        private void DoDiscovery()
        {
            // Indicate scanning in the title
            SetProgressBarIndeterminateVisibility(true);
            // The receiver puts the normal title back when the scan finishes.
            SetTitle(Resource.String.Scanning);

            // Turn on sub-title for new devices
            FindViewById(Resource.Id.title_new_devices).Visibility = ViewStates.Visible;
            FindViewById(Resource.Id.new_devices).Visibility = ViewStates.Visible;

            // Request discover from BluetoothAdapter
            adapter.StartDiscovery();
            // Arms CheckStatusDisStart, which counts the seconds of this scan.
            start_timer_dis_start = true;
        }

        // The on-click listener for all devices in the ListViews
        private void DevicePairedListClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Cancel discovery because it's costly and we're about to connect
            CancelDiscovery();
            // The row position indexes the parallel address list.
            string info = pairedDevicesAdapterAdr[e.Position];
            if (CheckMAC(info))
            {
                // Clearing both flags stops the timers from restarting discovery while the
                // activity finishes.
                start_timer_dis_finish = false;
                start_timer_dis_start = false;
                // Reuses the cached static device when it already has this address.
                if (device == null || device.Address != info)
                    device = adapter.GetRemoteDevice(info);
                is_ble = (device.Type == BluetoothDeviceType.Le);
                if (CheckMAC(info))
                {
                    // Create the result Intent and include the MAC address
                    Intent intent = new Intent();
                    if (is_ble)
                        intent.PutExtra(EXTRA_DEVICE_ADDRESS, info);
                    else
                        intent.PutExtra(EXTRA_DEVICE_ADDRESS, info);
                    // The caller learns BLE or classic from this flag.
                    intent.PutExtra(EXTRA_DEVICE_BLE, is_ble);

                    // Set result and finish this Activity
                    SetResult(Result.Ok, intent);
                    Finish();
                }
            }
        }
        private void DeviceListClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Cancel discovery because it's costly and we're about to connect
            CancelDiscovery();
            SetProgressBarIndeterminateVisibility(false);
            // The row position indexes the parallel address list of discovered devices.
            string info = newDevicesAdapterAdr[e.Position];

            if (CheckMAC(info))
            {
                start_timer_dis_finish = false;
                // Clearing both flags stops automatic rescans from here on, including while a bond
                // is being created.
                start_timer_dis_start = false;
                device = adapter.GetRemoteDevice(info);
                is_ble = (device.Type == BluetoothDeviceType.Le);
                // A BLE device needs the phone's BLE feature; without it a toast (in Russian)
                // reports that BLE devices are not supported and the picker stays open.
                if (is_ble && !PackageManager.HasSystemFeature(PackageManager.FeatureBluetoothLe))
                {
                    Toast.MakeText(this, "Ваше устройство не поддерживает BLE устройства", ToastLength.Long).Show();
                    return;
                }

                // An unbonded classic device starts pairing and the picker stays open, so the user
                // taps it again once bonded; BLE devices skip bonding and return at once.
                if ((device.BondState != Bond.Bonded) && !is_ble)
                {
                    device.CreateBond();
                }
                else
                {
                    // Cancel discovery because it's costly and we're about to connect
                    CancelDiscovery();

                    // Create the result Intent and include the MAC address
                    Intent intent = new Intent();
                    intent.PutExtra(EXTRA_DEVICE_ADDRESS, device.Address);
                    intent.PutExtra(EXTRA_DEVICE_BLE, is_ble);
                    // Tells the caller whether the device was already bonded; a BLE device can
                    // return false here.
                    intent.PutExtra(EXTRA_DEVICE_BONDED, device.BondState == Bond.Bonded);

                    // Set result and finish this Activity
                    SetResult(Result.Ok, intent);
                    Finish();
                }
            }
        }

        /// <summary>
        /// Returns only the static device's address, with no BLE flag, so it relies on an earlier
        /// list click having set device.
        /// </summary>
        public void DeviceListConnect(Object sender, EventArgs e)
        {
            // Cancel discovery because it's costly and we're about to connect
            CancelDiscovery();

            // Create the result Intent and include the MAC address
            Intent intent = new Intent();
            intent.PutExtra(EXTRA_DEVICE_ADDRESS, device.Address);
            SetResult(Result.Ok, intent);
            Finish();
        }

        /// <summary>
        /// Matches strings that end in six colon-separated hex pairs: 00:11:22:33:44:55 passes,
        /// while the placeholder "0" fails.
        /// </summary>
        private bool CheckMAC(string mac_addr)
        {
            Regex MACTest = new Regex("([0-9a-fA-F]{2}[:]){5}([0-9a-fA-F]{2})$");
            return MACTest.IsMatch(mac_addr);
        }

        /// <summary>
        /// Returns the address's position in device_list, or -1 when the list is empty or the
        /// address is absent.
        /// </summary>
        public int PreferanceCheckDevice(string _device)
        {
            if (device_list.Count == 0)
            {
                return -1;
            }
            return device_list.IndexOf(_device);
        }

        /// <param name="state">FinishDis</param>
        public void CheckStatusDisFinish(Object state)
        {
            // Post-scan tick: while start_timer_dis_finish is set it counts ticks, rechecks
            // permissions on API 23+ and, on reaching update_time_sec, restarts discovery;
            // otherwise the counter is held at zero.
            TimerDiscovery m_device = (TimerDiscovery)state;
            if (start_timer_dis_finish)
            {
                m_device.counter++;
                // Same five permissions as OnCreate; check_p ends true if any one is not granted,
                // and the check repeats every tick until the alert has been shown.
                if ((int)Build.VERSION.SdkInt >= 23)
                {
                    List<string> anyPermissions = new List<string>();

                    anyPermissions.Add("android.permission.BLUETOOTH");
                    anyPermissions.Add("android.permission.BLUETOOTH_ADMIN");
                    anyPermissions.Add("android.permission.ACCESS_COARSE_LOCATION");
                    anyPermissions.Add("android.permission.ACCESS_FINE_LOCATION");
                    anyPermissions.Add("android.permission.WRITE_SYNC_SETTINGS");

                    bool check_p = false;

                    foreach (string x in anyPermissions)
                    {
                        try
                        {
                            if (CheckSelfPermission(x) != Permission.Granted)
                            {
                                check_p = true;
                            }
                        }
                        catch (Exception ex)
                        {

                        }
                    }

                    // This runs on a timer thread, so the dialog is built on the UI thread;
                    // ask_per is set before Show so later ticks skip this block.
                    if (check_p && !ask_per)
                    {
                        try
                        {
                            RunOnUiThread(() =>
                            {
                                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                                alert.SetTitle("Предупреждение!");
                                alert.SetMessage("Для возможности найти БПИ необходимо предоставить программе запрашиваемые права. Предоставить их вы можете при запуске программы или через меню настроек");
                                // The positive button opens the app's system settings page; a
                                // failure to start it is ignored, the picker stays open, and
                                // ask_per stays true so the alert is not shown again.
                                alert.SetPositiveButton("Перейти к настройкам", (senderAlert, args) =>
                                {
                                    global::Android.Net.Uri uri = global::Android.Net.Uri.Parse("package:" + global::Android.App.Application.Context.PackageName);
                                    Intent intent = new Intent(global::Android.Provider.Settings.ActionApplicationDetailsSettings, uri);
                                    try
                                    {
                                        StartActivity(intent);
                                    }
                                    catch
                                    {
                                    }
                                });
                                alert.SetCancelable(false);
                                // The demo button finishes with Canceled and an empty address, and
                                // clears ask_per so the alert can appear on a later visit.
                                alert.SetNegativeButton("Демо", (senderAlert, args) =>
                                {
                                    Intent intent = new Intent();
                                    intent.PutExtra(EXTRA_DEVICE_ADDRESS, "");
                                    ask_per = false;
                                    SetResult(Result.Canceled, intent);
                                    Finish();
                                });
                                global::Android.App.Dialog alert_d = alert.Create();
                                ask_per = true;
                                alert_d.Show();
                            });
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }
            }
            else
            {
                m_device.counter = 0;
            }
            // Example: the receiver sets the flag; five ticks later the counter reaches 5,
            // discovery is cancelled, the thread sleeps 200 ms before posting DoDiscovery, and
            // DoDiscovery re-arms the running-scan flag.
            if (m_device.counter >= update_time_sec)
            {
                RunOnUiThread(() =>
                {
                    CancelDiscovery();
                });
                Thread.Sleep(200);
                RunOnUiThread(() =>
                {
                    DoDiscovery();
                });
                m_device.counter = 0;
                // With the flag cleared, later ticks keep the counter at zero until the next scan
                // ends.
                start_timer_dis_finish = false;
            }
        }

        /// <param name="state">StartDIs</param>
        public void CheckStatusDisStart(Object state)
        {
            // Running-scan tick: counts while start_timer_dis_start is set. After stop_time_sec
            // ticks, if the adapter reports no scan, it switches to the post-scan counter even
            // without a finished broadcast; while the adapter is still discovering, counting
            // continues past 15.
            TimerDiscovery m_device = (TimerDiscovery)state;
            if (start_timer_dis_start)
                m_device.counter++;
            else
                m_device.counter = 0;
            if ((m_device.counter >= stop_time_sec && !adapter.IsDiscovering))
            {
                start_timer_dis_finish = true;
                start_timer_dis_start = false;
                m_device.counter = 0;
            }
        }

        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            // Back cancels with an empty address extra; every key returns true, so other keys are
            // consumed without default handling.
            if (keyCode == Keycode.Back)
            {
                SetProgressBarIndeterminateVisibility(false);
                CancelDiscovery();
                Intent intent = new Intent();
                intent.PutExtra(EXTRA_DEVICE_ADDRESS, "");
                SetResult(Result.Canceled, intent);
                Finish();
            }
            return true;
        }
    }

    /// <summary>
    /// Tick counter passed as Timer state; each timer changes its own instance from its callback
    /// thread.
    /// </summary>
    internal class TimerDiscovery
    {
        public int counter;
    }
}
