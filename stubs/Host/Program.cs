// Stand-in host (not Android): starts the main looper as Android would, puts the simulated GARLATOR adapters
// (stubs/Garlator) in Bluetooth range, launches MainActivity as the manifest's launcher and reads typed commands:
// screen, tap <id-name or text>, hold <id-name or text>, type <id-name> <text>, back, wait <seconds>, quit.
// An optional argument names a line description file instead of stubs/Garlator/line.txt.
using System;
using System.Globalization;
using System.Threading;
using Android.App;
using Android.Bluetooth;
using Android.OS;
using Garlator;

static class Program
{
    static void Main(string[] args)
    {
        Looper.PrepareMainLooper();
        BluetoothAdapter radio = BluetoothAdapter.DefaultAdapter;
        radio.PutInRange("GARLATOR-A 01", "00:12:6F:00:00:01", BluetoothDeviceType.Classic, args.Length > 0 ? GarlatorAdapter.FromFile(args[0]) : GarlatorAdapter.Default());
        radio.PutInRange("GARLATOR-A BLE 02", "00:12:6F:00:00:02", BluetoothDeviceType.Le, GarlatorAdapter.Default());
        new Handler(Looper.MainLooper).Post(() => AndroidHost.Launch(typeof(IXBENEX.Droid.MainActivity)));
        new Thread(Commands) { IsBackground = true }.Start();
        Looper.Loop();
    }

    static void Commands()
    {
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] p = line.Trim().Split(' ', 2);
            string arg = p.Length > 1 ? p[1].Trim() : "";
            if (p[0] == "quit") break;
            if (p[0] == "wait")
            {
                Thread.Sleep((int)(double.Parse(arg, CultureInfo.InvariantCulture) * 1000));
                continue;
            }
            bool running = true;
            Looper.MainLooper.RunAndWait(() => running = Run(p[0], arg));
            if (!running) break;
        }
        Looper.MainLooper.Quit();
    }

    static bool Run(string cmd, string arg)
    {
        switch (cmd)
        {
            case "": break;
            case "screen": Console.WriteLine(AndroidHost.Dump()); break;
            case "tap":
            case "hold":
                Android.Views.View v = AndroidHost.Find(arg);
                if (v == null) Console.WriteLine("not on screen: " + arg);
                else if (!(cmd == "tap" ? AndroidHost.Tap(v) : AndroidHost.Hold(v))) Console.WriteLine("nothing took the touch: " + arg);
                break;
            case "type":
                string[] t = arg.Split(' ', 2);
                Android.Views.View e = AndroidHost.Find(t[0]);
                if (e == null || !AndroidHost.Type(e, t.Length > 1 ? t[1] : "")) Console.WriteLine("cannot type into: " + t[0]);
                break;
            case "back": AndroidHost.Back(); break;
            default: Console.WriteLine("commands: screen, tap <id|text>, hold <id|text>, type <id> <text>, back, wait <s>, quit"); break;
        }
        return AndroidHost.Top != null;
    }
}
