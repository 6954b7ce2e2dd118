// Stand-in for the Android host: the resource table. Ids are the app's generated Resource class
// (found by reflection); the files are read from the app's output folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Android.Host
{
    internal static class AppResources
    {
        static readonly object gate = new object();
        static Assembly app;
        static Dictionary<int, KeyValuePair<string, string>> byId;
        static Dictionary<string, int> byName;
        static Dictionary<string, string> strings;

        internal static Assembly App
        {
            get { Load(); return app; }
        }

        internal static void Use(Assembly assembly)
        {
            lock (gate)
            {
                if (app == assembly) return;
                app = assembly;
                byId = null;
                strings = null;
            }
        }

        static void Load()
        {
            lock (gate)
            {
                if (byId != null) return;
                if (app == null)
                {
                    app = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a != typeof(AppResources).Assembly && FindResourceClass(a) != null);
                }
                byId = new Dictionary<int, KeyValuePair<string, string>>();
                byName = new Dictionary<string, int>();
                Type resource = app == null ? null : FindResourceClass(app);
                if (resource == null) return;
                foreach (Type kind in resource.GetNestedTypes())
                {
                    foreach (FieldInfo field in kind.GetFields(BindingFlags.Public | BindingFlags.Static))
                    {
                        if (field.FieldType != typeof(int)) continue;
                        int id = (int)field.GetValue(null);
                        string key = kind.Name + "/" + field.Name;
                        byId[id] = new KeyValuePair<string, string>(kind.Name, field.Name);
                        byName[key] = id;
                    }
                }
            }
        }

        static Type FindResourceClass(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes().FirstOrDefault(t => t.Name == "Resource" && !t.IsNested && t.GetNestedType("Id") != null);
            }
            catch (ReflectionTypeLoadException)
            {
                return null;
            }
        }

        /// <summary>Kind (Layout, Id, String...) and field name of an id; null when the app declares none.</summary>
        internal static string Name(int id, out string kind)
        {
            Load();
            KeyValuePair<string, string> entry;
            if (byId.TryGetValue(id, out entry))
            {
                kind = entry.Key;
                return entry.Value;
            }
            kind = null;
            return null;
        }

        internal static string IdName(int id)
        {
            if (id == Android.Resource.Id.Home) return "home";
            string kind;
            string name = Name(id, out kind);
            return kind == "Id" ? name : null;
        }

        internal static int Id(string kind, string name)
        {
            Load();
            int id;
            return byName.TryGetValue(kind + "/" + name.Replace('.', '_'), out id) ? id : 0;
        }

        static Android.Content.Res.Resources.NotFoundException NotFound(string what)
        {
            return new Android.Content.Res.Resources.NotFoundException(what);
        }

        /// <summary>The file of a resource id of the given kind (Layout, Menu, Drawable, Animation), e.g. Resources/layout/main.xml.</summary>
        internal static string File(int id, string kind)
        {
            string k;
            string name = Name(id, out k);
            if (name == null || (kind != null && k != kind))
                throw NotFound("Resource ID #0x" + id.ToString("x"));
            return FileByName(k, name);
        }

        internal static string FileByName(string kind, string name)
        {
            string folder = kind == "Animation" ? "anim" : kind.ToLowerInvariant();
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", folder);
            if (Directory.Exists(dir))
            {
                string[] files = Directory.GetFiles(dir);
                foreach (StringComparison comparison in new[] { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase })
                {
                    foreach (string file in files)
                    {
                        if (string.Equals(Path.GetFileNameWithoutExtension(file).Replace('.', '_'), name, comparison))
                            return file;
                    }
                }
            }
            throw NotFound("Resources/" + folder + "/" + name);
        }

        internal static string GetString(int id)
        {
            string kind;
            string name = Name(id, out kind);
            if (name == null || kind != "String")
                throw NotFound("String resource ID #0x" + id.ToString("x"));
            return GetString(name);
        }

        internal static string GetString(string name)
        {
            lock (gate)
            {
                if (strings == null)
                {
                    strings = new Dictionary<string, string>();
                    string file = Path.Combine(AppContext.BaseDirectory, "Resources", "values", "strings.xml");
                    if (System.IO.File.Exists(file))
                    {
                        foreach (XElement e in XDocument.Load(file).Root.Elements("string"))
                            strings[(string)e.Attribute("name")] = Unescape(e.Value);
                    }
                }
            }
            string value;
            if (!strings.TryGetValue(name, out value))
                throw NotFound("String resource " + name);
            return value;
        }

        static string Unescape(string text)
        {
            text = text.Trim();
            if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"') text = text.Substring(1, text.Length - 2);
            return text.Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\n", "\n");
        }

        /// <summary>A reference "@string/x", "@+id/x", "@drawable/x" ... ; strings resolve to their text, literals stay.</summary>
        internal static string Text(string value)
        {
            if (value != null && value.StartsWith("@string/"))
                return GetString(value.Substring("@string/".Length));
            return value;
        }

        internal static string RefName(string value)
        {
            if (value == null) return null;
            int slash = value.IndexOf('/');
            return value.StartsWith("@") && slash > 0 ? value.Substring(slash + 1) : value;
        }

        /// <summary>The id of "@+id/x" / "@id/x" / "@android:id/x".</summary>
        internal static int IdOf(string value)
        {
            if (value == null) return 0;
            string name = RefName(value);
            if (value.StartsWith("@android:id/"))
            {
                FieldInfo field = typeof(Android.Resource.Id).GetField(char.ToUpperInvariant(name[0]) + name.Substring(1));
                return field == null ? 0 : (int)field.GetValue(null);
            }
            int id = Id("Id", name);
            if (id == 0)
            {
                // "@+id/x" declares the id, as aapt would, when the Resource class lacks it.
                lock (gate)
                {
                    // Unlike aapt, which fixes ids at build time, an id declared here is negative
                    // and is handed out when first looked up. It counts down from -1 by the number
                    // of names known at that moment.
                    id = -1 - byName.Count;
                    byId[id] = new KeyValuePair<string, string>("Id", name);
                    byName["Id/" + name] = id;
                }
            }
            return id;
        }
    }
}
