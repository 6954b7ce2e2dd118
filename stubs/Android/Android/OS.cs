// Stand-in for the Android host: Android.OS (Bundle, Build of a phone).
using System;
using System.Collections.Generic;

namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void PutString(string key, string value)
        {
            values[key] = value;
        }

        public string GetString(string key)
        {
            object value;
            return values.TryGetValue(key, out value) ? value as string : null;
        }

        public void PutInt(string key, int value)
        {
            values[key] = value;
        }

        public int GetInt(string key)
        {
            object value;
            return values.TryGetValue(key, out value) && value is int ? (int)value : 0;
        }
    }

    public static class Build
    {
        public static string Serial
        {
            // Fixed here; Android's Build.Serial reports the device serial where the platform
            // allows it.
            get { return "unknown"; }
        }
    }
}
