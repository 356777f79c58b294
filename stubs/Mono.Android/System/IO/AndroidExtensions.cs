// Stand-in for Android: Xamarin's Stream extension; true when a Bluetooth socket's input has bytes ready.
namespace System.IO
{
    public static class AndroidExtensions
    {
        public static bool IsDataAvailable(this Stream stream) => stream is Android.Bluetooth.BluetoothSocket.Pipe p && p.Available > 0;
    }
}
