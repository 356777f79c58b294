// Test helper: runs the real MainActivity, as the host does, on one main looper thread, with a simulated GARLATOR
// line in Bluetooth range and its own preferences folder; the test acts through the screen (tap, hold, type, back).
using System;
using System.IO;
using System.Threading;
using Android.App;
using Android.Bluetooth;
using Android.OS;
using Garlator;
using IXBENEX.Droid;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IXBENEX.Tests
{
    public sealed class App : IDisposable
    {
        public readonly GarlatorAdapter Line;
        public readonly string Data;

        /// <summary>
        /// One main looper thread serves every test; it is started once, and the wait keeps the
        /// first Ui call from running before the looper is prepared.
        /// </summary>
        static App()
        {
            var ready = new ManualResetEventSlim();
            new Thread(() => { Looper.PrepareMainLooper(); ready.Set(); Looper.Loop(); }) { IsBackground = true }.Start();
            ready.Wait();
        }

        // line: a line description (stubs/Garlator/line.txt format), or null for the default line; data: a preferences
        // folder to start from (a restart of the app), or null for a new one
        public App(string line = null, string data = null)
        {
            // Each App gets a new temp folder unless a folder from an earlier App is passed in;
            // IXBENEX_DATA is set before the launch so the app reads and writes there.
            Data = data ?? Directory.CreateTempSubdirectory("ixbenex").FullName;
            Environment.SetEnvironmentVariable("IXBENEX_DATA", Data);
            // Devices a previous test put in range would otherwise show in this one's device list.
            BluetoothAdapter.DefaultAdapter.ClearRange();
            MainActivity.connectedDeviceAddress = null;
            Line = line == null ? GarlatorAdapter.Default() : GarlatorAdapter.FromText(line);
            MainActivity.connectedDeviceAddress = null; // a new app process: no adapter chosen yet
            // These static lists outlive an App in the same process and are cleared as a new
            // process would start.
            MainActivity.device_list.Clear(); MainActivity.device_list_number.Clear();
            // The name and address the tests tap and look up (ConnectTests.Classic).
            BluetoothAdapter.DefaultAdapter.PutInRange("GARLATOR-A 01", "00:12:6F:00:00:01", BluetoothDeviceType.Classic, Line);
            Ui(() => { AndroidHost.Reset(); AndroidHost.Launch(typeof(MainActivity)); });
        }

        /// <summary>
        /// Runs the action on the main looper and returns only once it is done; host views are
        /// touched only there.
        /// </summary>
        public void Ui(Action action) => Looper.MainLooper.RunAndWait(action);

        public string Screen()
        {
            string s = null;
            Ui(() => s = AndroidHost.Dump());
            return s;
        }

        public void Tap(string key) => Touch(key, AndroidHost.Tap);

        public void Hold(string key) => Touch(key, AndroidHost.Hold);

        /// <summary>
        /// Waits for the key first, then fails with the whole screen when Find gives nothing or the
        /// view does not take the touch.
        /// </summary>
        void Touch(string key, Func<Android.Views.View, bool> touch)
        {
            WaitFor(key);
            bool took = false;
            Ui(() => took = AndroidHost.Find(key) is Android.Views.View v && touch(v));
            Assert.True(took, "nothing took the touch: " + key + "\n" + Screen());
        }

        public void Type(string id, string text) => Ui(() => Assert.True(AndroidHost.Type(AndroidHost.Find(id), text)));

        public void Back() => Ui(AndroidHost.Back);

        // Waits until the screen shows the text; returns the screen
        public string WaitFor(string text, int seconds = 20)
        {
            string s = Screen();
            for (DateTime end = DateTime.UtcNow.AddSeconds(seconds); !s.Contains(text) && DateTime.UtcNow < end; s = Screen())
                Thread.Sleep(50);
            Assert.True(s.Contains(text), "not on screen: " + text + "\n" + s);
            return s;
        }

        // Options → device list → the adapter (bonded at the first tap) → connected
        public void Connect()
        {
            Tap("Настройки");
            Tap("Выбор Bluetooth устройства");
            Tap("GARLATOR-A 01");
            // One second for the bonding; if the list is still shown, the first tap only bonded,
            // so it is tapped again.
            Thread.Sleep(1000);
            if (Screen().Contains("== BluetoothDeviceList")) Tap("GARLATOR-A 01");
            WaitFor("БПИ v.");
            Back();
        }

        public void Dispose()
        {
            // Exits only when an activity is on top, then waits 300 ms before the host is reset.
            Ui(() => { if (AndroidHost.Top != null) MainActivity.activity.Exit(); });
            Thread.Sleep(300);
            Ui(AndroidHost.Reset);
        }
    }
}
