/*
 * Shows the challenge-response dialog while the progress form is hidden, and returns the member ID
 * the user entered.
 */
using System.Security;
using torvelia.Client.ToolbarUi.Dialogs.WPF;
using torvelia.Client.ToolbarUi.Extensions;
using torvelia.Client.ToolbarUi.ViewModels;
using galvadex.Client.COMAddin.OL.Legacy;

namespace galvadex.Client.COMAddin.OL.Implementation.Workflow
{
    public class ChallengeResponseAuthWorkflow
    {
        public string GetCraCode(CActivation oAct, string sCRAEmailAddress)
        {
            string sCRACode = null;

            // The lambda writes its result into the local captured above, which is returned after
            // HideAndRun.
            ProgressForm.HideAndRun(() =>
            {
                var vModel = new ChallengeResponseAuthViewModel();
                var frm = new ChallengeResponseAuthForm();
                vModel.SetResources(frm.GetResourceManager());
                vModel.Caption = oAct.pen.penProfile.challengeResponseAuthCaption;
                vModel.NewUserEmail = sCRAEmailAddress;
                // Both the close and invite commands close the form; only the dialog result
                // decides whether a code is returned.
                vModel.CloseCommand.ClosesForm(frm);
                vModel.InviteCommand.ClosesForm(frm);
                frm.DataContext = vModel;

                // Only a result of true returns MemberId; a result of false or null leaves the
                // code null.
                if (frm.ShowDialog() == true)
                {
                    sCRACode = vModel.MemberId;
                }
            });

            return sCRACode;
        }
    }
}
