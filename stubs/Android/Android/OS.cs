// Stand-in for the Android host: Android.OS (Bundle, Build of a phone).
using System;

namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object
    {
    }

    public static class Build
    {
        public static string Serial
        {
            get { return "unknown"; }
        }
    }
}
