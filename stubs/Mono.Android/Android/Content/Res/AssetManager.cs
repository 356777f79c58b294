// Stand-in for Android: android.content.res.AssetManager, opening files from the Assets folder next to the app.
using System;
using System.IO;

namespace Android.Content.Res
{
    public sealed class AssetManager : Java.Lang.Object
    {
        internal AssetManager() { }

        public Stream Open(string fileName)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Assets", fileName);
            if (!File.Exists(path)) throw new Java.IO.IOException(fileName);
            return File.OpenRead(path);
        }
    }
}
