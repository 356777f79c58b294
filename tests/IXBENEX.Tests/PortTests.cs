/*
 * Exercises Port directly, without the app's screens. Open builds a Port over MainActivity.context
 * with a Recorder as its Handler, connects, and blocks until message 2 arrives with arg1 2; Close
 * stops the Port and then disposes it. Recorder keeps the What and Arg1 of every message under a
 * lock, and its WaitFor polls that list every 20 ms. The tests cover connecting over BLE and then
 * classic with a version read on each, a bus search checked against app.Line's devices, and moving
 * a device to a new address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Bluetooth;
using Android.OS;
using Garlator;
using IXBENEX.Droid;
using WelleMex;
using Xunit;

namespace IXBENEX.Tests
{
    // Port and Threads as the program joins them, over the Bluetooth stand-in, with a handler of the test's own
    public class PortTests
    {
        sealed class Recorder : Handler
        {
            /// <summary>
            /// Every message received so far, in arrival order, duplicates included.
            /// </summary>
            readonly List<(int what, int arg1)> got = new List<(int, int)>();

            public override void HandleMessage(Message msg) { lock (got) got.Add((msg.What, msg.Arg1)); }

            public void Clear() { lock (got) got.Clear(); }

            /// <summary>
            /// Builds the list inside the lock and returns a copy, so callers can enumerate it
            /// while messages keep arriving.
            /// </summary>
            public List<int> Arg1Of(int what) { lock (got) return got.Where(m => m.what == what).Select(m => m.arg1).ToList(); }

            /// <summary>
            /// Polls until the pair has arrived or the time is up, then asserts so that a timeout
            /// fails with the list it did get.
            /// </summary>
            public void WaitFor(int what, int arg1, int seconds = 20)
            {
                for (DateTime end = DateTime.UtcNow.AddSeconds(seconds); !Arg1Of(what).Contains(arg1) && DateTime.UtcNow < end;)
                    Thread.Sleep(20);
                Assert.Contains(arg1, Arg1Of(what));
            }
        }

        static Port Open(Recorder handler, string address, bool ble)
        {
            var port = new Port(handler, MainActivity.context);
            port.Connect(address, ble);
            // The tests treat arg1 2 on message 2 as connected; after Close, the same message
            // carries arg1 0.
            handler.WaitFor(2, 2);
            return port;
        }

        static void Close(Port port)
        {
            port.Stop();
            port.Dispose();
        }

        [Fact]
        public void ConnectsOverBleThenClassicAndReadsTheVersion()
        {
            // The App's own adapter answers version 5.2; the BLE adapter put in range below
            // answers 4.7, so the info text shows which adapter the Port last read from.
            using var app = new App("version 5 2 0 0\n");
            BluetoothAdapter.DefaultAdapter.PutInRange("GARLATOR-A BLE 02", "00:12:6F:00:00:02", BluetoothDeviceType.Le,
                GarlatorAdapter.FromText("version 4 7 0 0\n"));
            var handler = new Recorder();
            var port = Open(handler, "00:12:6F:00:00:02", true);
            Assert.Equal("4.7 (PRO)", port.GARLATOR_info.GetStringBPIinfo());
            // Cleared so that the WaitFor below can only be satisfied by the reconnect, not by the
            // first connect's message.
            handler.Clear();
            port.Connect("00:12:6F:00:00:01", false);
            handler.WaitFor(2, 2);
            Assert.True(port.GetState());
            Assert.Equal("5.2 (PRO)", port.GARLATOR_info.GetStringBPIinfo());
            handler.Clear();
            Close(port);
            handler.WaitFor(2, 0);
            // Closing empties the version info.
            Assert.Equal("", port.GARLATOR_info.GetStringBPIinfo());
        }

        [Fact]
        public void SearchReportsEachDeviceAtItsAddressWithItsType()
        {
            using var app = new App();
            var handler = new Recorder();
            var port = Open(handler, "00:12:6F:00:00:01", false);
            // Searches addresses 0 to 40 on the line the app has selected.
            Assert.Equal(Enums.Err_port.Err_No, port.SearchDevices(0, 40, false, false, false, (byte)MainActivity.used_line));
            // The expected list holds each device address on the line once, in sorted order.
            // Arg1Of is not made distinct, so a device reported twice would fail the comparison.
            var found = app.Line.Devices.Select(d => (int)d.Address).Distinct().OrderBy(a => a).ToList();
            Assert.Equal(found, handler.Arg1Of((int)Serv_msgs.msg_Set_Search).OrderBy(a => a).ToList());
            Assert.Equal(found, handler.Arg1Of((int)Serv_msgs.msg_Type_4_Search).OrderBy(a => a).ToList());
            // Takes one device per address and checks the type the Port assigned against the type
            // derived from that device's first ID byte.
            foreach (var d in app.Line.Devices.GroupBy(d => d.Address).Select(g => g.First()))
                Assert.Equal(General.Device.ID_2_TypeDevice(d.Id[0]), port.GetDeviceType(d.Address));
            Assert.Equal(Enums.StateDevice.st_UnConnect, port.GetStateDevice(11));
            Close(port);
        }

        [Fact]
        public void DeviceWrittenWithNewAddressAnswersThereOnly()
        {
            using var app = new App("2 1 - normal 24000508 0200140F0000\n");
            var port = Open(new Recorder(), "00:12:6F:00:00:01", false);
            // Moves the device from address 2 to 7.
            Assert.Equal(Enums.Err_port.Err_No, port.WriteAdr(2, 7));
            var req = new TallaTix.Re_Get_Ext_Req();
            Assert.Equal(Enums.Err_port.Err_No, port.Read_Ext_Req_Dev(7, 0, 0, ref req));
            // The read at the new address gets a reply with Priznak 0x33.
            Assert.Equal(0x33, req.Priznak);
            Assert.Equal(Enums.Err_port.Err_No, port.Read_Ext_Req_Dev(2, 0, 0, ref req));
            // Priznak 0 from the old address is what this test takes as no device answering there.
            Assert.Equal(0, req.Priznak);
            // A second move from 2 fails with Err_Status, since nothing is at address 2 any more.
            Assert.Equal(Enums.Err_port.Err_Status, port.WriteAdr(2, 9));
            Close(port);
        }
    }
}
