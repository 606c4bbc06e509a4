// Stand-in for DevComponents DotNetBar: the global renderer the toolbar reads its Office 2007 colour scheme from.
namespace DevComponents.DotNetBar.Rendering
{
    public class Office2007ColorTable
    {
        public Office2007ColorTable(eOffice2007ColorScheme scheme)
        {
            InitialColorScheme = scheme;
        }
        public eOffice2007ColorScheme InitialColorScheme { get; }
    }

    public class BaseRenderer { }

    public class Office2007Renderer : BaseRenderer
    {
        public Office2007ColorTable ColorTable { get; set; } = new Office2007ColorTable(eOffice2007ColorScheme.Blue);
    }

    public static class GlobalManager
    {
        public static BaseRenderer Renderer { get; set; } = new Office2007Renderer();
    }
}
