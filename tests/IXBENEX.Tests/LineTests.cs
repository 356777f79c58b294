/*
 * Runs the line test and the burn-in screens over a simulated line of three devices, checking the
 * tick and background of each address box as device states change. Connected builds an App and
 * connects it; other classes use it too. Box renders one box the way the screen dump shows it.
 * Line-test boxes are numbered from 50001 and burn-in boxes from 60001, so the caption id % 10000
 * is the line address.
 */
using System.Linq;
using Garlator;
using IXBENEX.Droid;
using Xunit;

namespace IXBENEX.Tests
{
    // Line test (menu "Тест") and burn-in run (menu "Прогон оборудования")
    public class LineTests
    {
        // 1, 2 normal, 3 faulty, 4 empty
        const string Line = "1 1 c normal 1A600019140A186496 01143C641C38\n" +
                            "2 2 - normal 24000508 0200140F0000\n" +
                            "3 3 - fault C0001000 030A0AC00E00\n";

        public static App Connected(string line, string data = null)
        {
            var app = new App(line, data);
            app.Connect();
            return app;
        }

        /// <summary>
        /// For example, Box(60002, "x", "Yellow") yields #60002 "2" [x] bg=Yellow.
        /// </summary>
        static string Box(int id, string tick, string bg) => "#" + id + " \"" + id % 10000 + "\" [" + tick + "] bg=" + bg;

        static DeviceState State(App app, byte adr) => app.Line.Devices.First(d => d.Address == adr).State;

        [Fact]
        public void TestShowsEachTickedAddressLiveAndItsDetails()
        {
            using var app = Connected(Line);
            app.Tap("Тест");
            // Ticks addresses 1 to 4. Address 4 has no device and keeps the normal background, and
            // 5 stays unticked.
            foreach (var id in new[] { "50001", "50002", "50003", "50004" }) app.Tap(id);
            app.Tap("Старт");
            app.WaitFor(Box(50001, "x", "checkbox_test_ok"));
            app.WaitFor(Box(50003, "x", "checkbox_test_error"));
            // Alarm is set after Start, so box 2 has to change live.
            app.Line.SetState(2, DeviceState.Alarm);
            string s = app.WaitFor(Box(50002, "x", "checkbox_test_al"));
            Assert.Contains(Box(50004, "x", "checkbox_test_norm"), s);
            Assert.Contains(Box(50005, " ", "checkbox_test_norm"), s);

            app.Tap("50002");
            app.WaitFor("Адрес 2: ");
            app.WaitFor("Тревога, ");
            app.Tap("Стоп");
            app.WaitFor("\"Старт\"");
            app.Tap("50005"); // after Stop the grid takes ticks again
            app.WaitFor(Box(50005, "x", "checkbox_test_norm"));
        }

        static App Progon(string set = null)
        {
            var app = Connected(Line);
            // Runs on the UI thread before the screen opens so that it reads the values. A
            // non-null set names a boolean setting to turn off; "p2" leaves box 2 unticked.
            app.Ui(() => { MainActivity.ConfigEditor.PutInt("Timeout", 20).Commit(); if (set != null) MainActivity.ConfigEditor.PutBoolean(set, false).Commit(); });
            app.Tap("Прогон оборудования");
            app.Tap("Старт");
            return app;
        }

        [Fact]
        public void ProgonAlarmLatchesUntilRestartResetsTheLine()
        {
            using var app = Progon();
            app.WaitFor(Box(60001, "x", "LightGreen"));
            app.WaitFor(Box(60003, "x", "Red"));
            app.Line.SetState(1, DeviceState.Alarm);
            app.Line.SetState(2, DeviceState.Alarm);
            string s = app.WaitFor(Box(60002, "x", "Yellow"));
            Assert.Contains(Box(60060, "x", "state_list_device"), s);

            // 2 leaves its alarm by itself: the box stays yellow; 3 recovers to show that 2 was polled since
            app.Line.SetState(2, DeviceState.Normal);
            app.Line.SetState(3, DeviceState.Normal);
            // Box 3 turning green proves a later poll took place, so box 2 staying yellow shows
            // that the alarm mark is latched.
            Assert.Contains(Box(60002, "x", "Yellow"), app.WaitFor(Box(60003, "x", "LightGreen")));

            app.Tap("Сброс");
            // Reset puts the line back to normal. Polls up to 100 times at 50 ms until device 1
            // leaves alarm.
            for (int i = 0; i < 100 && State(app, 1) == DeviceState.Alarm; i++) System.Threading.Thread.Sleep(50);
            Assert.Equal(DeviceState.Normal, State(app, 1));
            // A new fault on 3 makes the boxes update while 1 and 2 show green, so the reset
            // cleared the latch.
            app.Line.SetState(3, DeviceState.Fault);
            s = app.WaitFor(Box(60003, "x", "Red"));
            Assert.Contains(Box(60001, "x", "LightGreen"), s);
            Assert.Contains(Box(60002, "x", "LightGreen"), s);
            app.Tap("Стоп");
            app.WaitFor("\"Старт\"");
        }

        [Fact]
        public void ProgonTicksSurviveARestartOfTheApp()
        {
            string data;
            using (var app = Progon("p2"))
            {
                // Copies the stored settings before the first App is disposed, so the second one
                // starts with p2 off.
                data = app.Data;
                app.WaitFor(Box(60003, "x", "Red"));
            }
            using var again = Connected(Line, data);
            again.Tap("Прогон оборудования");
            // Device 2 is in alarm, yet its box stays unticked with the default background because
            // p2 is off.
            again.Line.SetState(2, DeviceState.Alarm);
            again.Tap("Старт");
            string s = again.WaitFor(Box(60003, "x", "Red"));
            Assert.Contains(Box(60002, " ", "state_list_device"), s);
            Assert.Contains(Box(60001, "x", "LightGreen"), s);
        }
    }
}
