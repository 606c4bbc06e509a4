/*
 * Turns a bound file path into an icon resource for WPF. The static constructor runs once for the
 * type. It flattens the category table into a dictionary from extension to category and loads the
 * icon resource dictionary. Convert normalises the path's extension and looks up its category,
 * using "Unknown" when there is no match. It then returns the resource keyed "Attachment" +
 * category, plus "Signed" when the instance's IsSigned property is true.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows;

namespace torvelia.Client.ToolbarUi.Views.Converters
{
    public class FileDrawingConverter : DependencyObject, IValueConverter
    {
        /// <summary>
        /// As a dependency property, IsSigned can be set or bound in XAML on each converter
        /// instance, so signed and unsigned icons need separate converter resources.
        /// </summary>
        public static readonly DependencyProperty IsSignedProperty =
            DependencyProperty.Register("IsSigned", typeof(bool), typeof(FileDrawingConverter), new PropertyMetadata(false));

        public bool IsSigned
        {
            get { return (bool)GetValue(IsSignedProperty); }
            set { SetValue(IsSignedProperty, value); }
        }

        /// <summary>
        /// Extensions are lowercase and have no leading dot, which matches how Convert normalises
        /// its input. Each extension may appear in only one category, because Dictionary.Add throws
        /// on a duplicate key and would fail type initialisation.
        /// </summary>
        private static Tuple<string, string[]>[] mapping = new Tuple<string, string[]>[] {
            Tuple.Create("Word", new string [] { "doc", "docx", "docm", "rtf" }),
            Tuple.Create("Excel", new string [] { "xls", "xlsx", "xlsm" }),
            Tuple.Create("PowerPoint", new string [] { "ppt", "pptx", "pptm" }),
            Tuple.Create("Pdf", new string [] { "pdf" }),
            Tuple.Create("Archive", new string [] { "zip", "7zip", "rar", "tar", "gz" }),
            Tuple.Create("Video", new string [] { "mp4", "avi", "mov", "mkv", "mpeg4" }),
            Tuple.Create("Audio", new string [] { "wav", "mp3", "ogg" }),
            Tuple.Create("Text", new string [] {"txt", "text", "log", "cpp", "c", "py", "cs", "java", "bas", "config", "xaml", "xml", "json", "js", "css", "html" }),
            Tuple.Create("Picture", new string [] { "gif", "jpg", "jpeg", "png", "bmp", "ico", "svg", "xps", "tiff" })
        };
        private static Dictionary<string, string> styleLookup = new Dictionary<string, string>();
        private static ResourceDictionary Icons;

        static FileDrawingConverter()
        {
            foreach (var outer in mapping)
            {
                foreach(var inner in outer.Item2)
                {
                    styleLookup.Add(inner, outer.Item1);
                }
            }

            Icons = (ResourceDictionary)Application.LoadComponent(new Uri("/Toolbar.Ui;component/Resources/AttachmentIcons.xaml", UriKind.Relative));
        }
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var filepath = value as string;
            var extension = string.Empty;
            if (!string.IsNullOrWhiteSpace(filepath))
            {
                // For "C:\x\Report.DOCX", GetExtension gives ".DOCX" and ToLower gives ".docx". A
                // null, blank or extension-less path leaves the string empty, and the lookup then
                // falls back to "Unknown".
                extension = System.IO.Path.GetExtension(filepath).ToLower();
            }

            if(extension.StartsWith("."))
                extension = extension.Substring(1);

            string lookupStyle = null;
            // Lookup is exact, so an extension that is not in the table, such as "tif", also maps
            // to "Unknown".
            if (!styleLookup.TryGetValue(extension, out lookupStyle))
            {
                lookupStyle = "Unknown";
            }        

            // Tracing "report.docx" with IsSigned true: "docx" maps to "Word", so the key is
            // "AttachmentWordSigned".
            return Icons[$"Attachment{lookupStyle}{(IsSigned ? "Signed" : "")}"];
        }

        /// <summary>
        /// Always returns null, so the converter supports only source-to-target conversion.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
