/*
 * Drives the app from its settings screen to a simulated adapter that sits in the default
 * BluetoothAdapter's range, then checks bonding, the connected status line and the service state.
 * Each test builds an App, adds devices with PutInRange, taps through the menus and waits for
 * screen text. The order of the steps matters: an entry can only be tapped once the device list
 * shows it. Status reads MainActivity's device lists, so it can only run after the list has been
 * filled.
 */
using System.Threading;
using Android.Bluetooth;
using Garlator;
using IXBENEX.Droid;
using Xunit;

namespace IXBENEX.Tests
{
    // Options → "Выбор Bluetooth устройства" → the adapter: classic RFCOMM and BLE
    public class ConnectTests
    {
        const string Classic = "00:12:6F:00:00:01", Ble = "00:12:6F:00:00:02";

        /// <summary>
        /// Finds the address's index in MainActivity.device_list and takes the bracketed number at
        /// the same index in device_list_number, so the address must already be listed.
        /// </summary>
        static string Status(string address, string version) =>
            "[" + MainActivity.device_list_number[MainActivity.device_list.IndexOf(address)] + "] БПИ v." + version;

        [Fact]
        public void ClassicAdapterIsBondedConnectedAndKeptAlive()
        {
            // The line's "version 5 2 0 0" row is what the status line later shows as "5.2 (PRO)".
            using var app = new App("version 5 2 0 0\n1 1 - normal 24000508 0100140F0000\n");
            var radio = BluetoothAdapter.DefaultAdapter;
            radio.PutInRange("GARLATOR-A BLE 02", Ble, BluetoothDeviceType.Le, GarlatorAdapter.FromText(""));
            // A classic device whose name doesn't match stays out of the list, which is checked
            // below.
            radio.PutInRange("HC-05", "98:D3:31:00:00:05", BluetoothDeviceType.Classic, GarlatorAdapter.FromText(""));
            app.Tap("Настройки");
            app.Tap("Выбор Bluetooth устройства");
            // Entries show the name plus the last two address bytes: "00:12:6F:00:00:02" is listed
            // as "(00:02)".
            app.WaitFor("[-] GARLATOR-A 01 (00:01)");
            Assert.DoesNotContain("HC-05", app.WaitFor("Выберите устройство"));
            Assert.Contains("[-] GARLATOR-A BLE 02 (00:02)", app.Screen());
            app.Tap("GARLATOR-A 01");
            // Polls up to 50 times at 50 ms, about 2.5 s, because bonding finishes after the tap
            // returns.
            for (int i = 0; i < 50 && radio.GetRemoteDevice(Classic).BondState != Bond.Bonded; i++) Thread.Sleep(50);
            Assert.Equal(Bond.Bonded, radio.GetRemoteDevice(Classic).BondState);
            // The first tap only bonds and leaves the list open, so a second tap is needed to
            // connect.
            Assert.Contains("== BluetoothDeviceList", app.Screen());
            app.Tap("GARLATOR-A 01");
            Assert.Contains(Status(Classic, "5.2 (PRO)"), app.WaitFor("БПИ v."));

            // Changes the simulated version while connected, so only a later keep-alive poll can
            // bring "5.3" to the screen.
            app.Line.Minor = 3;
            app.Line.SoftVer = 1;
            System.GC.Collect(); System.GC.WaitForPendingFinalizers(); // the keep-alive timer must outlive a collection
            // Gives the keep-alive timer time to run after the forced collection.
            Thread.Sleep(5000);
            Assert.True(MainActivity.service.GetState());
            app.Back();
            app.Tap("Настройки");
            // With Minor 3 and SoftVer 1 the status reads "5.3", and the "(PRO)" suffix is gone.
            Assert.DoesNotContain("(PRO)", app.WaitFor(Status(Classic, "5.3")));
        }

        [Fact]
        public void BleAdapterConnectsThroughGattAndRunsASearchAndADiagnostic()
        {
            // dm_startAdr and dm_endAdr limit the search and the diagnostic to addresses 5 and 6,
            // which are the two devices on the BLE adapter's line.
            using var app = new App(null, SearchTests.Data("int\tdm_startAdr\t5\nint\tdm_endAdr\t6\n"));
            BluetoothAdapter.DefaultAdapter.PutInRange("GARLATOR-A BLE 02", Ble, BluetoothDeviceType.Le, GarlatorAdapter.FromText(
                "version 4 9 0 0\n5 1 - normal 24000508 0500140F0000\n6 2 - normal 3500201032320000 060510208C0403326EAA000110007239\n"));
            app.Tap("Настройки");
            app.Tap("Выбор Bluetooth устройства");
            app.Tap("GARLATOR-A BLE 02");
            Assert.Contains(Status(Ble, "4.9 (PRO)"), app.WaitFor("БПИ v."));
            Assert.Equal(Bond.Bonded, BluetoothAdapter.DefaultAdapter.GetRemoteDevice(Ble).BondState);
            // a tap on a classic adapter starts its bonding; then the paired BLE adapter is chosen: it connects as BLE again
            app.Tap("Выбор Bluetooth устройства");
            app.Tap("GARLATOR-A 01");
            app.Tap("GARLATOR-A BLE 02");
            Assert.Contains(Status(Ble, "4.9 (PRO)"), app.WaitFor("БПИ v."));
            app.Back();
            app.Tap("Сервис");
            app.Tap("Старт");
            app.WaitFor("Поиск успешно завершен");
            Assert.Contains("text_adr \"5\"", app.Screen());
            app.Back();
            app.Tap("Диагностика");
            app.Tap("Старт");
            Assert.Contains("diagnostic_adr \"6\"", app.WaitFor("Операция завершена успешно"));
        }

        [Fact]
        public void BackOrNoAdapterInRangeLeavesItNotConnected()
        {
            using var app = new App();
            var radio = BluetoothAdapter.DefaultAdapter;
            // An empty range makes the device list show no adapter at all.
            radio.ClearRange();
            app.Tap("Настройки");
            app.Tap("Выбор Bluetooth устройства");
            Assert.DoesNotContain("GARLATOR", app.WaitFor("Выберите устройство"));
            app.Back();
            radio.PutInRange("GARLATOR-A 01", Classic, BluetoothDeviceType.Classic, app.Line);
            app.Tap("Выбор Bluetooth устройства");
            app.WaitFor("GARLATOR-A 01");
            app.Back();
            // Waits after Back so that a late connection would have time to show up before the
            // checks.
            Thread.Sleep(1000);
            Assert.Contains("Нет подключения к БПИ", app.Screen());
            Assert.DoesNotContain("== BluetoothDeviceList", app.Screen());
            Assert.False(MainActivity.service.GetState());
        }
    }
}
