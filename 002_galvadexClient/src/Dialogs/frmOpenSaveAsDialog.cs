/*
 * Builds a small modal dialog in code, with three radio choices and OK and Cancel, and OpenDialog
 * turns the choice into three out values. Open and Save in Outlook finish at once; Save as asks
 * again through a SaveFileDialog. Cancelling either dialog returns false with the outs at their
 * defaults.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using galvadex.Client.COMAddin;

namespace galvadex.Client.Dialogs
{
    /// <summary>
    /// Asks what to do with a downloaded attachment: open it, save it to a chosen file, or store it
    /// in the Outlook item (not offered when Outlook storage is not allowed).
    /// </summary>
    public class frmOpenSaveAsDialog : Form
    {
        /// <summary>
        /// Open starts checked, so pressing OK without changing anything opens the file.
        /// </summary>
        private readonly RadioButton rbOpen = new RadioButton { Text = "Open", Checked = true, AutoSize = true };
        private readonly RadioButton rbSave = new RadioButton { Text = "Save as...", AutoSize = true };
        private readonly RadioButton rbStoreInOL = new RadioButton { Text = "Save in Outlook", AutoSize = true };

        public frmOpenSaveAsDialog(bool bNoOutlookStore, string sFileName)
        {
            Text = sFileName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 150);
            var panel = new FlowLayoutPanel { Dock = DockStyle.Top, FlowDirection = FlowDirection.TopDown, Height = 100, Padding = new Padding(10) };
            panel.Controls.Add(new Label { Text = sFileName, AutoSize = true });
            panel.Controls.Add(rbOpen);
            panel.Controls.Add(rbSave);
            // When bNoOutlookStore is true, rbStoreInOL is never added and stays unchecked, so
            // OpenDialog cannot report storing in Outlook.
            if (!bNoOutlookStore) panel.Controls.Add(rbStoreInOL);
            var btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(150, 112) };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(235, 112) };
            Controls.Add(panel);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            // Enter and Escape act as OK and Cancel.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// False when the user cancels. Open: auto-open, no path. Save: the chosen file path.
        /// Save in Outlook: storeInOL.
        /// </summary>
        public static bool OpenDialog(bool bNoOutlookStore, string sFileName, out bool bStoreInOL, out bool bAutoOpen, out string sPath)
        {
            // All outs are set first so every return path, cancel included, leaves them defined.
            bStoreInOL = false;
            bAutoOpen = false;
            sPath = string.Empty;
            using (var frm = new frmOpenSaveAsDialog(bNoOutlookStore, sFileName))
            {
                // Shown modally over Outlook's window.
                if (frm.ShowDialog(COlState.olWinRef) != DialogResult.OK) return false;
                // The radio buttons share one panel, so at most one of them is checked.
                if (frm.rbStoreInOL.Checked)
                {
                    bStoreInOL = true;
                    return true;
                }
                if (frm.rbOpen.Checked)
                {
                    bAutoOpen = true;
                    return true;
                }
                // The filter comes from the extension: for "report.pdf" it is
                // "(*.pdf)|*.pdf|(*.*)|*.*", the file's own type first and all files second; a
                // name without an extension gives "(*)|*" as the first entry.
                using (var dlg = new SaveFileDialog { FileName = sFileName, Filter = "(*" + Path.GetExtension(sFileName) + ")|*" + Path.GetExtension(sFileName) + "|(*.*)|*.*" })
                {
                    // Cancelling here returns false even though OK was pressed in the first
                    // dialog.
                    if (dlg.ShowDialog(COlState.olWinRef) != DialogResult.OK) return false;
                    sPath = dlg.FileName;
                    return true;
                }
            }
        }
    }
}
