/*
 * Checks request and reply frames at the byte level, and how an ID reply chooses the device class.
 * Requests turn into byte arrays by an explicit cast, replies are cast from byte arrays, and each
 * frame ends in a CRC. The last test goes through the diagnostics screen and then asks
 * MainActivity.service about address 9.
 */
using System;
using IXBENEX.Droid;
using Xunit;

namespace IXBENEX.Tests
{
    public class ProtocolTests
    {
        [Fact]
        public void RequestCarriesItsBytesAndModbusCrc()
        {
            Assert.Equal(new byte[] { 0x60, 0xBF, 0x68 }, (byte[])new TallaTix.Get_Version(0));
            Assert.Equal(new byte[] { 0x24, 0x00, 0x01, 0x3C, 0x00, 0x14, 0xC7 }, (byte[])new TallaTix.Get_Request(1, 60, 0, 0));
        }

        [Fact]
        public void ReplyWithWrongCrcFailsItsCheck()
        {
            var good = (TallaTix.Re_Get_Ext_Req)new byte[] { 0x23, 0x07, 0x3C, 0x00, 0x00, 0x20, 0xBF };
            // Only the final byte differs from good, so the failed check is due to the CRC alone.
            var bad = (TallaTix.Re_Get_Ext_Req)new byte[] { 0x23, 0x07, 0x3C, 0x00, 0x00, 0x20, 0xBE };
            Assert.True(good.Check_CRC());
            Assert.False(bad.Check_CRC());
        }

        [Fact]
        public void IdReplyBuildsTheDeviceClassOfItsTypeAndRevision()
        {
            using var app = new App("9 1 c normal 19600019140A186496 09143C641C38\n");
            app.Connect();
            app.Tap("Диагностика");
            app.Tap("Старт");
            app.WaitFor("Операция завершена");
            // After the diagnostic run, address 9's reported type and revision decide both its
            // fragment and its device type.
            Assert.Equal(Enums.Fragment_Type.FRAGMENT_IPDOTA_0x09_0x0A, MainActivity.service.GetFragmentType(9));
            Assert.Equal(Enums.TypeDevice.td_IPDOTA, MainActivity.service.GetDeviceType(9));
            Assert.Equal(9, MainActivity.service.GetDeviceRevision(9));
        }
    }
}
