/*
 * Runs the diagnostic screen over a connected simulated line and checks each device's card:
 * background, images, labels and expanded details. Line and Data come from SearchTests; Data turns
 * tab-separated rows into stored settings. Cells splits the screen dump into one string per card,
 * in address order. Each test connects, opens the diagnostic screen, taps Start and waits for the
 * completion text before it reads or taps any card.
 */
using System.Threading;
using Android.App;
using Android.Views;
using IXBENEX.Droid;
using Xunit;
using static IXBENEX.Tests.SearchTests;

namespace IXBENEX.Tests
{
    public class DiagnosticTests
    {
        /// <summary>
        /// Restricts the scan to addresses 1 through 3, which is why exactly three cards are
        /// expected.
        /// </summary>
        const string Range = "int\tdm_startAdr\t1\nint\tdm_endAdr\t3\n";

        /// <summary>
        /// The card list is the first child of diagnostic_fr_content, card n is its n-th child, and
        /// the tap lands on that card's linear_progress view.
        /// </summary>
        static void TapCard(App app, int n)
        {
            // Pauses 600 ms before each tap so the list has settled.
            Thread.Sleep(600);
            // Runs on the UI thread through app.Ui; AndroidHost.Tap returns whether the view
            // accepted the touch.
            app.Ui(() => Assert.True(AndroidHost.Tap(((ViewGroup)((ViewGroup)AndroidHost.Find("diagnostic_fr_content")).GetChildAt(0)).GetChildAt(n)
                .FindViewById<View>(Resource.Id.linear_progress))));
        }

        [Fact]
        public void DiagnosticAddsOneCardPerDevice()
        {
            using var app = new App(Line, Data(Range));
            app.Connect();
            app.Tap("Диагностика");
            app.Tap("Старт");
            var cards = Cells(app.WaitFor("Операция завершена успешно"));
            Assert.Equal(3, cards.Count);
            string[][] shows = {
                new[] { "bg=LightGreen", "img=ipdota_green", "diagnostic_adr \"1\"", "\"vA\"", "diagnostic_value1 \"5\"", "diagnostic_value2 \"10\"",
                    "diagnostic_value3 \"0\"", "diagnostic_state \"НОРМА\"", "diagnostic_type \"СПДОТА\"", "draw: D: 25" },
                new[] { "bg=Red", "img=ipra_red", "diagnostic_adr \"2\"", "diagnostic_value3 \"10\"", "diagnostic_state \"ТРЕВОГА\"",
                    "diagnostic_type \"СПРА\"", "img=ic_warning_orange_24dp", "draw: 75" },
                new[] { "bg=Yellow", "img=bpkpa_orange", "diagnostic_adr \"3\"", "diagnostic_value2 \"0\"", "diagnostic_state \"НЕИСПРАВНОСТЬ\"",
                    "diagnostic_type \"БПКПА\"" } };
            // cards[i] and shows[i] both follow address order, so card 0 is address 1.
            for (int i = 0; i < 3; i++)
                foreach (string s in shows[i]) Assert.Contains(s, cards[i]);
            Assert.DoesNotContain("linear_warning", app.Screen());
        }

        [Fact]
        public void CardExpandsWithSerialAndFirmwareTogglesRawAndOpensService()
        {
            using var app = new App(Line, Data(Range + "bool\tshowSW\tTrue\nbool\tshowFW\tTrue\n"));
            app.Connect();
            app.Tap("Диагностика");
            app.Tap("Старт");
            app.WaitFor("Операция завершена успешно");
            // showSW and showFW are set to True, so expanding card 0 shows both the serial number
            // and the firmware version.
            TapCard(app, 0);
            string card = Cells(app.WaitFor("diagnostic_ver \"2.10\""))[0];
            Assert.Contains("diagnostic_adrName \"24031800-0000-0001\"", card);
            Assert.Contains("draw: D, db/m: 0,01", card);
            Assert.Contains("Тек.ур.дыма, db/m", card);
            TapCard(app, 1);
            Assert.Contains("TextView \"Компаратор: Ошибка\"", Cells(app.WaitFor("Компаратор"))[1]);

            Thread.Sleep(600);
            // A long press on linear_progress switches the card to the raw reading "RAW: 25" and
            // drops the unit from the label.
            app.Hold("linear_progress");
            Assert.Contains("TextView \"Тек.ур.дыма\"", Cells(app.WaitFor("draw: D, RAW: 25"))[0]);

            Thread.Sleep(600);
            // A long press on the card's base layout opens the service screen for address 1.
            app.Hold("linearLayoutBase");
            app.WaitFor("\"Адрес 1 ");
        }

        [Fact]
        public void ReadSnAloneShowsTheSerialWithoutFirmware()
        {
            // The device carries sn= and fw=, but only the serial is read through settings, so the
            // expanded card has a name and no firmware row.
            using var app = new App("1 1 c normal 1A600019140A186496 01143C641C38 sn=0100000000180324 fw=2.10\n", Data("int\tdm_endAdr\t1\n"));
            app.Connect();
            app.Tap("Настройки");
            app.Tap("Чтение SN извещателя");
            app.Back();
            app.Tap("Диагностика");
            app.Tap("Старт");
            app.WaitFor("Операция завершена успешно");
            TapCard(app, 0);
            Assert.DoesNotContain("Прошивка", Cells(app.WaitFor("diagnostic_adrName \"24031800-0000-0001\""))[0]);
        }

        [Fact]
        public void Revision2IpdotaTakesItsZeroLevelFromEe1()
        {
            using var app = new App("1 1 - normal 12001A0A 010A05000000\n", Data("int\tdm_endAdr\t1\n"));
            app.Connect();
            app.Tap("Диагностика");
            app.Tap("Старт");
            app.WaitFor("Операция завершена успешно");
            TapCard(app, 0);
            string card = Cells(app.WaitFor("Ур.тревоги"))[0];
            Assert.DoesNotContain("Фон при 0", card);
        }

        [Fact]
        public void StopEndsTheDiagnosticEarly()
        {
            // Without Data the default address range applies. Stop is tapped once address 2 has
            // appeared.
            using var app = new App(Line);
            app.Connect();
            app.Tap("Диагностика");
            app.Tap("Старт");
            app.WaitFor("diagnostic_adr \"2\"");
            app.Tap("Стоп");
            string s = app.WaitFor("Операция завершена успешно");
            // Stopping mid-scan leaves between 2 and 10 cards. The button goes back to reading
            // "Старт".
            Assert.InRange(Cells(s).Count, 2, 10);
            Assert.Contains("#14000 \"Старт\"", s);
        }
    }
}
