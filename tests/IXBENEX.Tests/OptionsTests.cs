/*
 * Drives the app through its settings screen and checks that each change takes effect and that
 * saved values survive a restart. Each test builds an App, taps and types by visible text or id,
 * and waits for text in the screen dump. The restart tests copy app.Data from the first App inside
 * its using block and pass it to a second App, which then starts from those preferences.
 * PickLogicOne fills in the logic-one numeric dialog, ReadDetails runs a one-address test job and
 * opens its details, and Wire sits between the adapter and app.Line to count the bytes the phone
 * sends.
 */
using System.Threading;
using Android.Bluetooth;
using Garlator;
using Xunit;

namespace IXBENEX.Tests
{
    public class OptionsTests
    {
        [Fact]
        public void OptionsChangeTheirSettingsAndKeepThemOverARestart()
        {
            // Declared outside the using block so the preferences outlive the first App and can
            // seed the second one.
            string data;
            using (var app = new App())
            {
                app.Tap("Настройки");
                app.Tap("#71502");
                app.WaitFor("\"Громкость: 7\" size=16sp");
                // The first seek bar is the volume; the restarted screen must read "Громкость: 3".
                app.Type("SeekBar", "3");
                // The second seek bar is the poll interval; the test expects 5 here to read back
                // after the restart as "Интервал опроса, мс  500".
                app.Type("SeekBar:2", "5");
                app.Tap("Измерение сопротив-я линии");
                app.Tap("Чтение версии ПО извещателя");
                app.Tap("Чтение SN извещателя");
                app.Tap("Автоматическая регулировка");
                PickLogicOne(app, "4", "2", "btnOK");
                app.WaitFor("#71601 \"4,2\"");
                // Captured while the first App is still alive, after the dialog result has shown
                // on screen.
                data = app.Data;
            }
            using (var again = new App(data: data))
            {
                again.Tap("Настройки");
                // WaitFor returns the whole dump once the volume label appears, and every expected
                // fragment below is checked against that one snapshot.
                string s = again.WaitFor("\"Громкость: 3\" size=16sp");
                // The three tapped checkboxes read [x], and the auto-regulation row, tapped once
                // from its default, reads [ ].
                foreach (string shown in new[] { "#71502 \"Размер шрифта\" [x]", "Интервал опроса, мс  500\"", "Измерение сопротив-я линии\" [x]",
                    "Чтение версии ПО извещателя\" [x]", "Чтение SN извещателя\" [x]", "Автоматическая регулировка\" [ ]", "#71601 \"4,1\"" })
                    Assert.Contains(shown, s);
            }
        }

        [Fact]
        public void LogicOneDialogRefusesZeroKeepsOnCancelAndReopensAtTheSavedValue()
        {
            using var app = new App();
            app.Tap("Настройки");
            // Units 0 with tenths 1 is confirmed with OK; the later check for "3,5" expects that
            // nothing was stored.
            PickLogicOne(app, "0", "1", "btnOK");
            // Cancel must discard 7,0 even though both pickers were set.
            PickLogicOne(app, "7", "0", "btnCancel");
            app.Back();
            app.Tap("Настройки");
            // Reopening the screen still shows 3,5, so neither the zero entry nor the cancelled
            // one changed the value.
            app.WaitFor("#71601 \"3,5\"");
            PickLogicOne(app, "2", "0", "btnOK");
            app.Back();
            app.Tap("Настройки");
            app.Tap("#71601");
            // The reopened dialog must be preset from the saved 2,0, units on the right picker and
            // tenths on the left as PickLogicOne enters them. The trailing space stops "value=2"
            // from also matching a longer value such as 20.
            Assert.Contains("numericValueRight value=2 ", app.WaitFor("numericValueLeft value=0 "));
        }

        [Fact]
        public void TimeoutPacesTheTestJobAndLineResistanceIsMeasuredAtOnce()
        {
            using var app = new App();
            app.Connect();
            app.Tap("Настройки");
            // Sets a longer poll interval so the gap between polling address 1 and address 2 is
            // wide enough to observe.
            app.Type("SeekBar:2", "10");
            app.Tap("Измерение сопротив-я линии");
            app.Back();
            app.Tap("Тест");
            app.Tap("#50001");
            app.Tap("#50002");
            app.Tap("Старт");
            app.WaitFor("#50001 \"1\" [x] bg=checkbox_test_ok");
            // Address 1 has just turned ok; 400 ms later address 2 must still be in its pending
            // style because the interval set above has not yet passed.
            Thread.Sleep(400);
            Assert.Contains("#50002 \"2\" [x] bg=checkbox_test_norm", app.Screen());
            app.WaitFor("#50002 \"2\" [x] bg=checkbox_test_ok");
            app.Tap("#50001");
            // Opening address 1's details shows the line resistance, because measuring was
            // switched on in settings before the job ran.
            app.WaitFor("R 50/50");
        }

        [Fact]
        public void AutoRegulationSetsTheAdapterThresholdFromLogicOneAfterARestart()
        {
            string data;
            using (var app = new App())
            {
                app.Tap("Настройки");
                app.Tap("Автоматическая регулировка");
                PickLogicOne(app, "9", "9", "btnOK");
                data = app.Data;
            }
            // A using declaration, so this second App lives until the end of the method.
            using var again = new App(data: data);
            again.Connect();
            ReadDetails(again);
            // After the restart, the ID read inside ReadDetails sets the adapter's slot 7 from the
            // 9,9 saved in the first session.
            Assert.Equal(0x1F, again.Line.Map[7]);
            // Stops the running test job before leaving the screen to change the logic one.
            again.Tap("Стоп");
            again.Back();
            again.Tap("Настройки");
            again.Tap("Автоматическая регулировка");
            PickLogicOne(again, "7", "0", "btnOK");
            again.Back();
            ReadDetails(again);
            // Reading the details again triggers the regulation again, and slot 7 now takes its
            // value from 7,0.
            Assert.Equal(36, again.Line.Map[7]); // the logic one saved in this session, not 9,9 read at the start
        }

        [Fact]
        public void AboutShowsTheVersionAndContactsAndTapsStartTheirIntents()
        {
            using var app = new App();
            app.Tap("О программе");
            app.WaitFor("GARLATOR - A rev.1.0");
            app.WaitFor("www.signalsystem.example");
            app.Tap("+38(000)555-01-02");
            // Tapping a contact starts no real activity here. The screen instead gets a Toast that
            // names the intent's action and data.
            app.WaitFor("Toast: (intent android.intent.action.DIAL tel:+38(000)555-01-02)");
            app.Tap("info@signalsystem.example");
            app.WaitFor("Toast: (intent android.intent.action.SEND to info@signalsystem.example)");
            app.Tap("www.signalsystem.example");
            app.WaitFor("Toast: (intent android.intent.action.VIEW http://www.signalsystem.example)");
        }

        [Fact]
        public void BackOnTheMainMenuExitsAndDropsTheLink()
        {
            using var app = new App();
            var wire = new Wire(app.Line);
            // Puts the counting wrapper in range at the adapter's address, so every byte the phone
            // sends passes through wire before it reaches app.Line.
            BluetoothAdapter.DefaultAdapter.PutInRange("GARLATOR-A 01", "00:12:6F:00:00:01", BluetoothDeviceType.Classic, wire);
            app.Connect();
            app.WaitFor("LayoutFragmentMenuMain");
            app.Back();
            // Back on the main menu finishes the activity, so it leaves the screen dump.
            Assert.DoesNotContain("MainActivity", app.Screen());
            int sent = wire.Bytes;
            // If the byte count has not moved after 3.5 s, the phone stopped sending once it
            // exited; any further polling would have raised Bytes.
            Thread.Sleep(3500);
            Assert.Equal(sent, wire.Bytes);
        }

        /// <summary>
        /// Opens the logic-one dialog from its settings row and waits for its title. It enters
        /// units on the right picker and tenths on the left, then closes with the named button,
        /// either btnOK or btnCancel.
        /// </summary>
        static void PickLogicOne(App app, string units, string tenths, string button)
        {
            app.Tap("#71601");
            app.WaitFor("Уровень единицы, мА");
            app.Type("numericValueRight", units);
            app.Type("numericValueLeft", tenths);
            app.Tap(button);
        }

        // Test job on address 1, then its details (the ID read the auto-regulation runs before)
        static void ReadDetails(App app)
        {
            app.Tap("Тест");
            app.Tap("#50001");
            app.Tap("Старт");
            app.WaitFor("#50001 \"1\" [x] bg=checkbox_test_ok");
            app.Tap("#50001");
            // Waiting for the details text also waits until the ID read on address 1 has finished.
            app.WaitFor("СПДОТА v10");
        }

        // The adapter's end of the link, counting what the phone sends
        sealed class Wire : IBluetoothPeer
        {
            /// <summary>
            /// The app's own line end; every call is forwarded to it unchanged.
            /// </summary>
            readonly IBluetoothPeer peer;
            public int Bytes;
            public Wire(IBluetoothPeer peer) { this.peer = peer; }
            public void Connected() => peer.Connected();
            /// <summary>
            /// Interlocked keeps the count exact if Receive runs on a different thread from the
            /// test that reads Bytes.
            /// </summary>
            public void Receive(byte[] data) { Interlocked.Add(ref Bytes, data.Length); peer.Receive(data); }
            public int Available => peer.Available;
            public int Read(byte[] buffer, int offset, int count) => peer.Read(buffer, offset, count);
        }
    }
}
