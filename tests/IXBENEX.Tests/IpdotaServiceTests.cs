/*
 * Edits settings of a smoke detector at address 21 on its service screen. Each test checks both
 * the bytes the simulated device stores and the command byte the phone sent. Record wraps app.Line
 * in a Recorder and makes it the only adapter in range before Open connects, so every frame passes
 * through it. Open, Beside, Touch and Until come from ServiceTests. EditAndSave waits for the row
 * to be filled, opens the seek dialog, sets and confirms the value, then Save taps the row's save
 * image and waits for it to hide.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Bluetooth;
using Android.Views;
using Android.Widget;
using Garlator;
using Xunit;
using static IXBENEX.Tests.ServiceTests;

namespace IXBENEX.Tests
{
    public class IpdotaServiceTests
    {
        // Passes the phone's frames to the simulated adapter and keeps their command bytes
        sealed class Recorder : IBluetoothPeer
        {
            /// <summary>
            /// The simulated line that every call is passed on to.
            /// </summary>
            readonly IBluetoothPeer line;
            /// <summary>
            /// Holds the first byte of each frame the phone sent. Receive and Sent both lock it, so
            /// a check never reads it while a frame is being added.
            /// </summary>
            readonly List<byte> sent = new List<byte>();
            public Recorder(IBluetoothPeer line) { this.line = line; }
            public void Connected() => line.Connected();
            /// <summary>
            /// Records only data[0], so an empty frame would throw here.
            /// </summary>
            public void Receive(byte[] data) { lock (sent) sent.Add(data[0]); line.Receive(data); }
            public int Available => line.Available;
            public int Read(byte[] buffer, int offset, int count) => line.Read(buffer, offset, count);
            /// <summary>
            /// Says only whether a command byte was seen at least once, not in what order or how
            /// often.
            /// </summary>
            public bool Sent(byte cmd) { lock (sent) return sent.Contains(cmd); }
        }

        static Recorder Record(App app)
        {
            var r = new Recorder(app.Line);
            // Clearing the range first leaves the recorder as the only adapter.
            BluetoothAdapter.DefaultAdapter.ClearRange();
            BluetoothAdapter.DefaultAdapter.PutInRange("GARLATOR-A 01", "00:12:6F:00:00:01", BluetoothDeviceType.Classic, r);
            return r;
        }

        /// <summary>
        /// Switch derives from TextView, so it is excluded to pick the clickable value text beside
        /// the label.
        /// </summary>
        static View Value(App app, string label) => Beside(app, label, v => v is TextView && !(v is Switch) && v.Clickable);

        // The settings shown from the device's EEPROM (pushed to the screen twice after a read)
        static View Ready(App app, string label)
        {
            View value = Value(app, label);
            // Waits for the first fill, then sleeps so the second push lands before the row is
            // touched.
            Until(() => ((TextView)value).Text != "", "settings shown");
            Thread.Sleep(500);
            return value;
        }

        // Sets the row's value through the SeekDialog and taps the row's red save icon
        static void EditAndSave(App app, string label, int value)
        {
            Assert.True(Touch(app, Ready(app, label)));
            app.WaitFor("== SeekDialog");
            app.Type("seekBar", value.ToString());
            // Closes the dialog through button3; afterwards the value reaches the device, unlike
            // Back, which cancels.
            app.Tap("button3");
            Save(app, label);
        }

        static void Save(App app, string label)
        {
            View icon = Beside(app, label, v => v is ImageView);
            // The save icon only appears once an edit is pending. It hides again after the write.
            Until(() => icon.Visibility == ViewStates.Visible, "save icon shown: " + label);
            Assert.True(Touch(app, icon));
            Until(() => icon.Visibility == ViewStates.Invisible, "save icon gone: " + label);
        }

        /// <summary>
        /// Each test's line holds a single device, so index 0 is address 21.
        /// </summary>
        static byte Eeprom(App app, int i) => app.Line.Devices[0].Eeprom[i];

        [Fact]
        public void Ipdota00_01SavesDurationWithCommand50()
        {
            using var app = new App("21 1 - normal 11000A14 15143C05\n");
            var line = Record(app);
            Open(app, "21");
            // The initial "5" is EEPROM byte 3 of "15143C05", which is 0x05.
            Until(() => ((TextView)Value(app, "Длительность")).Text == "5", "duration from EEPROM[3]");
            EditAndSave(app, "Длительность", 9);
            Until(() => Eeprom(app, 3) == 9, "duration written");
            Assert.True(line.Sent(0x50));
            Until(() => ((TextView)Value(app, "Длительность")).Text == "9", "duration re-read");
        }

        [Fact]
        public void Ipdota02_07Rev2SavesBackgroundInByte1WithCommand54()
        {
            using var app = new App("21 1 - normal 12000A14 150C0A050008\n");
            var line = Record(app);
            Open(app, "21");
            EditAndSave(app, "Фон при 0 дБ/м", 20);
            Until(() => Eeprom(app, 1) == 20, "background written");
            Assert.True(line.Sent(0x54));
            // Byte 1 goes from 0x0C to 20 and every other byte stays as in the line text.
            Assert.Equal(new byte[] { 0x15, 20, 0x0A, 0x05, 0x00, 0x08 }, app.Line.Devices[0].Eeprom);
        }

        [Fact]
        public void Ipdota08SavesBackgroundInByte5WithCommand57()
        {
            // Byte 5 was 0x64 in the line text, and the new background of 20 replaces it.
            using var app = new App("21 1 - normal 18000A14 150C0A056408\n");
            var line = Record(app);
            Open(app, "21");
            EditAndSave(app, "Фон при 0 дБ/м", 20);
            Until(() => Eeprom(app, 5) == 20, "background written");
            Assert.True(line.Sent(0x57));
            Until(() => ((TextView)Value(app, "Фон при 0 дБ/м")).Text == "20", "background re-read");
        }

        [Fact]
        public void Ipdota09_0ASavesASwitchAndTheAlarmLevel()
        {
            using var app = new App("21 1 c normal 1A600019140A186496 15143C641C38\n");
            var line = Record(app);
            Open(app, "21");
            Ready(app, "Ур.тревоги");
            Assert.True(Touch(app, Beside(app, "Комп.температуры", v => v is Switch)));
            Save(app, "Комп.температуры");
            // Byte 4 was 0x1C, with bit 0 clear; after toggling the switch and saving, bit 0 is
            // set.
            Until(() => (Eeprom(app, 4) & 1) == 1, "temperature compensation written");
            Assert.True(line.Sent(0x57));
            Assert.True(((Switch)Beside(app, "Комп.температуры", v => v is Switch)).Checked);
            EditAndSave(app, "Ур.тревоги", 70);
            Until(() => Eeprom(app, 2) == 70, "alarm level written");
        }

        [Fact]
        public void CancelledDialogLeavesTheDeviceUnchanged()
        {
            using var app = new App("21 1 - normal 14000A14 150C0A050008\n");
            Open(app, "21");
            View alarm = Ready(app, "Тревога");
            Assert.True(Touch(app, alarm));
            app.WaitFor("== SeekDialog");
            // Back dismisses the dialog without confirming, so the row keeps "10" (byte 2, 0x0A),
            // no save icon appears and the device is untouched.
            app.Type("seekBar", "20");
            app.Back();
            Assert.DoesNotContain("SeekDialog", app.Screen());
            Assert.Equal("10", ((TextView)alarm).Text);
            Assert.Equal(ViewStates.Invisible, Beside(app, "Тревога", v => v is ImageView).Visibility);
            Assert.Equal(0x0A, Eeprom(app, 2));
        }
    }
}
