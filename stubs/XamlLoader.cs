// Stand-in for the phone's XAML parser: builds the element tree of a page or of the App from the
// XAML that the app embeds. It creates the elements, sets the attributes that have a property here,
// wires event attributes to the root's own handlers, fills children, content, items and property
// elements, and records x:Name. What has no type or property here (styles, brushes, fonts,
// {StaticResource}) is not read.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Markup;
using System.Xml.Linq;
using Microsoft.Phone.Controls;

namespace System.Windows
{
    internal static class XamlLoader
    {
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        private static readonly XNamespace Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        /// <summary>
        /// The namespaces of the default XAML namespace; stubs/Xaml.targets names the same ones.
        /// </summary>
        private static readonly string[] DefaultNamespaces =
            { "System.Windows", "System.Windows.Controls", "System.Windows.Media", "System.Windows.Media.Animation" };

        public static void Load(object component, Uri resourceLocator)
        {
            Fill(component, Read(component.GetType().Assembly, resourceLocator), component, new Dictionary<string, object>());
        }

        /// <summary>
        /// A new instance of the page that the XAML named in the address declares (x:Class). The
        /// file name is matched without regard to case, as on the phone.
        /// </summary>
        public static PhoneApplicationPage CreatePage(Uri source)
        {
            Assembly app = Application.Current.GetType().Assembly;
            string className = Read(app, source).Attribute(X + "Class").Value;
            return (PhoneApplicationPage)Activator.CreateInstance(app.GetType(className, true));
        }

        private static XElement Read(Assembly assembly, Uri source)
        {
            string path = source.OriginalString;
            // Only the file name after the last slash is matched against the resource names, so
            // the folder part of the address is ignored; the phone resolves the full component
            // path.
            string file = path.Substring(path.LastIndexOf('/') + 1);
            string resource = assembly.GetManifestResourceNames().FirstOrDefault(n => string.Equals(n, file, StringComparison.OrdinalIgnoreCase));
            if (resource == null) throw new InvalidOperationException("No XAML for " + path);
            using (var stream = assembly.GetManifestResourceStream(resource))
            {
                return XElement.Load(stream);
            }
        }

        private static void Fill(object target, XElement element, object root, Dictionary<string, object> names)
        {
            DependencyObject dependencyObject = target as DependencyObject;
            if (dependencyObject != null) dependencyObject.NameScope = names;

            foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                string name = attribute.Name.LocalName;
                if (name == "Name" && (attribute.Name.Namespace == X || attribute.Name.Namespace == XNamespace.None))
                {
                    names[attribute.Value] = target;
                    FrameworkElement frameworkElement = target as FrameworkElement;
                    if (frameworkElement != null) frameworkElement.Name = attribute.Value;
                }
                else if (attribute.Name.Namespace == X || attribute.Value.StartsWith("{"))
                {
                    // x:Class and x:Key are read elsewhere; markup extensions name styles and resources.
                }
                else if (name.Contains('.'))
                {
                    SetAttached(target, attribute);
                }
                else if (target.GetType().GetEvent(name) != null)
                {
                    EventInfo e = target.GetType().GetEvent(name);
                    MethodInfo handler = root.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    e.AddEventHandler(target, Delegate.CreateDelegate(e.EventHandlerType, root, handler));
                }
                else
                {
                    PropertyInfo property = target.GetType().GetProperty(name);
                    if (property != null && property.CanWrite)
                    {
                        object value = Convert(attribute.Value, property.PropertyType);
                        // An attribute with no writable property here, or whose value Convert
                        // gives null for, is dropped silently, where the phone's parser converts
                        // the value or stops with a parse error.
                        if (value != null) property.SetValue(target, value);
                    }
                }
            }

            ContentPropertyAttribute content = target.GetType().GetCustomAttribute<ContentPropertyAttribute>(true);
            foreach (XElement child in element.Elements())
            {
                string name = child.Name.LocalName;
                if (name.Contains('.'))
                {
                    // A property element such as Grid.RowDefinitions or PhoneApplicationPage.ApplicationBar.
                    PropertyInfo property = target.GetType().GetProperty(name.Substring(name.IndexOf('.') + 1));
                    if (property == null) continue;
                    foreach (XElement item in child.Elements())
                    {
                        Add(target, property, item, root, names);
                    }
                }
                else if (content != null)
                {
                    Add(target, target.GetType().GetProperty(content.Name), child, root, names);
                }
            }
        }

        private static void Add(object target, PropertyInfo property, XElement element, object root, Dictionary<string, object> names)
        {
            Type type = Resolve(element.Name);
            // An element whose type is not found is skipped with its whole subtree, where the
            // phone's parser throws a XamlParseException.
            if (type == null) return;

            object child;
            if (type == typeof(string))
            {
                child = element.Value;
            }
            else
            {
                child = Activator.CreateInstance(type);
                Fill(child, element, root, names);
            }

            FrameworkElement frameworkElement = child as FrameworkElement;
            if (frameworkElement != null) frameworkElement.Parent = target as DependencyObject;

            object current = property.GetValue(target);
            if (current is IDictionary)
            {
                string key = (string)element.Attribute(X + "Key") ?? (string)element.Attribute(X + "Name");
                ((IDictionary)current)[key] = child;
            }
            else if (current is IList)
            {
                ((IList)current).Add(child);
            }
            else
            {
                property.SetValue(target, child);
            }
        }

        /// <summary>
        /// Owner.Property="value" calls the owner's static SetProperty, such as Grid.SetRow.
        /// </summary>
        private static void SetAttached(object target, XAttribute attribute)
        {
            string name = attribute.Name.LocalName;
            XNamespace ns = attribute.Name.Namespace == XNamespace.None ? Presentation : attribute.Name.Namespace;
            Type owner = Resolve(ns + name.Substring(0, name.IndexOf('.')));
            MethodInfo setter = owner == null ? null : owner.GetMethod("Set" + name.Substring(name.IndexOf('.') + 1), BindingFlags.Public | BindingFlags.Static);
            if (setter != null)
            {
                setter.Invoke(null, new[] { target, Convert(attribute.Value, setter.GetParameters()[1].ParameterType) });
            }
        }

        private static Type Resolve(XName name)
        {
            string ns = name.NamespaceName;
            if (ns == Presentation.NamespaceName)
            {
                return DefaultNamespaces.Select(n => typeof(XamlLoader).Assembly.GetType(n + "." + name.LocalName)).FirstOrDefault(t => t != null);
            }
            if (!ns.StartsWith("clr-namespace:")) return null;

            // clr-namespace:Microsoft.Phone.Controls;assembly=Microsoft.Phone
            string clrNamespace = ns.Substring("clr-namespace:".Length).Split(';')[0];
            Assembly[] assemblies = { typeof(XamlLoader).Assembly, typeof(string).Assembly, Application.Current.GetType().Assembly };
            return assemblies.Select(a => a.GetType(clrNamespace + "." + name.LocalName)).FirstOrDefault(t => t != null);
        }

        private static object Convert(string value, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(string) || type == typeof(object)) return value;
            if (type.IsEnum) return Enum.Parse(type, value);
            if (type == typeof(double) && value == "Auto") return double.NaN;
            if (type == typeof(bool) || type == typeof(int) || type == typeof(double))
            {
                return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            if (type == typeof(Thickness))
            {
                double[] v = value.Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                return v.Length == 1 ? new Thickness(v[0]) : new Thickness(v[0], v[1], v[2], v[3]);
            }
            if (type == typeof(GridLength))
            {
                if (value == "Auto") return new GridLength(0, GridUnitType.Auto);
                if (value.EndsWith("*")) return new GridLength(value == "*" ? 1 : double.Parse(value.TrimEnd('*'), CultureInfo.InvariantCulture), GridUnitType.Star);
                return new GridLength(double.Parse(value, CultureInfo.InvariantCulture));
            }
            return null;
        }
    }
}
