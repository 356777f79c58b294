/*
 * Drives the address screen the way a user would. Each test opens a connected app on a simulated
 * line, taps "Адрес" and then Старт, Стоп or Сброс. It then checks the status line, the rows the
 * screen lists and the addresses the simulated devices hold afterwards. Open can store the end of
 * the address range before the screen opens, and Rows lets rows of the dump be matched as plain
 * text.
 */
using System.Linq;
using IXBENEX.Droid;
using Xunit;

namespace IXBENEX.Tests
{
    public class AddressTests
    {
        // 1 is addressed; two new devices with isolators wait at 0, the second is fed only once the first has an address
        const string NewDevices = "1 1 c normal 1A600019140A186496 01143C641C38\n" +
                                  "0 2 c normal 1A600019140A186496 00143C641C38\n" +
                                  "0 3 c normal 4A0000000000190000 000000001C00\n";

        /// <summary>
        /// An endAdr of 0 or less writes nothing, so the end address already stored stays in force.
        /// The write runs through app.Ui and commits before the tap opens the screen.
        /// </summary>
        static App Open(string line, int endAdr)
        {
            var app = LineTests.Connected(line);
            if (endAdr > 0) app.Ui(() => MainActivity.ConfigEditor.PutInt("am_endAdr", endAdr).Commit());
            app.Tap("Адрес");
            return app;
        }

        /// <summary>
        /// Gives the devices' addresses as strings, in line order, so whole lines can be compared
        /// with string arrays.
        /// </summary>
        static string[] Addresses(App app) => app.Line.Devices.Select(d => d.Address.ToString()).ToArray();

        [Fact]
        public void NewDevicesGetTheNextFreeAddressesOneByOne()
        {
            using var app = Open(NewDevices, 3);
            app.Tap("Старт");
            // The range 1..3 holds 3 addresses. Device 1 is already there, and the two new devices
            // get 2 and 3, so 2 of 3 are assigned. The checks below expect row 1 as present and
            // row 3 as changed.
            string s = Rows(app.WaitFor("Завершено. Присвоено 2(из 3) адр. Сопротивление линии 50 Ом"));
            Assert.Contains("#40001\n                  TextView \"1\"\n                  TextView \" Есть в линии\"", s);
            Assert.Contains("#40003\n                  TextView \"3\"\n                  TextView \" Адрес изменен\"", s);
            Assert.Equal(new[] { "1", "2", "3" }, Addresses(app));
            // Ends the test only once the Старт label is shown again.
            app.WaitFor("\"Старт\"");
        }

        [Fact]
        public void StopEndsTheWaitForTheNextDevice()
        {
            // Open with 0 stores no end address, so the range is the stored one; the stop message
            // below expects it to count 60 addresses.
            using var app = Open(NewDevices, 0);
            app.Tap("Старт");
            app.WaitFor("40003");
            // By now both new devices have addresses, since row 40003 is shown. The screen is
            // waiting for yet another device at address 0, and Стоп has to end that wait.
            app.WaitFor("Ожидание подключения устройства с 0 адресом");
            app.Tap("Стоп");
            app.WaitFor("Отмена. Присвоено 2(из 60) адр.");
            app.WaitFor("\"Старт\"");
        }

        [Fact]
        public void ResetAsksFirstThenSetsTheRangeToZero()
        {
            // Two devices, at 1 and 2, with the range ending at 3.
            using var app = Open("1 1 c normal 1A600019140A186496 01143C641C38\n2 2 - normal 24000508 0200140F0000\n", 3);
            app.Tap("Сброс");
            // Cancelling the confirmation must show no warning and leave both addresses as they
            // were.
            app.Tap("Отмена");
            Assert.DoesNotContain("Внимание!", app.WaitFor("\"Старт\""));
            Assert.Equal(new[] { "1", "2" }, Addresses(app));

            app.Tap("Сброс");
            app.WaitFor("Внимание!");
            app.Tap("Подтвердить");
            // With the reset confirmed, address 3 has no device while 2 and 1 are changed, so 2 of
            // 3 are processed and both devices end at address 0.
            string s = Rows(app.WaitFor("Завершено. Обработано 2(из 3) адр."));
            Assert.Contains("\"3\"\n                  TextView \" Нет устройства\"", s);
            Assert.Contains("\"2\"\n                  TextView \" Адрес изменен\"", s);
            Assert.Contains("\"1\"\n                  TextView \" Адрес изменен\"", s);
            Assert.Equal(new[] { "0", "0" }, Addresses(app));
        }

        [Fact]
        public void ResetOverARangeFromZeroStopsAtZero()
        {
            using var app = Open("1 1 c normal 1A600019140A186496 01143C641C38\n", 2);
            // A start of 0 with an end of 2 makes a range of 3 addresses. The only device, at 1,
            // is the one processed, and the reset stops at 0 without going below it.
            app.Ui(() => MainActivity.ConfigEditor.PutInt("am_startAdr", 0).Commit());
            app.Tap("Сброс");
            app.WaitFor("Внимание!");
            app.Tap("Подтвердить");
            app.WaitFor("Завершено. Обработано 1(из 3) адр.");
            Assert.Equal(new[] { "0" }, Addresses(app));
        }
    
        // the screen without text sizes: the rows as lines of text
        static string Rows(string screen) => System.Text.RegularExpressions.Regex.Replace(screen, " size=\\S+", "");
    }
}
