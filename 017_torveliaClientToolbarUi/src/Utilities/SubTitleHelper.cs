/*
 * Registers SubTitle, an attached string property that any UIElement can carry, with static
 * accessors to set and read it.
 */
using System.Windows;

namespace torvelia.Client.ToolbarUi.Utilities
{
  public class SubTitleHelper : DependencyObject
  {
    public static readonly DependencyProperty SubTitleProperty =
        DependencyProperty.RegisterAttached("SubTitle", typeof(string), typeof(SubTitleHelper));
    public static void SetSubTitle(UIElement element, string value)
    {
      element.SetValue(SubTitleProperty, value);
    }
    public static string GetSubTitle(UIElement element)
    {
      // The as cast gives null when no value is set or the stored value is not a string.
      return element.GetValue(SubTitleProperty) as string;
    }
  }
}
