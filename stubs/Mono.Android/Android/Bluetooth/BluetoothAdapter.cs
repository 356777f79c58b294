// Stand-in for Android: android.bluetooth.BluetoothAdapter, the phone's radio.
// The host puts devices in range (PutInRange) and resets the radio between tests (ClearRange).
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Content;

namespace Android.Bluetooth
{
    public sealed class BluetoothAdapter : Java.Lang.Object
    {
        public const string ActionDiscoveryFinished = "android.bluetooth.adapter.action.DISCOVERY_FINISHED";

        public static BluetoothAdapter DefaultAdapter { get; } = new BluetoothAdapter();

        readonly Dictionary<string, BluetoothDevice> devices = new Dictionary<string, BluetoothDevice>();
        int discovery;
        BluetoothAdapter() { }

        public bool IsEnabled { get; private set; } = true;
        public bool IsDiscovering { get; private set; }
        public ICollection<BluetoothDevice> BondedDevices { get { lock (devices) return devices.Values.Where(d => IsEnabled && d.BondState == Bond.Bonded).ToList(); } }

        public bool Enable() { IsEnabled = true; return true; }
        /// <summary>
        /// Takes effect at once and sends no ACTION_STATE_CHANGED broadcast, whereas Android turns
        /// the radio on and off asynchronously.
        /// </summary>
        public bool Disable() { CancelDiscovery(); IsEnabled = false; return true; }

        public BluetoothDevice GetRemoteDevice(string address)
        {
            if (!System.Text.RegularExpressions.Regex.IsMatch(address ?? "", "^([0-9A-F]{2}:){5}[0-9A-F]{2}$"))
                throw new Java.Lang.IllegalArgumentException(address + " is not a valid Bluetooth address");
            lock (devices) return devices.TryGetValue(address, out var d) ? d : devices[address] = new BluetoothDevice(address);
        }

        // Reports every device in range through ActionFound broadcasts, then ActionDiscoveryFinished.
        public bool StartDiscovery()
        {
            if (!IsEnabled) return false;
            int run;
            BluetoothDevice[] found;
            // Unlike Android, no ACTION_DISCOVERY_STARTED broadcast precedes the results.
            lock (devices) { run = ++discovery; IsDiscovering = true; found = devices.Values.Where(d => d.Peer != null).ToArray(); }
            new Thread(() =>
            {
                foreach (var d in found)
                {
                    Thread.Sleep(100);
                    lock (devices) if (run != discovery) return;
                    // Only ExtraDevice is attached, while Android's ACTION_FOUND always also
                    // carries EXTRA_CLASS.
                    BroadcastReceiver.Send(new Intent(BluetoothDevice.ActionFound).PutExtra(BluetoothDevice.ExtraDevice, d));
                }
                Thread.Sleep(1000);
                lock (devices) { if (run != discovery) return; IsDiscovering = false; }
                BroadcastReceiver.Send(new Intent(ActionDiscoveryFinished));
            }) { IsBackground = true }.Start();
            return true;
        }

        public bool CancelDiscovery()
        {
            lock (devices) { if (!IsDiscovering) return true; discovery++; IsDiscovering = false; }
            BroadcastReceiver.Send(new Intent(ActionDiscoveryFinished));
            return true;
        }

        // Stand-in only: a device (the far end, peer) comes in range; address is a MAC such as "00:11:22:33:44:55".
        public BluetoothDevice PutInRange(string name, string address, BluetoothDeviceType type, IBluetoothPeer peer)
        {
            var d = GetRemoteDevice(address.ToUpperInvariant());
            d.Name = name; d.Type = type; d.Peer = peer;
            return d;
        }

        // Stand-in only: no device in range, none bonded, no discovery, radio on. Open links to old devices break.
        public void ClearRange()
        {
            CancelDiscovery();
            lock (devices)
            {
                foreach (var d in devices.Values) { d.Peer = null; d.BondState = Bond.None; }
                devices.Clear();
            }
            IsEnabled = true;
        }
    }
}
