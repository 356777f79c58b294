/*
 * Opens the service screens of single flame detectors and manual call points, edits their values,
 * saves, and checks the EEPROM bytes each device holds in app.Line. Open connects, scans, taps the
 * cell and waits until the screen shows the device's values with no alarm, and asserts that the
 * save icon is not red. Edit changes a value through SeekDialog and Flip taps a switch; either one
 * turns the icon red. Save then taps the icon and waits for the EEPROM to equal the expected hex,
 * for the icon to clear and for the new value to show. EepromNoise spoils EEPROM replies so that
 * settings never load.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using Android.App;
using Android.Bluetooth;
using Android.Views;
using Android.Widget;
using Garlator;
using IXBENEX.Droid;
using Xunit;

namespace IXBENEX.Tests
{
    // Service screens of the IPPA flame detectors and the IPRA manual call points, one device of each firmware range
    public class ServiceIppaIpraTests
    {
        // Connect, scan, tap the device's cell; waits until the screen shows the device's values
        static void Open(App app, string adr, string shows)
        {
            app.Connect();
            app.Tap("Сервис");
            app.Tap("Старт");
            app.WaitFor("Поиск успешно завершен");
            // Without this pause the tap on the cell would be ignored.
            Thread.Sleep(IXBENEX.Droid.MainActivity.DELAY_MS); // the grid ignores taps this soon after it was built
            app.Tap(adr);
            app.WaitFor("\"Адрес " + adr + " ");
            app.WaitFor(shows);
            app.WaitFor("Тревога отсутствует");
            // A fresh screen must not start with pending changes, or Save could pass without any
            // edit.
            Assert.False(Saving(app.Screen()), app.Screen());
        }

        /// <summary>
        /// The save icon is red when a dump line ends in img=save_red; the optional \r covers CRLF
        /// line ends.
        /// </summary>
        static bool Saving(string screen) => Regex.IsMatch(screen, "img=save_red\\r?$", RegexOptions.Multiline);

        /// <summary>
        /// Strips " size=…" tokens first, so patterns can span adjacent lines without listing text
        /// sizes, and polls for up to 20 s.
        /// </summary>
        static void Shows(App app, string pattern) => Until(() => Regex.IsMatch(Regex.Replace(app.Screen(), " size=\\S+", ""), pattern), app.Screen);

        /// <summary>
        /// The first device's EEPROM as uppercase hex with no separators, the same form as the
        /// expected strings.
        /// </summary>
        static string Eeprom(App app) => Convert.ToHexString(app.Line.Devices[0].Eeprom);

        static void Until(Func<bool> done, Func<string> what)
        {
            // Polls every 50 ms for up to 20 s. The assert calls done once more and reports what()
            // if it fails.
            for (DateTime end = DateTime.UtcNow.AddSeconds(20); !done() && DateTime.UtcNow < end;) Thread.Sleep(50);
            Assert.True(done(), what());
        }

        // A value: its dialog, the new value on the seek bar, OK; the save icon appears
        static void Edit(App app, string value, int to)
        {
            app.Tap(value);
            app.WaitFor("SeekDialog");
            app.Type("seekBar", to.ToString());
            app.Tap("OK");
        }

        // The n-th switch on the screen (App.Tap waits for a text)
        static void Flip(App app, int n)
        {
            bool took = false;
            // Runs on the UI thread. AndroidHost.Tap returns false when the switch does not take
            // the tap, and that fails the assert.
            app.Ui(() => took = AndroidHost.Tap(AndroidHost.Find("Switch:" + n)));
            Assert.True(took, app.Screen());
        }

        // The red save icon → EEPROM write; the device holds the image, the re-read screen shows it and the icon goes
        static void Save(App app, string icon, string eeprom, string shows)
        {
            // Waits for the red icon first, so the tap below really writes the pending change.
            Until(() => Saving(app.Screen()), app.Screen);
            app.Tap(icon);
            Until(() => Eeprom(app) == eeprom, () => Eeprom(app));
            Until(() => !Saving(app.Screen()), app.Screen);
            app.WaitFor(shows);
        }

        /// <summary>
        /// Sets the device to alarm and back on the line, and waits for the screen to follow each
        /// change, which proves the screen is still polling.
        /// </summary>
        static void FollowsAlarm(App app, byte adr)
        {
            app.Line.SetState(adr, DeviceState.Alarm);
            app.WaitFor("Тревога подтверждена");
            app.Line.SetState(adr, DeviceState.Normal);
            app.WaitFor("Тревога отсутствует");
        }

        [Fact]
        public void Ippa_0x00_0x04_ShowsAndSavesBackground()
        {
            using var app = new App("1 1 - normal 82000310 01102030");
            Open(app, "1", "\"48\"");
            Assert.Contains("\"32\"", app.Screen());
            FollowsAlarm(app, 1);
            // Opens the value shown as 16 and moves its seek bar to 40.
            Edit(app, "16", 40);
            Save(app, "service_info_icon", "01282030", "\"40\"");
        }

        // The line heard through noise that spoils every 4-byte EEPROM reply (0x40, bad CRC): the settings never arrive
        sealed class EepromNoise : IBluetoothPeer
        {
            /// <summary>
            /// The real line; everything other than an EEPROM request goes to it.
            /// </summary>
            readonly IBluetoothPeer line;
            /// <summary>
            /// Canned replies waiting to be read; Available and Read return these before anything
            /// from the line.
            /// </summary>
            readonly Queue<byte> spoilt = new Queue<byte>();
            public EepromNoise(IBluetoothPeer line) { this.line = line; }
            public void Connected() => line.Connected();
            public void Receive(byte[] data)
            {
                // A request starting with 0x40 never reaches the line. Its place is taken by nine
                // queued bytes: 0x40, the request's second byte, five zeros and then 0xFF 0xFF.
                if (data[0] != 0x40) line.Receive(data);
                else lock (spoilt) foreach (byte b in new byte[] { 0x40, data[1], 0, 0, 0, 0, 0, 0xFF, 0xFF }) spoilt.Enqueue(b);
            }
            public int Available { get { lock (spoilt) return spoilt.Count > 0 ? spoilt.Count : line.Available; } }
            public int Read(byte[] buffer, int offset, int count)
            {
                lock (spoilt)
                {
                    // When no canned reply is pending, the read goes straight to the line.
                    if (spoilt.Count == 0) return line.Read(buffer, offset, count);
                    int n = 0;
                    while (n < count && spoilt.Count > 0) buffer[offset + n++] = spoilt.Dequeue();
                    return n;
                }
            }
        }

        [Fact]
        public void Ippa_0x00_0x04_ValueTappedBeforeTheSettingsArriveOpensNothing()
        {
            using var app = new App("1 1 - normal 82000310 01102030");
            // Clears the range first, so the noisy wrapper replaces the App's own adapter at that
            // address.
            BluetoothAdapter.DefaultAdapter.ClearRange();
            BluetoothAdapter.DefaultAdapter.PutInRange("GARLATOR-A 01", "00:12:6F:00:00:01", BluetoothDeviceType.Classic, new EepromNoise(app.Line));
            // Uses ServiceTests.Open, because this file's Open waits for values that never arrive
            // here.
            ServiceTests.Open(app, "1");
            View value = ServiceTests.Beside(app, "Фон", v => v.Id == Resource.Id.service_info_txt_ext);
            Assert.Equal("", ((TextView)value).Text);
            // The empty view still takes the touch, but no dialog may open for a value that was
            // never read.
            Assert.True(ServiceTests.Touch(app, value));
            Thread.Sleep(500);
            Assert.DoesNotContain("SeekDialog", app.Screen());
        }

        [Fact]
        public void Ippa_0x05_ShowsAndSavesSensitivity()
        {
            using var app = new App("2 1 - normal 85000305 020132140000");
            Open(app, "2", "\"20\"");
            // \s+ spans line breaks, so the label and its value sit on consecutive dump lines.
            Shows(app, "Кол.'Вспышек'\"\\s+TextView info_txt_ext_VAR \"3\"");
            FollowsAlarm(app, 2);
            Edit(app, "50", 77);
            Save(app, "info_IV", "02014D140000", "\"77\"");
        }

        [Fact]
        public void Ippa_0x06_CriteriaSwitchesFollowEepromAndSave()
        {
            using var app = new App("3 1 - normal 86000512 03F05A03400A");
            Open(app, "3", "\"64\"");
            string s = Regex.Replace(app.Screen(), " size=\\S+", "");
            // The switch states on screen come from the device's EEPROM.
            Assert.Matches("\"Порог\"\\s+Switch item_service_switch \\[x\\]", s);
            Assert.Matches("\"Сдвиг баз.уровня\"\\s+Switch item_service_switch \\[ \\]", s);
            FollowsAlarm(app, 3);
            Edit(app, "10", 20);
            Flip(app, 5);
            // The fifth switch on the screen.
            Save(app, "item_service_info_iv", "03E05A034014", "\"20\"");
        }

        [Fact]
        public void Ippa_0x07_0x08_SavesModeSwitchAndPreAlarm()
        {
            using var app = new App("4 1 c normal 88000500A319000000 04083A050A0A");
            Open(app, "4", "25°C");
            Assert.Contains("\"Изолятор по 0\"", app.Screen());
            FollowsAlarm(app, 4);
            Edit(app, "10", 30);
            Flip(app, 1);
            Save(app, "info_iv", "040C3A051E0A", "\"30\"");
            // The mode switch flipped before saving reads [x] once the screen has been re-read.
            Shows(app, "\"Вспышки в деж. режиме\"\\s+Switch info_switch \\[x\\]");
        }

        [Fact]
        public void Ipra_0x00_0x07_ModeSwitchSetsContactType()
        {
            using var app = new App("5 1 - normal 43000000 050000000000");
            Open(app, "5", "\"ИПРА-Р\"");
            Shows(app, "\"Тип контакта\"\\s+Switch info_ipra_lay1_switch \\[x\\]");
            FollowsAlarm(app, 5);
            Flip(app, 3);
            // Flipping the switch changes the row label from ИПРА-З to ИПРА-Р before the save.
            Shows(app, "\"ИПРА-Р\"\\s+Switch info_ipra_lay1_switch \\[ \\]");
            Save(app, "info_ipra_lay1_iv", "050000600000", "\"Тип контакта\"");
            Shows(app, "\"ИПРА-З\"\\s+Switch info_ipra_lay1_switch \\[x\\]");
        }

        [Fact]
        public void Ipra_0x08_SavesContactType()
        {
            using var app = new App("6 1 - normal 58000000 060000600000");
            Open(app, "6", "\"Тип контакта\"");
            Shows(app, "\"Тип контакта\"\\s+Switch service_info_type_switch \\[ \\]");
            FollowsAlarm(app, 6);
            Flip(app, 1);
            Save(app, "service_info_imageView", "060000400000", "service_info_type_switch [x]");
        }

        [Fact]
        public void Ipra_0x09_0x0A_SavesFlagsAndContactType()
        {
            using var app = new App("7 1 c normal 4A0000000000190000 070000001C00");
            Open(app, "7", "25°C");
            Assert.Contains("\"Состояние переключателя\"", app.Screen());
            FollowsAlarm(app, 7);
            Flip(app, 1);
            Flip(app, 4);
            Save(app, "service_fr_info_image", "070000601800", "\"Тип контакта\"");
            Shows(app, "\"Вспышки в деж. режиме\"\\s+Switch service_fr_info_1_switch \\[ \\]");
        }

        [Fact]
        public void NonProAdapterDisablesEditingAndWritesNothing()
        {
            // This adapter's version is below PRO, so editing is locked.
            using var app = new App("version 4 0 1 0\n4 1 c normal 88000500A319000000 04083A050A0A");
            Open(app, "4", "25°C");
            Shows(app, "TextView info_txt_iv \"10\" bg=edit_text \\(disabled\\)");
            bool took = true;
            // The non-short-circuit | tries both taps even if the first one succeeds, and took
            // stays false only if both are refused.
            app.Ui(() => took = AndroidHost.Tap(AndroidHost.Find("10")) | AndroidHost.Tap(AndroidHost.Find("Switch:1")));
            Assert.False(took);
            Assert.DoesNotContain("SeekDialog", app.Screen());
            Assert.Equal("04083A050A0A", Eeprom(app));
        }

        [Fact]
        public void CancelledDialogLeavesDeviceUnchanged()
        {
            using var app = new App("2 1 - normal 85000305 020132140000");
            Open(app, "2", "\"50\"");
            app.Tap("50");
            app.WaitFor("SeekDialog");
            app.Type("seekBar", "90");
            // Back dismisses the dialog without OK.
            app.Back();
            // Leaves time for any write to happen before checking that none did.
            Thread.Sleep(1500);
            Assert.False(Saving(app.Screen()));
            Assert.DoesNotContain("SeekDialog", app.Screen());
            Assert.Equal("020132140000", Eeprom(app));
        }
    }
}
