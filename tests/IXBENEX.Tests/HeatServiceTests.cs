/*
 * Opens the service screen of one simulated temperature-type device, changes a setting through the
 * seek dialog or preset buttons, saves it, and checks the bytes the simulated device then holds.
 * An edit that hasn't been saved is shown with a leading "*" until the save lands. The static
 * helpers Save, Device, Button and Takes are shared with other test classes. Save waits for the
 * red save image before it taps the icon. Device finds a device on app.Line by address. Takes
 * reports whether a view accepted a tap.
 */
using System.Linq;
using Android.App;
using Android.Widget;
using Garlator;
using IXBENEX.Droid;
using Xunit;

namespace IXBENEX.Tests
{
    public class HeatServiceTests
    {
        // the red icon shows at the next poll after an edit; tapping it writes the EEPROM
        internal static void Save(App app, string icon)
        {
            // The trailing newline makes the match end at the image name, so longer image names
            // can't satisfy the wait.
            app.WaitFor("img=save_red\n");
            app.Tap(icon);
        }

        /// <summary>
        /// First throws if no device on the line has this address.
        /// </summary>
        internal static LineDevice Device(App app, byte adr) => app.Line.Devices.First(d => d.Address == adr);

        // the state shown on a bottom button
        internal static string Button(App app, string name) => ((TextView)ServiceTests.Beside(app, name, v => v.Id == Resource.Id.state)).Text;

        /// <summary>
        /// Waits until the key is on screen so Find can locate it, then taps on the UI thread.
        /// Disabled rows return false, as the no-PRO tests expect.
        /// </summary>
        internal static bool Takes(App app, string key)
        {
            app.WaitFor(key);
            bool took = true;
            app.Ui(() => took = AndroidHost.Tap(AndroidHost.Find(key)));
            return took;
        }

        [Fact]
        public void Iptma00ShowsTemperatureAndAlarmAndSavesTheAlarmLevel()
        {
            using var app = new App("5 1 - normal 21000508 0500140F0000\n");
            ServiceTests.Open(app, "5");
            app.WaitFor("\"46\"");
            app.WaitFor("\"129\"");
            // Puts the device into alarm while the screen is polling it; the next poll shows the
            // confirmed alarm.
            app.Line.SetState(5, DeviceState.Alarm);
            app.WaitFor("Тревога подтверждена");
            app.Tap("129");
            // The slider value 22 is shown as "*143" until saved, then as "143" with no red icon.
            app.Type("seekBar", "22");
            app.Tap("OK");
            app.WaitFor("\"*143\"");
            Save(app, "icon_info_bool");
            Assert.DoesNotContain("img=save_red\n", app.WaitFor("\"143\""));
            // EEPROM byte 2 was 0x14 (20) in the line text; after the save it holds 22 and the
            // other bytes are unchanged.
            Assert.Equal(new byte[] { 5, 0, 22, 0x0F, 0, 0 }, Device(app, 5).Eeprom);
        }

        [Fact]
        public void Iptma04ShowsNtcTemperatureAndSavesTheAlarmLevel()
        {
            using var app = new App("5 1 - normal 24000508 0500140F0000\n");
            ServiceTests.Open(app, "5");
            app.WaitFor("\"40(46)\"");
            app.Tap("70(129)");
            app.Type("seekBar", "22");
            app.Tap("OK");
            app.WaitFor("\"*76(143)\"");
            Save(app, "svg_info");
            Assert.DoesNotContain("img=save_red\n", app.WaitFor("\"76(143)\""));
            Assert.Equal(22, Device(app, 5).Eeprom[2]);
        }

        [Fact]
        public void Iptmda00UsesTheIptmaScreenAndSavesWithItsInnerCrc()
        {
            using var app = new App("9 1 - normal 31000508 0900140F0000\n");
            ServiceTests.Open(app, "9");
            app.Tap("129");
            app.Type("seekBar", "22");
            app.Tap("OK");
            app.WaitFor("\"*143\"");
            Save(app, "icon_info_bool");
            app.WaitFor("\"143\"");
            byte[] ee = Device(app, 9).Eeprom;
            Assert.Equal(new byte[] { 9, 0, 22, 0x0F }, ee.Take(4));
            // The last two bytes must be the CRC16 of the first four, high byte first.
            ushort crc = CRC.CRC16.Crc16(ee, 0, 4);
            Assert.Equal(new[] { (byte)(crc >> 8), (byte)crc }, ee.Skip(4));
        }

        [Fact]
        public void Iptmda03ShowsSmokeAndTemperatureAndSavesTheThresholdWith0x59()
        {
            using var app = new App("7 1 - normal 3500201032320000 070510208C0403326EAA000110007239\n");
            ServiceTests.Open(app, "7");
            app.WaitFor("\"16\"");
            app.WaitFor("\"36 мс\"");
            app.Tap("70°C");
            app.Type("seekBar", "150");
            app.Tap("OK");
            app.WaitFor("\"*75°C\"");
            Save(app, "service_item_iv");
            app.WaitFor("\"75°C\"");
            byte[] ee = Device(app, 7).Eeprom;
            // The slider value 150 lands in byte 4 of a 16-byte EEPROM, and byte 13 must be 0
            // afterwards.
            Assert.Equal(16, ee.Length);
            Assert.Equal(150, ee[4]);
            Assert.Equal(0, ee[13]);
        }

        [Fact]
        public void Iptmda08ClassPresetSetsTemperaturesAndSwitchesAndIsSaved()
        {
            using var app = new App("8 1 c normal 390050500000190A00 087057420300 sn=0800000000180324 fw=1.09\n");
            ServiceTests.Open(app, "8");
            app.WaitFor("\"IP30\"");
            app.Tap("A2R");
            app.Tap("BS");
            app.Tap("01(В)");
            app.Tap("OK");
            app.WaitFor("\"*72°C\"");
            Save(app, "info_img_id");
            string s = app.WaitFor("\"BS\"");
            Assert.Contains("\"IP54\"", s);
            Assert.DoesNotContain("img=save_red\n", s);
            // The expected temperature bytes are the shown °C plus 55: the 72°C displayed above is
            // stored as 72 + 55.
            Assert.Equal(new byte[] { 8, 72 + 55, 32 + 55, 66, 0x32, 0 }, Device(app, 8).Eeprom);
        }

        [Fact]
        public void IpgtaReadsWithoutRecursionAndShowsTheShellButtons()
        {
            using var app = new App("6 1 c normal D10000000000000000 060A14050000\n");
            ServiceTests.Open(app, "6");
            Assert.Contains("\"Изолятор\"", app.WaitFor("Газовый"));
            // Polls until the bottom buttons show address 6 and the indicator as off. The
            // null-conditional stays null until the EEPROM has been read.
            ServiceTests.Until(() => Button(app, "Адрес") == "6" && Button(app, "Индикатор") == "ВЫКЛ", "polled");
            ServiceTests.Until(() => MainActivity.service.GetEEPROM(6)?[2] == 0x14, "EEPROM read");
        }

        [Fact]
        public void CancelledDialogLeavesTheSettingAndTheDevice()
        {
            using var app = new App("5 1 - normal 24000508 0500140F0000\n");
            ServiceTests.Open(app, "5");
            app.Tap("70(129)");
            app.Type("seekBar", "22");
            // "Текущее" resets the slider to the stored value, 20 out of 27, which matches EEPROM
            // byte 2 (0x14). Back then cancels.
            app.Tap("Текущее");
            Assert.Contains("progress=20/27", app.Screen());
            app.Type("seekBar", "22");
            app.Back();
            string s = app.WaitFor("\"70(129)\"");
            Assert.DoesNotContain("img=save_red\n", s);
            Assert.DoesNotContain("SeekDialog", s);
            Assert.Equal(20, Device(app, 5).Eeprom[2]);
        }

        [Fact]
        public void WithoutProHardwareSettingsAreDisabled()
        {
            // The version row 4 0 1 0 leaves the hardware settings drawn as disabled.
            using var app = new App("version 4 0 1 0\n8 1 c normal 390050500000190A00 087057420300\n");
            ServiceTests.Open(app, "8");
            Assert.Contains("\"A2R\" bg=border_red_rectangle (disabled)", app.WaitFor("\"IP30\""));
            Assert.False(Takes(app, "57°C"));
            Assert.False(Takes(app, "info_switch_id"));
            // Byte 1 keeps the 0x70 from the line text, so no write took place.
            Assert.Equal(0x70, Device(app, 8).Eeprom[1]);
        }
    }
}
