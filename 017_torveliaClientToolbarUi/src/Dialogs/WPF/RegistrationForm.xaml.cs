using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace torvelia.Client.ToolbarUi.Dialogs.WPF
{
    /// <summary>
    /// Shows the account and portal of a message (a RegistrationViewModel as DataContext).
    /// CloseAll closes every one still open, as when the selected message changes.
    /// </summary>
    public partial class RegistrationForm : Window
    {
        private static readonly List<RegistrationForm> openForms = new List<RegistrationForm>();

        public RegistrationForm()
        {
            InitializeComponent();
            lock (openForms)
            {
                openForms.Add(this);
            }

            Closed += (s, e) =>
            {
                lock (openForms)
                {
                    openForms.Remove(this);
                }
            };
        }

        public static void CloseAll()
        {
            RegistrationForm[] forms;
            lock (openForms)
            {
                forms = openForms.ToArray();
            }

            foreach (var form in forms)
            {
                form.Dispatcher.Invoke(form.Close);
            }
        }
    }
}
