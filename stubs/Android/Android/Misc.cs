// Stand-in for the Android host: the small namespaces (Android.Util, Android.Net, Android.Provider,
// Android.Telephony, Android.Media, Android.Animation, Android.Icu.Text) and Android.Resource's platform ids.
using System;
using Android.Content;
using Android.Host;

namespace Android
{
    public sealed class Resource
    {
        public sealed class Id
        {
            public const int Home = 16908332;
            public const int Content = 16908290;
            public const int Text1 = 16908308;
        }
    }
}

namespace Android.Util
{
    public interface IAttributeSet
    {
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density;
        public int HeightPixels;
        public int WidthPixels;
        public float Xdpi;
        public float Ydpi;
    }
}

namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object
    {
        readonly string text;

        Uri(string text)
        {
            this.text = text;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public override string ToString()
        {
            return text;
        }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            public static string GetString(ContentResolver resolver, string name)
            {
                // One fixed id for this phone, as a device keeps its own.
                return name == AndroidId ? "9774d56d682e549c" : null;
            }
        }
    }
}

namespace Android.Telephony
{
    /// <summary>
    /// Every property returns a fixed value with no permission check, whereas Android reads them
    /// from the SIM and the network and needs phone-state permission for several.
    /// </summary>
    public class TelephonyManager : Java.Lang.Object
    {
        public string SimSerialNumber { get { return "89950100000000000001"; } }
        public string NetworkCountryIso { get { return "mm"; } }
        public string SimCountryIso { get { return "mm"; } }
        public string DeviceSoftwareVersion { get { return "00"; } }
        public string NetworkOperatorName { get { return "Operator"; } }
        public string Line1Number { get { return "+959000000001"; } }
        public string VoiceMailNumber { get { return "+959000000000"; } }
        public bool IsNetworkRoaming { get { return false; } }
    }

    public sealed class SmsManager : Java.Lang.Object
    {
        public static SmsManager Default
        {
            get { return new SmsManager(); }
        }

        public void SendTextMessage(string destinationAddress, string scAddress, string text, Android.App.PendingIntent sentIntent, Android.App.PendingIntent deliveryIntent)
        {
            // Nothing is sent and the sent and delivery intents never fire; only the number and
            // text go to Device.Report.
            Device.Report("sms to " + destinationAddress + " \"" + text + "\"");
        }
    }
}

namespace Android.App
{
    public sealed class PendingIntent : Java.Lang.Object
    {
    }
}

namespace Android.Media
{
    public enum AudioFocus
    {
        Gain = 1,
        Loss = -1,
        LossTransient = -2,
        LossTransientCanDuck = -3,
    }
}

namespace Android.Icu.Text
{
    public class SimpleDateFormat : Java.Lang.Object
    {
    }
}

namespace Android.Animation
{
    public class Animator : Java.Lang.Object
    {
    }
}
