/*
 * Covers the service screens of relay, sub-line and break-monitoring modules. Each test opens one
 * device by address through ServiceTests.Open, then edits a level with the seek dialog or toggles
 * a switch or button. HeatServiceTests.Save writes the change and the test checks the device's
 * stored bytes or relay flag. NoisyEeprom sits between the phone and the simulated line and spoils
 * EEPROM replies until Noisy is cleared. That lets a test touch a level row before its value could
 * be read.
 */
using Android.Bluetooth;
using Android.Views;
using Garlator;
using IXBENEX.Droid;
using Xunit;

namespace IXBENEX.Tests
{
    public class ModuleServiceTests
    {
        [Fact]
        public void Bka00SavesTheContactLevelAndSwitchesTheRelay()
        {
            using var app = new App("20 1 - normal 9A000000 140A0A300E00\n");
            ServiceTests.Open(app, "20");
            app.Tap("1,38 В");
            app.Type("seekBar", "20");
            app.Tap("OK");
            app.WaitFor("\"*1,79 В\"");
            HeatServiceTests.Save(app, "info_img");
            app.WaitFor("\"1,79 В\"");
            // Byte 4 was 0x0E in "140A0A300E00"; the slider value 20 replaces it and the other
            // bytes are unchanged.
            Assert.Equal(new byte[] { 20, 0x0A, 0x0A, 0x30, 20, 0 }, HeatServiceTests.Device(app, 20).Eeprom);

            app.Tap("Реле");
            // Waits until both the device's relay flag and the button's text show the relay as on.
            ServiceTests.Until(() => HeatServiceTests.Device(app, 20).Relay && HeatServiceTests.Button(app, "Реле") == "ВКЛ", "relay on");
            app.WaitFor("\" Запуск\"");
            Assert.DoesNotContain("Обрыв", app.Screen());
            app.Tap("Реле");
            ServiceTests.Until(() => !HeatServiceTests.Device(app, 20).Relay && HeatServiceTests.Button(app, "Реле") == "ВЫКЛ", "relay off");
        }

        [Fact]
        public void Bka0DShowsTheRunningRelayAndSavesTheContactLevel()
        {
            using var app = new App("24 1 c normal 9E000000A019A00000 180A0A300E00 sn=1800000000180324 fw=3.14\n");
            ServiceTests.Open(app, "24");
            app.WaitFor("\"25°C\"");
            app.Tap("Реле");
            app.WaitFor("\" Запуск\"");
            app.Tap("1,38 В");
            app.Type("seekBar", "20");
            app.Tap("OK");
            app.WaitFor("\"*1,79 В\"");
            HeatServiceTests.Save(app, "service_info_image");
            app.WaitFor("\"1,79 В\"");
            // The saved level goes to byte 4 here as well.
            Assert.Equal(20, HeatServiceTests.Device(app, 24).Eeprom[4]);
        }

        [Fact]
        public void Bsa00SavesASubLineSwitch()
        {
            using var app = new App("14 1 - normal 6A000000 0E0A0AF00E00\n");
            ServiceTests.Open(app, "14");
            app.WaitFor("\"Подшлейф 4\"");
            // Toggling bt_r2 clears bit 4 of byte 3: 0xF0 becomes 0xE0.
            app.Tap("bt_r2");
            HeatServiceTests.Save(app, "status_iv");
            ServiceTests.Until(() => HeatServiceTests.Device(app, 14).Eeprom[3] != 0xF0, "written");
            Assert.Equal(new byte[] { 14, 0x0A, 0x0A, 0xE0, 0x0E, 0 }, HeatServiceTests.Device(app, 14).Eeprom);
            // After the save, the switch shows as unticked and the red icon is gone.
            Assert.DoesNotContain("img=save_red\n", app.WaitFor("Switch bt_r2 [ ]"));
        }

        // The adapter's end of a noisy link: while Noisy is set, the device's EEPROM replies (0x44) arrive with a bad CRC
        sealed class NoisyEeprom : IBluetoothPeer
        {
            readonly IBluetoothPeer line;
            /// <summary>
            /// Counts down the bytes still to be read before the corrupted one. It is kept across
            /// Read calls, so the count survives reads split into chunks.
            /// </summary>
            int left;
            /// <summary>
            /// Volatile, so the reading side sees the test thread clear it.
            /// </summary>
            public volatile bool Noisy = true;
            public NoisyEeprom(IBluetoothPeer line) { this.line = line; }
            public void Connected() => line.Connected();
            /// <summary>
            /// Each EEPROM request (0x44) arms the counter to 11, so the 11th byte read after it
            /// gets spoiled.
            /// </summary>
            public void Receive(byte[] data) { if (Noisy && data[0] == 0x44) left = 11; line.Receive(data); }
            public int Available => line.Available;
            public int Read(byte[] buffer, int offset, int count)
            {
                int n = line.Read(buffer, offset, count);
                // XOR with 0xFF flips every bit of that one byte, which gives the bad CRC.
                for (int i = 0; i < n && left > 0; i++) if (--left == 0) buffer[offset + i] ^= 0xFF;
                return n;
            }
        }

        [Fact]
        public void Bsa00LevelTappedBeforeTheEepromArrivedOpensNothing()
        {
            using var app = new App("14 1 - normal 6A000000 0E0A0AF00E00\n");
            var line = new NoisyEeprom(app.Line);
            BluetoothAdapter.DefaultAdapter.ClearRange();
            BluetoothAdapter.DefaultAdapter.PutInRange("GARLATOR-A 01", "00:12:6F:00:00:01", BluetoothDeviceType.Classic, line);
            ServiceTests.Open(app, "14");
            // Found by id, because the row has no value text yet to search by.
            View level = ServiceTests.Beside(app, "Ур.зам.контакта", v => v.Id == Resource.Id.status_ext_TV);
            Assert.DoesNotContain("1,38 В", app.Screen());
            // The touch is accepted but opens no dialog while the value is still unknown.
            Assert.True(ServiceTests.Touch(app, level));
            Assert.DoesNotContain("SeekDialog", app.Screen());
            // Once replies get through, the value "1,38 В" appears and a tap opens the dialog.
            line.Noisy = false;
            app.Tap("1,38 В");
            app.WaitFor("== SeekDialog");
        }

        [Fact]
        public void Bsa0BVirtualShowsTheBaseVoltageReadOnlyAndItsAlarm()
        {
            // Device 41 is the one opened, and it is shown as virtual with its level row disabled.
            using var app = new App("40 1 c normal 6D000000A019A0A0A0 281C0AF00E00\n41 1 - normal 6B400200 290000000000\n");
            ServiceTests.Open(app, "41");
            string s = app.WaitFor("\"2,06 В\"");
            Assert.Contains("info_info \"К.З.\"", s);
            Assert.Contains("виртуальный", s);
            Assert.Contains("RelativeLayout (disabled)", s);
            // The disabled level row refuses the tap.
            Assert.False(HeatServiceTests.Takes(app, "Ур.зам.контакта"));
            app.Line.SetState(41, DeviceState.Alarm);
            app.WaitFor("img=ic_fire");
        }

        [Fact]
        public void Bsa0CShowsTemperatureAndSavesTheContactLevel()
        {
            using var app = new App("40 1 c normal 6D000000A019A0A0A0 281C0AF00E00\n");
            ServiceTests.Open(app, "40");
            app.WaitFor("\"25°C\"");
            app.Line.SetState(40, DeviceState.Alarm);
            app.WaitFor("Тревога подтверждена");
            app.Tap("1,38 В");
            app.Type("seekBar", "20");
            app.Tap("OK");
            app.WaitFor("\"*1,79 В\"");
            HeatServiceTests.Save(app, "icon_iv");
            app.WaitFor("\"1,79 В\"");
            Assert.Equal(new byte[] { 40, 0x1C, 0x0A, 0xF0, 20, 0 }, HeatServiceTests.Device(app, 40).Eeprom);
        }

        [Fact]
        public void BpkpaSavesTheBreakLevelAndSwitchesTheNotification()
        {
            using var app = new App("28 1 - normal C0001000 1C0A0AC00E00\n");
            ServiceTests.Open(app, "28");
            app.WaitFor("\"Обрыв\"");
            app.Tap("0,18");
            app.Type("seekBar", "100");
            app.Tap("OK");
            app.WaitFor("\"*1,29\"");
            HeatServiceTests.Save(app, "info_iv");
            app.WaitFor("\"1,29\"");
            // The slider value 100 is stored in byte 4.
            Assert.Equal(100, HeatServiceTests.Device(app, 28).Eeprom[4]);

            app.Tap("Оповещение");
            app.WaitFor("\"Активирован\"");
            // The notification button sets the device's relay flag.
            Assert.True(HeatServiceTests.Device(app, 28).Relay);
        }

        [Fact]
        public void WithoutProHardwareSubLinesAndLevelsAreDisabled()
        {
            using var app = new App("version 4 0 1 0\n14 1 - normal 6A000000 0E0A0AF00E00\n");
            ServiceTests.Open(app, "14");
            Assert.Contains("Switch bt_r2 [x] (disabled)", app.WaitFor("\"Подшлейф 4\""));
            Assert.False(HeatServiceTests.Takes(app, "bt_r2"));
            Assert.False(HeatServiceTests.Takes(app, "1,38 В"));
            // Byte 3 keeps 0xF0, so the refused tap wrote nothing.
            Assert.Equal(0xF0, HeatServiceTests.Device(app, 14).Eeprom[3]);
        }
    }
}
