/*
 * Reads .resx resources from the executing assembly for the current UI culture. GetString returns
 * one string from the resource set named after T's full type name. Load creates a T and fills each
 * writable public instance property from the resource whose name matches the property name, so
 * resx keys must match property names exactly.
 */
using System.Reflection;
using System.Resources;
using System.Text;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Documents;

namespace torvelia.Client.ToolbarUi
{
    public static class ViewModelResourceLoader
    {
        public static string GetString<T>(string resourceName)
        {
            // A new ResourceManager is built on every call; a missing key returns null.
            ResourceManager resourceManager = new ResourceManager(typeof(T).FullName, Assembly.GetExecutingAssembly());
            var culture = System.Globalization.CultureInfo.CurrentUICulture;
            return resourceManager.GetString(resourceName, culture);
        }

        public static T Load<T>( string resxName = null) where T : new()
        {
            if (null == resxName)
            {
                // Without an explicit name, the resource set is assumed to share the view model's
                // full type name.
                resxName = typeof(T).FullName;
            }
            ResourceManager resourceManager = new ResourceManager(resxName, Assembly.GetExecutingAssembly());
            var culture = System.Globalization.CultureInfo.CurrentUICulture;
            var properties = typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public);
            var viewModel = new T();
            var setterIndexValues = new object[0];

            foreach (var property in properties)
            {
                if (property.CanWrite)
                {
                    object value;

                    if (property.PropertyType == typeof(string))
                    {
                        value = resourceManager.GetString(property.Name, culture);
                    }
                    else if (property.PropertyType == typeof(FlowDocument))
                    {
                        // The resource string must be XAML for one Block element, such as a
                        // Paragraph with the WPF presentation namespace. It becomes the document's
                        // only block, and any other root element fails the cast.
                        FlowDocument doc = new FlowDocument();
                        value = resourceManager.GetString(property.Name, culture);
                        // A missing string leaves value null, so the property keeps whatever the
                        // constructor set.
                        if (null != value)
                        {
                            Block block = (Block)XamlReader.Parse((string)value);
                            doc.Blocks.Add(block);
                            value = doc;
                        }
                    }
                    else
                    {
                        // Any other property type takes the resource object as stored, and
                        // SetValue throws if that object's type does not fit the property.
                        value = resourceManager.GetObject(property.Name, culture);
                    }

                    // Assign unless we get a null value
                    if (null != value)
                    {
                        property.SetValue(viewModel, value, setterIndexValues);
                    }
                }
            }

            return viewModel;
        }
    }
}
