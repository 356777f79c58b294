/*
 * Tests the bus scan on the Service screen. Line describes three devices, one per text line, to
 * start App with. Data writes a preferences file into a fresh temp folder, and Cells splits a
 * screen dump into the grid's items by indentation. The tests scan the default line, limit the
 * scan by preferences or by the job-options dialog, stop it partway, and start it with no adapter
 * connected.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace IXBENEX.Tests
{
    public class SearchTests
    {
        /// <summary>
        /// Internal so other test classes reuse it. It holds addresses 1, 2 and 3 in normal, alarm
        /// and fault states, and the first scan test checks the cells in that order.
        /// </summary>
        internal const string Line =
            "1 1 c normal 1A600019140A186496 01143C641C38 sn=0100000000180324 fw=2.10\n" +
            "2 2 c alarm  4A0000000000190000 020000001C00\n" +
            "3 3 - fault  C0001000           030A0AC00E00\n";

        // A preferences folder holding these lines ("type\tkey\tvalue")
        internal static string Data(string prefs)
        {
            // A new folder for each call, so tests do not share preferences.
            string d = Directory.CreateTempSubdirectory("ixbenex").FullName;
            File.WriteAllText(Path.Combine(d, "IXBENEX.prefs"), prefs);
            return d;
        }

        // The grid's items, each as the trimmed dump lines under it
        internal static List<string> Cells(string screen)
        {
            var cells = new List<string>();
            // Stays -1 until a GridView line is found, then holds that line's indent.
            int grid = -1;
            foreach (string l in screen.Split('\n'))
            {
                int indent = l.Length - l.TrimStart().Length;
                // Lines before the GridView are skipped. With no GridView at all, the result is an
                // empty list.
                if (grid < 0) { if (l.TrimStart().StartsWith("GridView")) grid = indent; continue; }
                // The first line at the grid's indent or shallower ends the grid.
                if (indent <= grid) break;
                // A line two deeper than the grid starts a new item, and every deeper line is
                // appended to the last item. For example, with GridView at indent 4, an item at 6
                // opens a cell, its children at 8 join it, and the next line at 4 stops the loop.
                if (indent == grid + 2) cells.Add("");
                cells[^1] += l.Trim() + "\n";
            }
            return cells;
        }

        [Fact]
        public void ScanFillsOneCellPerDeviceAndTapOpensItsServiceScreen()
        {
            using var app = new App(Line);
            app.Connect();
            app.Tap("Сервис");
            app.Tap("Старт");
            var cells = Cells(app.WaitFor("Поиск успешно завершен"));
            Assert.Equal(3, cells.Count);
            string[][] shows = {
                new[] { "bg=LightGreen", "img=ipdota_green", "text_adr \"1\"", "\"vA\"", "text_v1 \"5\"", "text_v2 \"10\"", "text_v3 \"0\"" },
                new[] { "bg=Red", "img=ipra_red", "text_adr \"2\"", "\"vA\"", "text_v1 \"5\"", "text_v2 \"10\"", "text_v3 \"10\"" },
                new[] { "bg=Yellow", "img=bpkpa_orange", "text_adr \"3\"", "text_v1 \"5\"", "text_v2 \"0\"", "text_v3 \"10\"" } };
            for (int i = 0; i < 3; i++)
                foreach (string s in shows[i]) Assert.Contains(s, cells[i]);
            Assert.DoesNotContain("border_orange_rectangle", cells[0]);

            // Opens address 2's service screen. The trailing space in the header check keeps
            // "Адрес 2" from matching an address such as 20.
            app.Tap("2");
            app.WaitFor("\"Адрес 2 ");
        }

        [Fact]
        public void StartAndEndAddressPreferencesBoundTheScan()
        {
            // The preferences limit the scan to 2 to 3, so address 1 gets no cell.
            using var app = new App(Line, Data("int\tsm_startAdr\t2\nint\tsm_endAdr\t3\n"));
            app.Connect();
            app.Tap("Сервис");
            app.Tap("Старт");
            var cells = Cells(app.WaitFor("Поиск успешно завершен"));
            Assert.Equal(2, cells.Count);
            Assert.Contains("text_adr \"2\"", cells[0]);
            Assert.Contains("text_adr \"3\"", cells[1]);
        }

        [Fact]
        public void JobOptionsDialogSetsTheScanRangeAndRefusesABadEntry()
        {
            // Devices at 12 and 65; the range set below has to skip 12 and find 65.
            using var app = new App("12 1 - normal 24000508 0C00140F0000\n65 2 - normal 24000508 4100140F0000\n");
            app.Connect();
            app.Tap("Сервис");
            app.Tap("14003");
            // A start of 61 is valid, but the end of 200 is above 127 and is refused.
            app.Type("EditText", "61");
            app.Type("EditText:2", "200");
            app.Tap("OK");
            // The error text appears inside the dialog and not as a toast.
            Assert.Contains("== Dialog (dialog)", app.WaitFor("Введите корректное значение от 0 до 127"));
            app.Back();
            app.Tap("14003");
            string s = app.WaitFor("Остановиться на первом найденном\" [ ]");
            Assert.Contains("EditText \"1\"", s); // the refused entry saved nothing
            // The end field still shows its earlier 60, so neither field took the refused entry.
            Assert.Contains("EditText \"60\"", s);
            app.Type("EditText", "61");
            app.Type("EditText:2", "70");
            app.Tap("OK");
            app.Tap("Старт");
            var cells = Cells(app.WaitFor("Поиск успешно завершен"));
            // With 61 to 70, only the device at 65 is found.
            Assert.Single(cells);
            Assert.Contains("text_adr \"65\"", cells[0]);
        }

        [Fact]
        public void StopDuringTheScanEndsItAsInterrupted()
        {
            using var app = new App(Line);
            app.Connect();
            app.Tap("Сервис");
            app.Tap("Старт");
            app.WaitFor("text_adr \"1\"");
            // Stops the scan after the first cell appears.
            app.Tap("Стоп");
            string s = app.WaitFor("Поиск прерван пользователем");
            Assert.DoesNotContain("Поиск успешно завершен", s);
            // After the stop, the button label is back to "Старт".
            Assert.Contains("#14000 \"Старт\"", s);
            app.Tap("Старт"); // at once: the adapter stopped streaming, the new scan finds the line
            // The second scan has only 5 s to find all three devices.
            Assert.Equal(3, Cells(app.WaitFor("Поиск успешно завершен", 5)).Count);
        }

        [Fact]
        public void StartWithoutAdapterEndsWithoutCells()
        {
            // No Connect, so no adapter is linked.
            using var app = new App(Line);
            app.Tap("Сервис");
            app.Tap("Старт");
            // The button returns to "Старт" with no cells and no toast.
            string s = app.WaitFor("#14000 \"Старт\"");
            Assert.Empty(Cells(s));
            Assert.DoesNotContain("Toast:", s);
        }
    }
}
