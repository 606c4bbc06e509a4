/*
 * A one-way WPF value converter that recolours vector icons. Convert deep-copies the
 * DrawingImage's drawing and walks the copy recursively. IsMatch decides which brushes the walk
 * replaces with Foreground. Any input that is not a usable DrawingImage is passed through
 * unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace galvadex.client.OL.OutlookToolbar.Wpf
{
    /// <summary>
    /// Recolours a vector icon: converts a DrawingImage into a copy whose shapes are painted with
    /// Foreground. With Matching set, only the shapes painted in Matching's colour change.
    /// </summary>
    public class DrawingImageBrushConverter : IValueConverter
    {
        /// <summary>
        /// While this is null, Convert returns its input unchanged.
        /// </summary>
        public Brush Foreground { get; set; }

        /// <summary>
        /// Null means every non-null brush is recoloured.
        /// </summary>
        public Brush Matching { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var image = value as DrawingImage;
            if (image?.Drawing == null || Foreground == null)
            {
                return value;
            }
            // Clone gives a modifiable deep copy, so the source image is left untouched even when
            // it is a frozen shared resource.
            var drawing = image.Drawing.Clone();
            Recolour(drawing);
            return new DrawingImage(drawing);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The conversion is one-way, so a two-way binding throws here.
            throw new NotSupportedException();
        }

        private void Recolour(Drawing drawing)
        {
            switch (drawing)
            {
                case DrawingGroup group:
                    foreach (var child in group.Children)
                    {
                        Recolour(child);
                    }
                    break;
                case GeometryDrawing geometry:
                    // Fill and outline are tested separately; for example, a black fill with a
                    // grey outline and Matching black changes only the fill.
                    if (IsMatch(geometry.Brush)) geometry.Brush = Foreground;
                    if (geometry.Pen != null && IsMatch(geometry.Pen.Brush)) geometry.Pen.Brush = Foreground;
                    break;
                case GlyphRunDrawing glyphs:
                    if (IsMatch(glyphs.ForegroundBrush)) glyphs.ForegroundBrush = Foreground;
                    // Other drawing kinds, such as image or video drawings, keep their look.
                    break;
            }
        }

        private bool IsMatch(Brush brush)
        {
            if (brush == null) return false;
            if (Matching == null) return true;
            // Only solid brushes are compared, and only by colour: a fill of the same colour is
            // recoloured, while gradients never match once Matching is set.
            return brush is SolidColorBrush solid && Matching is SolidColorBrush match && solid.Color == match.Color;
        }
    }
}
