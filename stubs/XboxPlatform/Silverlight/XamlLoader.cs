// Stand-in for Silverlight's markup compiler and Application.LoadComponent: it reads the embedded
// .xaml whose x:Class names the component, builds the elements that it declares (only the
// System.Windows.Controls stand-ins), sets x:Name and plain attributes such as Content, and
// attaches event attributes such as Click to the component's handlers by name.
using System.IO;
using System.Reflection;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlLoader
    {
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        public static void Load(object component)
        {
            Type type = component.GetType();
            foreach (string resource in type.Assembly.GetManifestResourceNames())
            {
                if (!resource.EndsWith(".xaml"))
                    continue;
                XElement root;
                using (Stream stream = type.Assembly.GetManifestResourceStream(resource))
                    root = XElement.Load(stream);
                if ((string)root.Attribute(X + "Class") == type.FullName)
                {
                    Build(root, component, component);
                    return;
                }
            }
            throw new InvalidOperationException("no embedded .xaml has x:Class " + type.FullName);
        }

        private static void Build(XElement element, object target, object component)
        {
            foreach (XAttribute attribute in element.Attributes())
            {
                if (attribute.IsNamespaceDeclaration || attribute.Name == X + "Class")
                    continue;
                if (attribute.Name == X + "Name")
                {
                    ((FrameworkElement)target).Name = attribute.Value;
                    ((FrameworkElement)component).RegisterName(attribute.Value, target);
                    continue;
                }
                EventInfo handled = target.GetType().GetEvent(attribute.Name.LocalName);
                if (handled != null)
                    handled.AddEventHandler(target, Delegate.CreateDelegate(handled.EventHandlerType, component, attribute.Value));
                else
                    target.GetType().GetProperty(attribute.Name.LocalName).SetValue(target, attribute.Value);
            }
            foreach (XElement child in element.Elements())
            {
                Type type = typeof(XamlLoader).Assembly.GetType("System.Windows.Controls." + child.Name.LocalName, true);
                Build(child, Activator.CreateInstance(type), component);
            }
        }
    }
}
