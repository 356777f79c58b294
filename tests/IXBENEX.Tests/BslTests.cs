/*
 * Checks that connecting to an adapter with older firmware updates it through its bootloader. Each
 * test builds a simulated line whose first lines set the adapter's version or start it in the
 * bootloader, connects from the options screen and waits for the outcome. The outcome is read from
 * the status text, from Port.GARLATOR_Info.BSL_mode and from the blocks the simulated line
 * received. Refused blocks are sent again, while a block refused every time ends with an error
 * message, and an adapter already at version 3.8 gets no blocks.
 */
using System.Linq;
using System.Threading;
using WelleMex;
using Xunit;

namespace IXBENEX.Tests
{
    public class BslTests
    {
        const string Device = "1 1 c normal 1A600019140A186496 01143C641C38\n";

        // The blocks of src/Assets/GARLATOR.txt: 3 address bytes (low first), then the data
        static void AssertWholeFirmware(App app)
        {
            // Only the last three blocks are checked, so blocks from an earlier, refused attempt
            // do not count.
            var blocks = app.Line.BslBlocks.TakeLast(3).ToArray();
            // Example: the bytes 00 80 00 give 0x8000.
            Assert.Equal(new[] { 0x8000, 0x80F0, 0xFFE0 }, blocks.Select(b => b[0] | b[1] << 8 | b[2] << 16));
            // The first block holds 240 (0xF0) bytes from 0x8000, so the second one starts right
            // after it at 0x80F0.
            Assert.Equal(new[] { 240, 16, 32 }, blocks.Select(b => b.Length - 3));
            Assert.Equal(0xA5, blocks[0][3]);
            Assert.Equal(0x7E, blocks[2][^1]);
        }

        // Connects from the options screen (App.Connect, without leaving it) and reads the end of the update there
        static string UpdatedTo40(App app)
        {
            app.Tap("Настройки");
            app.Tap("Выбор Bluetooth устройства");
            app.Tap("GARLATOR-A 01");
            // The first tap may only bond the adapter and leave the device list open, in which
            // case it is tapped again.
            Thread.Sleep(1000);
            if (app.Screen().Contains("== BluetoothDeviceList")) app.Tap("GARLATOR-A 01");
            string s = app.WaitFor("БПИ: ПО обновлено, v.4.0 (PRO)");
            Assert.Contains("БПИ v.4.0 (PRO)", s);
            // The bootloader flag must be cleared once the update is done.
            Assert.False(Port.GARLATOR_Info.BSL_mode);
            Assert.Equal(4, app.Line.Major);
            AssertWholeFirmware(app);
            return s;
        }

        [Fact]
        public void OldAdapterIsUpdatedAndReportsItsNewVersion()
        {
            using var app = new App("version 3 5 0 0\n" + Device);
            UpdatedTo40(app);
            // With nothing refused, the whole firmware goes over in exactly three blocks.
            Assert.Equal(3, app.Line.BslBlocks.Count);
        }

        [Fact]
        public void AdapterStuckInItsBootloaderIsDetectedAndUpdated()
        {
            // The leading bsl line starts the adapter in its bootloader. The toast shows the
            // bootloader's identity, which the app reads before it updates.
            using var app = new App("bsl\nversion 3 5 0 0\n" + Device);
            Assert.Contains("Toast: БПИ BSL Vendor:[TI] CI:[1] API:[4] PI:[2]", UpdatedTo40(app));
        }

        [Fact]
        public void RefusedBlockRebootsTheBootloaderAndSendsTheScriptAgain()
        {
            using var app = new App("version 3 5 0 0\n" + Device);
            // Two blocks are refused, yet the update must still end at 4.0, and the line must have
            // used up every refusal.
            app.Line.RefuseBlocks = 2;
            UpdatedTo40(app);
            Assert.Equal(0, app.Line.RefuseBlocks);
        }

        [Fact]
        public void BlockRefusedEveryTimeEndsTheUpdateWithAnError()
        {
            using var app = new App("version 3 5 0 0\n" + Device);
            // The refusals outnumber the app's retries, and the 30-second wait leaves time for all
            // of them before the error is expected.
            app.Line.RefuseBlocks = 1000;
            app.Tap("Настройки");
            app.Tap("Выбор Bluetooth устройства");
            app.Tap("GARLATOR-A 01");
            Thread.Sleep(1000);
            if (app.Screen().Contains("== BluetoothDeviceList")) app.Tap("GARLATOR-A 01");
            app.WaitFor("БПИ: ошибка обновления ПО", 30);
            // The bootloader flag is cleared even when the update fails.
            Assert.False(Port.GARLATOR_Info.BSL_mode);
        }

        [Fact]
        public void AdapterAtTheAppsFirmwareVersionIsNotUpdated()
        {
            using var app = new App("version 3 8 0 0\n" + Device);
            app.Connect();
            app.Tap("Настройки");
            app.WaitFor("БПИ v.3.8 (PRO)");
            // Gives an update a second in which it could start. With no "БПИ:" status and no
            // blocks received, none did.
            Thread.Sleep(1000);
            Assert.DoesNotContain("БПИ:", app.Screen());
            Assert.Empty(app.Line.BslBlocks);
        }
    }
}
