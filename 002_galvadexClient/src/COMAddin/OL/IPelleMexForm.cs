/*
 * Declares the contracts for a pane that holds a SecureMessageViewModel beside an Outlook mail
 * item, in three layers: IPelleMexForm for any host window, IExplorerPelleMexForm adding the
 * explorer's ID, current folder and inline draft and reply entry points, and the internal
 * IPelleMexFormImpl adding show, refresh, selection, sizing and cleanup hooks. ConfigureDS, the
 * two inline calls and ContinueSelectionChange each take a CancellationToken so callers can
 * abandon the work.
 */
using System;
using System.Threading;
using torvelia.Client.ToolbarUi;
using Microsoft.Office.Interop.Outlook;
using galvadex.Client.COMAddin.OL.Legacy;

namespace galvadex.Client.COMAddin.OL
{
    public interface IPelleMexForm
    {
        SecureMessageViewModel Message { get; }
        olfrmExplorerDS.ExplorerPaneMode Mode { get; set; }

        void ConfigureDSasE1M();
        void CompleteConfigEditingPane();
        /// <summary>
        /// preCreateMsgId defaults to -1 when the caller passes nothing.
        /// </summary>
        void ConfigureDS(_MailItem mailItem, SecureMessageViewModel message, Action<_MailItem> retryAction, CE2mItem selretecItem, EInspectorAction eAction, CancellationToken token, int preCreateMsgId = -1);
        bool UpdateWidth();
        void RefreshSelectedItem(int iInterval);
    }

    public interface IExplorerPelleMexForm : IPelleMexForm
    {
        int explorerID { get; set; }
        string currFolder { get; }

        void DoInlineDraft(_MailItem e1mItem, CancellationToken token);
        void DoInlineResponse(MailItem e1mItem, CancellationToken token);
    }

    internal interface IPelleMexFormImpl : IExplorerPelleMexForm, IPelleMexForm
    {
        void AdxAfterFormShow();
        void AdxBeforeFormShow();
        void CleanUpDS();
        void DisposeResources(bool disposing);
        MailItem GetCurrentItem(CComContainer cc);
        /// <summary>
        /// The three optional parameters carry no caller-info attributes here, so calls through
        /// this interface pass empty strings and zero unless the caller supplies values.
        /// </summary>
        void SetCurrentItem(MailItem item, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0);
        /// <summary>
        /// Set-only: the implementation receives a factory that it calls to obtain the folder
        /// object.
        /// </summary>
        Func<object> GetFolderFunc { set; }
        event EventHandler AfterRefresh;
        string inlineResponseDraftId { get; }
        void SelectionChanging();
        void ConfigureDS(System.Exception ex);
        void DoCloseInlineResponse();
        void OnSizeChanged();
        PelleMexParentType ParentType { get; }
        void LeaveMessage();
        void ContinueSelectionChange(_MailItem e1mItem, CancellationToken token);
    }
}
