using System.Windows;

using System.Windows.Controls;

namespace torvelia.Client.ToolbarUi.Utilities {
  /// <summary>
  /// Provide a format string to use with window title when the window is given a title.
  /// </summary>
  public static class FancyWindowTitle {
    /// <summary>
    /// An attached property that holds any object as a title. No default value or change callback
    /// is registered, so it reads back as null until it is set.
    /// </summary>
    public static readonly DependencyProperty TitleProperty =
        DependencyProperty.RegisterAttached("Title", typeof(object),
        typeof(FancyWindowTitle));
    public static void SetTitle(UIElement element, object value) {
      element.SetValue(TitleProperty, value);
    }
    public static object GetTitle(UIElement element) {
      return element.GetValue(TitleProperty);
    }
  }
}
