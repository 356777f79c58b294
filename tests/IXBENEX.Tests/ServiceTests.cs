/*
 * Covers the common service-screen controls of one device: address change, LED, isolator and
 * relay, the top panel, compensator reset, and the lock on an adapter without PRO. Open connects,
 * scans and taps the cell. Beside searches the label's parent row on the UI thread, State reads
 * that row's state text, and Device looks up a device in app.Line by address, so the assertions
 * check both what the device holds and what the screen shows. Open, Beside, Touch and Until are
 * internal and are reused by ServiceIppaIpraTests.
 */
using System;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Views;
using Android.Widget;
using Garlator;
using IXBENEX.Droid;
using Xunit;

namespace IXBENEX.Tests
{
    public class ServiceTests
    {
        /// <summary>
        /// One device at address 21 with the EEPROM 15143C641C38, which the PRO test checks stays
        /// unchanged.
        /// </summary>
        const string Ipdota0A = "21 1 c normal 1A600019140A186496 15143C641C38\n";

        // Connected, searched, the device's cell tapped: its service screen
        internal static void Open(App app, string adr)
        {
            app.Connect();
            app.Tap("Сервис");
            app.Tap("Старт");
            app.WaitFor("Поиск успешно завершен");
            // Waits out the grid's guard against taps that come right after it is built.
            Thread.Sleep(600);
            app.Tap(adr);
            // The trailing space keeps the header check from matching a longer address such as
            // 210.
            app.WaitFor("Адрес " + adr + " ");
        }

        // The view in the same row (or button) as the label that pick chooses
        internal static View Beside(App app, string label, Func<View, bool> pick)
        {
            app.WaitFor(label);
            View found = null;
            app.Ui(() =>
            {
                // Every child of the label's parent row is passed to pick, and the last match
                // wins. found stays null if nothing matches.
                ViewGroup row = AndroidHost.Find(label).Parent;
                for (int i = 0; i < row.ChildCount; i++) if (pick(row.GetChildAt(i))) found = row.GetChildAt(i);
            });
            return found;
        }

        internal static bool Touch(App app, View v)
        {
            bool took = false;
            // Returns AndroidHost.Tap's answer, which is false for a view that refuses the touch.
            app.Ui(() => took = AndroidHost.Tap(v));
            return took;
        }

        internal static void Until(Func<bool> done, string what)
        {
            // Polls every 50 ms for up to 10 s, half the wait used by the other file's Until.
            for (DateTime end = DateTime.UtcNow.AddSeconds(10); !done() && DateTime.UtcNow < end;) Thread.Sleep(50);
            Assert.True(done(), what);
        }

        static string State(App app, string button) => ((TextView)Beside(app, button, v => v.Id == Resource.Id.state)).Text;

        /// <summary>
        /// Single throws if no device, or more than one, sits at that address.
        /// </summary>
        static LineDevice Device(App app, int adr) => app.Line.Devices.Single(d => d.Address == adr);

        [Fact]
        public void AddressButtonMovesTheDeviceToAFreeAddress()
        {
            using var app = new App(Ipdota0A);
            Open(app, "21");
            app.Tap("Адрес");
            app.WaitFor("NumericDialogKeys");
            app.Type("nup", "40");
            app.Tap("OK");
            app.WaitFor("Успех. Присвоен адрес 40");
            app.WaitFor("Адрес 40 Дымовой");
            // Devices[0] is the same device, now at address 40.
            Assert.Equal(40, app.Line.Devices[0].Address);
        }

        [Fact]
        public void AddressDialogRefusesBadInputAndATakenAddress()
        {
            using var app = new App(Ipdota0A + "22 2 - normal 14000A14 160C0A050008\n");
            Open(app, "21");
            app.Tap("Адрес");
            app.WaitFor("NumericDialogKeys");
            // 200 is above 127 and an empty entry is no number; each is refused with the dialog
            // still open.
            foreach (string bad in new[] { "200", "" })
            {
                app.Type("nup", bad);
                app.Tap("OK");
                Assert.Contains("== NumericDialogKeys", app.WaitFor("Введите корректное значение от 0 до 127"));
            }
            app.Type("nup", "22");
            app.Tap("OK");
            // 22 belongs to the second device, so the move is refused.
            app.WaitFor("Ошибка. Данный адрес уже занят");
            // Both devices keep their addresses, in line order.
            Assert.Equal(new[] { 21, 22 }, app.Line.Devices.Select(d => (int)d.Address));
            Assert.Equal("21", State(app, "Адрес"));
        }

        [Fact]
        public void CellTappedWhileTheScanRunsOpensALiveServiceScreen()
        {
            using var app = new App(Ipdota0A);
            app.Connect();
            app.Tap("Сервис");
            app.Tap("Старт");
            app.WaitFor("text_adr \"21\"");
            Thread.Sleep(300); // past the grid's double-tap guard; the scan still reads 22..60
            app.Tap("21");
            // The tap stops the scan, as the toast shows, and opens a screen whose poll fills in
            // the state.
            Until(() => State(app, "Адрес") == "21", "the service poll runs");
            Assert.Contains("Toast: Поиск прерван пользователем", app.Screen());
        }

        [Fact]
        public void LedButtonSwitchesTheDeviceLed()
        {
            using var app = new App(Ipdota0A);
            Open(app, "21");
            Until(() => State(app, "Индикатор") == "ВЫКЛ", "LED off");
            app.Tap("Индикатор");
            // Each press must change both the device's LED and the label on screen.
            Until(() => Device(app, 21).Led && State(app, "Индикатор") == "ВКЛ", "LED on");
            app.Tap("Индикатор");
            Until(() => !Device(app, 21).Led && State(app, "Индикатор") == "ВЫКЛ", "LED off again");
        }

        [Fact]
        public void IsolatorAndRelayButtonsShowWhatTheDeviceReports()
        {
            using var app = new App("45 1 c normal 9E000000A019A00000 2D0A0A300E00\n");
            Open(app, "45");
            Until(() => State(app, "Изолятор") == "ВЫКЛ" && State(app, "Реле") == "ВЫКЛ", "outputs off");
            app.Tap("Изолятор");
            // The isolator button opens it in software on the device.
            Until(() => Device(app, 45).IsolatorSoftOpen && State(app, "Изолятор") == "ВКЛ", "isolator opened");
            app.Tap("Реле");
            Until(() => Device(app, 45).Relay && State(app, "Реле") == "ВКЛ", "relay on");
            app.Tap("Реле");
            Until(() => !Device(app, 45).Relay && State(app, "Реле") == "ВЫКЛ", "relay off");
        }

        [Fact]
        public void TopPanelShowsLiveCurrentsAndRawValuesAndBackStopsTheLoop()
        {
            using var app = new App(Ipdota0A);
            Open(app, "21");
            // The top panel is hidden until TopOpen_1_ll is tapped.
            Assert.DoesNotContain("Status_tv", app.Screen());
            app.Tap("TopOpen_1_ll");
            app.WaitFor("Status_tv \"0\"");
            // With the panel open, the alarm-level button shows its value bracketed as " [060]".
            app.WaitFor("ext_btn \" [060]\"");
            app.Line.SetState(21, DeviceState.Alarm);
            // The panel shows the current the device draws, which changes from 0 to 10 when it
            // goes into alarm.
            app.WaitFor("Status_tv \"10\"");
            app.WaitFor("Тревога подтверждена");
            // Tapping the panel again returns the button to its plain "60".
            app.Tap("LayTop_ll");
            app.WaitFor("ext_btn \"60\"");
            app.Back();
            app.WaitFor("LayoutFragmentMenuMain");
            app.Tap("Сервис");
            app.Tap("Старт");
            // A new scan that reaches address 21 shows that Back ended the service loop on the
            // line.
            app.WaitFor("text_adr \"21\"");
        }

        [Fact]
        public void CompensatorResetNeedsALongPressAndConfirmation()
        {
            using var app = new App(Ipdota0A);
            Open(app, "21");
            app.Tap("Сброс");
            // A short tap only explains that a long press is needed.
            app.WaitFor("Для сброса компенсатора требуется длинное нажатие на кнопку Сброс");
            app.Hold("Сброс");
            app.Tap("Подтвердить");
            app.WaitFor("Компенсатор успешно сброшен");
            // The reset leaves the device at its address.
            Assert.Equal(21, app.Line.Devices[0].Address);
        }

        [Fact]
        public void CompensatorResetIsRefusedWhileAddressZeroIsTaken()
        {
            // A second device at address 0 blocks the reset.
            using var app = new App(Ipdota0A + "0 2 - normal 14000A14 000C0A050008\n");
            Open(app, "21");
            app.Hold("Сброс");
            app.Tap("Подтвердить");
            app.WaitFor("Ошибка сброса извещателя, в линии присутствуют извещатели с нулевым адресом");
            // Neither device changed address.
            Assert.Equal(new[] { 21, 0 }, app.Line.Devices.Select(d => (int)d.Address));
        }

        [Fact]
        public void AdapterWithoutProDisablesTheSettings()
        {
            using var app = new App("version 4 0 1 0\n" + Ipdota0A);
            Open(app, "21");
            View alarm = Beside(app, "Ур.тревоги", v => v.Id == Resource.Id.ext_btn);
            Until(() => ((TextView)alarm).Text == "60", "alarm level shown");
            // The value is shown but disabled, and it refuses a touch.
            Assert.False(alarm.Enabled);
            Assert.False(Touch(app, alarm));
            Assert.False(Beside(app, "Комп.температуры", v => v is Switch).Enabled);
            Assert.DoesNotContain("SeekDialog", app.Screen());
            // Nothing was written: the EEPROM still equals the bytes the device started with.
            Assert.Equal("15143C641C38", Convert.ToHexString(app.Line.Devices[0].Eeprom));
        }
    }
}
