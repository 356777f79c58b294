/*
 * Runs the topology scan on a line of devices given as text and checks the result. It checks the
 * drawn output, the counts of devices with and without isolators, and the service's address and
 * line arrays. Topology builds the App from that text, connects, opens the topology screen and
 * presses Старт, so each test begins with a scan already running.
 */
using IXBENEX.Droid;
using Xunit;

namespace IXBENEX.Tests
{
    public class TopologyTests
    {
        // A ring A → 1 … 4 → B; 1 and 3 have isolators; 3 in alarm, 4 in fault
        const string Ring =
            "1 1 c normal 1A600019140A186496 01143C641C38\n" +
            "2 2 - normal 24000508           0200140F0000\n" +
            "3 3 c alarm  4A0000000000190000 030000001C00\n" +
            "4 4 - fault  24000508           0400140F0000\n";

        /// <summary>
        /// Each text line describes one device, and the default is Ring. The caller owns the
        /// returned App and disposes it with using.
        /// </summary>
        static App Topology(string line = Ring)
        {
            var app = new App(line);
            app.Connect();
            app.Tap("Топология");
            app.Tap("Старт");
            return app;
        }

        [Fact]
        public void RingWithIsolatorsIsMappedFromBothEndsWithCountsAndStateColours()
        {
            using var app = Topology();
            // Carriage returns are stripped so the "\n"-terminated draw lines below can match.
            string s = app.WaitFor("Анализ завершен", 40).Replace("\r", "");
            Assert.Contains("2 с/изол.  2 б/изол.", s);
            Assert.Contains("draw: 1  2  3  4\n", s);
            // the A mark, then per device its state fill (25 %) and its line: normal green, alarm red, fault orange
            Assert.Contains("draw: o#FF000000  o#40548D5F  o#FF548D5F  o#40548D5F  o#FF548D5F  o#40FF0000  o#FFFF0000  o#40FFA500  o#FFFFA500\n", s);
            Assert.Contains("draw: A", s);
            Assert.Contains("draw: B", s);
            int[,] lines = MainActivity.service.GetCurrentTopologyLines();
            int[,] adr = MainActivity.service.GetCurrentTopology();
            int[] state = { 0, 26, 26, 25, 27 }; // green normal, red alarm, orange fault
            for (int i = 1; i <= 4; i++)
            {
                Assert.Equal(i, adr[0, i]);
                // Each lines[0, i] holds bit flags. The bit at position state[i] marks the
                // device's state colour, and the low two bits give the line style. state[0] is
                // unused because device indices start at 1.
                Assert.Equal(1, lines[0, i] >> state[i] & 1);
                Assert.Equal(i % 2 == 1 ? 1 : 2, lines[0, i] & 3); // solid: isolator, dotted: none
            }
            Assert.Equal(3, app.Line.LineSelect);
        }

        [Fact]
        public void RingOpenAtAnIsolatorIsMappedFromBothEnds()
        {
            using var app = Topology( // A → 11 14 17 | 25 29 40 → B; the isolator of 17 is open
                "11 1 c normal 1A600019140A186496 0B143C641C38\n14 2 c normal 1A600019140A186496 0E143C641C38\n" +
                "17 3 o normal 1A600019140A186496 11143C641C38\n25 4 c normal 1A600019140A186496 19143C641C38\n" +
                "29 5 c normal 1A600019140A186496 1D143C641C38\n40 6 c normal 1A600019140A186496 28143C641C38\n");
            string s = app.WaitFor("Анализ завершен", 60).Replace("\r", "");
            Assert.Contains("6 с/изол.  0 б/изол.", s);
            // With the ring open at 17, one side is read from A and the other from B, and the B
            // side is drawn in reverse address order.
            Assert.Contains("draw: 11  14  17\n", s);
            Assert.Contains("draw: 40  29  25\n", s);
            Assert.Contains("draw: A\n", s);
            Assert.Contains("draw: B\n", s);
        }

        [Fact]
        public void StopInterruptsTheScanWithItsMessage()
        {
            using var app = Topology();
            app.WaitFor("Старт создания топологии"); // the first read of the line is running
            app.Tap("Стоп");
            // Стоп must end the scan within 3 seconds, before any device is drawn, and the Старт
            // label must come back.
            string s = app.WaitFor("Процесс прерван", 3);
            Assert.DoesNotContain("draw: 1", s);
            Assert.Contains("\"Старт\"", s);
            Assert.True(MainActivity.service.GetState()); // the link is kept
        }
    }
}
