// Stand-in for the XAML reader behind Silverlight's Application.LoadComponent. It reads, and only: the elements
// with x:Name (for FindName), property elements such as X.DataContext, X.ApplicationBar,
// Application.ApplicationLifetimeObjects or GestureService.GestureListener, the application bar's buttons and
// menu items, plain attribute values and the component's event handlers. No bindings, styles, layout or drawing.
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Microsoft.Phone.Shell;

namespace System.Windows
{
    internal static class XamlLoader
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        private const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        internal static void Load(object component, Uri resourceLocator)
        {
            using (Stream xaml = component.GetType().Assembly.GetManifestResourceStream(Path.GetFileName(resourceLocator.OriginalString)))
            {
                Read(component, XDocument.Load(xaml).Root, component);
            }
        }

        private static void Read(object component, XElement element, object target)
        {
            if (target != null)
            {
                foreach (XAttribute attribute in element.Attributes())
                {
                    Apply(component, target, attribute);
                }
            }
            foreach (XElement child in element.Elements())
            {
                string[] name = child.Name.LocalName.Split('.');
                if (name.Length == 2)
                {
                    foreach (XElement valueElement in child.Elements())
                    {
                        object value = Create(component, valueElement);
                        Read(component, valueElement, value);
                        if (target != null && value != null)
                        {
                            Assign(target, ResolveType(component, child.Name.NamespaceName, name[0]), name[1], value);
                        }
                    }
                }
                else
                {
                    object value = child.Attribute(X + "Name") != null || target is ApplicationBar ? Create(component, child) : null;
                    Read(component, child, value);
                    if (target is ApplicationBar bar && value != null)
                    {
                        bar.Buttons.Add(value);
                    }
                }
            }
        }

        private static void Apply(object component, object target, XAttribute attribute)
        {
            if (attribute.Name == X + "Name")
            {
                ((FrameworkElement)component).Names[attribute.Value] = target;
                return;
            }
            if (attribute.IsNamespaceDeclaration || attribute.Name.Namespace != XNamespace.None || attribute.Value.StartsWith("{"))
            {
                return;
            }
            EventInfo evt = target.GetType().GetEvent(attribute.Name.LocalName);
            if (evt != null)
            {
                MethodInfo handler = component.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                evt.AddEventHandler(target, Delegate.CreateDelegate(evt.EventHandlerType, component, handler));
                return;
            }
            PropertyInfo property = target.GetType().GetProperty(attribute.Name.LocalName);
            // An attribute that names no settable property, or whose property type is not an enum,
            // string or primitive (for example a Brush or Thickness), is silently skipped in this
            // stub; Silverlight's parser converts such values or throws a XamlParseException.
            if (property != null && property.GetSetMethod() != null)
            {
                Type type = property.PropertyType;
                if (type.IsEnum)
                {
                    property.SetValue(target, Enum.Parse(type, attribute.Value));
                }
                else if (type == typeof(string) || type.IsPrimitive)
                {
                    property.SetValue(target, Convert.ChangeType(attribute.Value, type, CultureInfo.InvariantCulture));
                }
            }
        }

        private static void Assign(object target, Type owner, string propertyName, object value)
        {
            MethodInfo setter = owner == null ? null : owner.GetMethod("Set" + propertyName, BindingFlags.Public | BindingFlags.Static);
            PropertyInfo property = target.GetType().GetProperty(propertyName);
            if (setter != null)
            {
                setter.Invoke(null, new object[] { target, value });
            }
            else if (property != null && property.GetValue(target) is Collections.IList list)
            {
                list.Add(value);
            }
            else if (property != null && property.GetSetMethod() != null)
            {
                property.SetValue(target, value);
            }
        }

        private static object Create(object component, XElement element)
        {
            Type type = ResolveType(component, element.Name.NamespaceName, element.Name.LocalName);
            // An element whose type cannot be resolved gives null here, so it and its attributes
            // are skipped without error, while Silverlight throws a XamlParseException for an
            // unknown type.
            return type == null ? null : Activator.CreateInstance(type);
        }

        private static Type ResolveType(object component, string xmlNamespace, string name)
        {
            Assembly host = typeof(XamlLoader).Assembly;
            if (xmlNamespace == Presentation)
            {
                return host.GetType("System.Windows." + name) ?? host.GetType("System.Windows.Controls." + name) ?? host.GetType("System.Windows.Media." + name);
            }
            string[] parts = xmlNamespace.Replace("clr-namespace:", string.Empty).Split(";assembly=");
            string fullName = parts[0] + "." + name;
            return component.GetType().Assembly.GetType(fullName) ?? host.GetType(fullName)
                ?? (parts.Length > 1 ? Type.GetType(fullName + ", " + parts[1], false) : null);
        }
    }
}
