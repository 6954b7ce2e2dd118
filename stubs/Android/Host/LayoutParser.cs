// Stand-in for the Android host: builds views from layout XML and menu items from menu XML
// (Resources/layout, Resources/menu in the app's output folder). Element names map to classes:
// a short widget name to Android.Widget (View/ViewGroup to Android.Views), a Java name
// (android.support.v7.widget.RecyclerView) to the same name with each segment capitalised.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.Host
{
    internal static class LayoutParser
    {
        internal static View Inflate(Context context, int resource, ViewGroup root, bool attachToRoot)
        {
            string file = AppResources.File(resource, "Layout");
            XElement top = XDocument.Load(file).Root;
            if (top.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot)
                    throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                AddChildren(context, top, root);
                return root;
            }
            View view = Build(context, top);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        static void AddChildren(Context context, XElement element, ViewGroup parent)
        {
            foreach (XElement child in element.Elements())
            {
                string name = child.Name.LocalName;
                if (name == "requestFocus") continue;
                if (name == "include")
                {
                    int id = AppResources.Id("Layout", AppResources.RefName(Attr(child, "layout")));
                    View included = Inflate(context, id, parent, false);
                    if (included != parent)
                    {
                        if (Attr(child, "id") != null) included.Id = AppResources.IdOf(Attr(child, "id"));
                        parent.AddView(included);
                    }
                    continue;
                }
                parent.AddView(Build(context, child));
            }
        }

        static string Attr(XElement element, string localName)
        {
            XAttribute attribute = element.Attributes().FirstOrDefault(a => a.Name.LocalName == localName && a.Name.Namespace != XNamespace.None);
            if (attribute == null && localName == "layout") attribute = element.Attribute("layout");
            return attribute == null ? null : attribute.Value;
        }

        static View Build(Context context, XElement element)
        {
            Type type = ViewType(element.Name.LocalName);
            if (type == null)
                throw new InflateException("Binary XML file: Error inflating class " + element.Name.LocalName);
            View view = (View)Activator.CreateInstance(type, context);

            string value = Attr(element, "id");
            if (value != null) view.Id = AppResources.IdOf(value);
            value = Attr(element, "visibility");
            if (value != null) view.Visibility = value == "gone" ? ViewStates.Gone : value == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            value = Attr(element, "clickable");
            if (value != null) view.Clickable = value == "true";

            TextView textView = view as TextView;
            if (textView != null)
            {
                value = Attr(element, "text");
                if (value != null) textView.Text = AppResources.Text(value);
                value = Attr(element, "hint");
                if (value != null) textView.Hint = AppResources.Text(value);
            }
            ImageView imageView = view as ImageView;
            if (imageView != null)
            {
                value = Attr(element, "src") ?? Attr(element, "srcCompat");
                if (value != null) imageView.ImageSource = AppResources.RefName(value);
            }
            value = Attr(element, "menu");
            if (value != null)
            {
                IMenu menu = MenuOf(view);
                if (menu != null) InflateMenu(context, AppResources.Id("Menu", AppResources.RefName(value)), menu);
            }

            ViewGroup group = view as ViewGroup;
            if (group != null) AddChildren(context, element, group);
            else if (element.HasElements) throw new InflateException("Binary XML file: " + element.Name.LocalName + " cannot hold child views");
            return view;
        }

        static IMenu MenuOf(View view)
        {
            if (view is Android.Support.Design.Widget.BottomNavigationView) return ((Android.Support.Design.Widget.BottomNavigationView)view).Menu;
            if (view is Android.Support.Design.Widget.NavigationView) return ((Android.Support.Design.Widget.NavigationView)view).Menu;
            return null;
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        /// <summary>The class of a layout element: TextView -> Android.Widget.TextView, a.b.c.X -> A.B.C.X.</summary>
        internal static Type ViewType(string element)
        {
            lock (types)
            {
                Type type;
                if (types.TryGetValue(element, out type)) return type;
                string name;
                if (element.Contains('.'))
                    name = string.Join(".", element.Split('.').Select(s => char.ToUpperInvariant(s[0]) + s.Substring(1)));
                else if (element == "View" || element == "ViewGroup")
                    name = "Android.Views." + element;
                else
                    name = "Android.Widget." + element;
                // Java packages are lower case (imageviews.rounded -> ImageViews.Rounded), so case is ignored.
                type = typeof(View).Assembly.GetType(name, false, true);
                if (type == null)
                {
                    foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        type = assembly.GetType(name, false, true);
                        if (type != null) break;
                    }
                }
                if (type != null && !typeof(View).IsAssignableFrom(type)) type = null;
                types[element] = type;
                return type;
            }
        }

        internal static void InflateMenu(Context context, int menuRes, IMenu menu)
        {
            string file = AppResources.File(menuRes, "Menu");
            Menu target = (Menu)menu;
            foreach (XElement item in XDocument.Load(file).Root.Descendants().Where(e => e.Name.LocalName == "item"))
            {
                string id = Attr(item, "id");
                MenuItem menuItem = new MenuItem(id == null ? 0 : AppResources.IdOf(id), AppResources.Text(Attr(item, "title")));
                string visible = Attr(item, "visible");
                if (visible != null) menuItem.IsVisible = visible == "true";
                string actionViewClass = Attr(item, "actionViewClass");
                if (actionViewClass != null)
                {
                    Type type = ViewType(actionViewClass);
                    if (type == null)
                        throw new InflateException("Binary XML file: Error inflating class " + actionViewClass);
                    menuItem.ActionView = (View)Activator.CreateInstance(type, context);
                }
                target.items.Add(menuItem);
            }
        }
    }
}
