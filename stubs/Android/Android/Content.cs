// Stand-in for the Android host: Android.Content (Context, Intent, dialogs' click arguments),
// Android.Content.PM (package info from the app's AndroidManifest.xml) and Android.Content.Res
// (resources and assets read from the app's output folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Android.Host;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string TelephonyService = "phone";

        public virtual Android.Content.Res.Resources Resources
        {
            get { return Android.Content.Res.Resources.Shared; }
        }

        public virtual Android.Content.Res.AssetManager Assets
        {
            get { return Android.Content.Res.AssetManager.Shared; }
        }

        public virtual Context ApplicationContext
        {
            get { return Android.App.Application.Context; }
        }

        public virtual string PackageName
        {
            get { return Android.Content.PM.PackageManager.Manifest().Attribute("package").Value; }
        }

        public virtual Android.Content.PM.PackageManager PackageManager
        {
            get { return new Android.Content.PM.PackageManager(); }
        }

        public virtual ContentResolver ContentResolver
        {
            get { return new ContentResolver(); }
        }

        public string GetString(int resId)
        {
            return Resources.GetString(resId);
        }

        public virtual object GetSystemService(string name)
        {
            // Only the telephony service is known here; any other name gives null, even one that
            // Android provides, such as the layout inflater or the connectivity service.
            if (name == TelephonyService) return new Android.Telephony.TelephonyManager();
            return null;
        }

        public virtual void StartActivity(Intent intent)
        {
            Device.Launch(this, intent);
        }

        public virtual void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }
    }

    public class ContextWrapper : Context
    {
    }

    public class ContentResolver : Java.Lang.Object
    {
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 1,
        NewTask = 268435456,
        ClearWhenTaskReset = 524288,
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionCall = "android.intent.action.CALL";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";

        readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        /// <summary>
        /// The context is ignored and only the class is kept, whereas Android builds the component
        /// name from the context's package and the class.
        /// </summary>
        public Intent(Context packageContext, Type type)
        {
            ComponentType = type;
        }

        public string Action { get; set; }

        public Android.Net.Uri Data { get; set; }

        public ActivityFlags Flags { get; set; }

        /// <summary>The activity class the intent names; null for one that the system handles.</summary>
        internal Type ComponentType { get; set; }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            extras[name] = value;
            return this;
        }

        /// <summary>
        /// The text is the action or the class name, followed by data and extras; it is not
        /// Android's form, which starts with "Intent {".
        /// </summary>
        public override string ToString()
        {
            string text = Action ?? ComponentType.FullName;
            if (Data != null) text += " " + Data;
            foreach (KeyValuePair<string, object> extra in extras)
                text += " " + extra.Key + "=\"" + extra.Value + "\"";
            return text;
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; private set; }
    }
}

namespace Android.Content.PM
{
    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3,
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName;
        public int VersionCode;
    }

    [Flags]
    public enum PackageInfoFlags
    {
    }

    public class PackageManager : Java.Lang.Object
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";

        internal static XElement Manifest()
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Properties", "AndroidManifest.xml");
            if (!File.Exists(file)) file = Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml");
            return XDocument.Load(file).Root;
        }

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            XElement manifest = Manifest();
            // Only this app's own package is known; any other name throws, whereas Android finds
            // every installed package.
            if ((string)manifest.Attribute("package") != packageName)
                throw new NameNotFoundException(packageName);
            return new PackageInfo
            {
                VersionName = (string)manifest.Attribute(android + "versionName"),
                VersionCode = int.Parse((string)manifest.Attribute(android + "versionCode") ?? "0"),
            };
        }

        public class NameNotFoundException : Java.Lang.Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Shared = new Resources();

        /// <summary>
        /// These metrics are fixed and the same on every run, whereas Android reports the display
        /// of the device the app runs on.
        /// </summary>
        readonly Android.Util.DisplayMetrics metrics = new Android.Util.DisplayMetrics
        {
            WidthPixels = 1080,
            HeightPixels = 1920,
            Density = 3f,
            Xdpi = 480f,
            Ydpi = 480f,
        };

        public Android.Util.DisplayMetrics DisplayMetrics
        {
            get { return metrics; }
        }

        public string GetString(int id)
        {
            return AppResources.GetString(id);
        }

        public class NotFoundException : Java.Lang.Exception
        {
            public NotFoundException(string name) : base(name)
            {
            }
        }
    }

    public class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Shared = new AssetManager();

        public Stream Open(string fileName)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Assets", fileName);
            if (!File.Exists(file))
                throw new FileNotFoundException(fileName);
            return File.OpenRead(file);
        }
    }
}

namespace Android.Content.Res
{
    public class ColorStateList : Java.Lang.Object
    {
    }
}

namespace Android.Content
{
    public class ActivityNotFoundException : Java.Lang.Exception
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }
}
