// Stand-in for Android (not part of the real API): the far end of a Bluetooth link, as the host puts it in range.
// A classic RFCOMM socket and a BLE "transparent UART" connection both carry bytes to and from it.
namespace Android.Bluetooth
{
    public interface IBluetoothPeer
    {
        /// <summary>A link to the peer was opened (socket Connect or GATT connect).</summary>
        void Connected();
        /// <summary>Bytes the phone wrote.</summary>
        void Receive(byte[] data);
        /// <summary>How many bytes the peer has ready for the phone now.</summary>
        int Available { get; }
        /// <summary>Takes up to count of the bytes the peer has ready; returns how many were taken.</summary>
        int Read(byte[] buffer, int offset, int count);
    }
}
