using System.Windows;

namespace Toolbar.Forms.WinForms
{
    /// <summary>Shows a view model as indented JSON (the panel's debug button).</summary>
    public partial class DebugForm : Window
    {
        public DebugForm()
        {
            InitializeComponent();
        }

        public string JsonText
        {
            get { return JsonBox.Text; }
            set { JsonBox.Text = value; }
        }
    }
}
