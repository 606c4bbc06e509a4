// Stand-in for DevComponents DotNetBar: the enums the add-in's dialogs and toolbar use.
namespace DevComponents.DotNetBar
{
    public enum eDotNetBarStyle { OfficeXP, Office2003, VS2005, Office2007, Office2010, Windows7, StyleManagerControlled }
    public enum eButtonStyle { Default, TextOnlyAlways, ImageAndText }
    public enum eButtonColor { Flat, Blue, BlueWithBackground, Magenta, MagentaWithBackground, Orange, OrangeWithBackground, Office2007WithBackground }
    public enum eTooltipColor { Default, System, Gray, Blue, Yellow, Green, Red, Magenta, BlueMist, Lemon, Apple, Silver }
    public enum eBorderType { None, SingleLine, DoubleLine, Etched, Raised, Sunken, Bump }
    public enum eCornerType { Inherit, Square, Rounded, Diagonal }
    public enum eColorSchemePart { None, PanelBackground, PanelBackground2, PanelBorder, PanelText, BarBackground, BarBackground2, ItemText }
    public enum eEventSource { Code, Mouse, Keyboard }
}

namespace DevComponents.DotNetBar.Rendering
{
    public enum eOffice2007ColorScheme { Blue, Black, Silver, VistaGlass }
}
