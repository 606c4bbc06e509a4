/*
 * Holds the bindable state of an authentication screen, with each property stored and read through
 * the base class's Get and Set; until set, the browser is shown and the progress, dialog and close
 * controls are collapsed.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace galvadex.Client.COMAddin.OL.ViewModels
{
    public class AuthUiViewModel : torvelia.Client.ToolbarUi.ViewModelBase
    {
        public string IdProxyUrl
            { get { return Get<string>(); } set { Set(value); } }

        public string SessionToken
            { get { return Get<string>(); } set { Set(value); } }

        public string AuthKey
            { get { return Get<string>(); } set { Set(value); } }

        /// <summary>
        /// Reads Visible until a caller sets it, so the browser shows by default.
        /// </summary>
        public Visibility BrowserVisibility
            { get { return Get<Visibility>(Visibility.Visible); } set { Set(value); } }

        public Visibility ProgressVisibility
            { get { return Get<Visibility>(Visibility.Collapsed); } set { Set(value); } }

        public Visibility DialogVisibility
            {  get { return Get<Visibility>(Visibility.Collapsed); } set { Set(value); } }

        public Visibility CloseVisibility
            { get { return Get<Visibility>(Visibility.Collapsed); } set { Set(value); } }

        public ICommand CloseCommand
            { get { return Get<ICommand>(); } set { Set(value); } }

        /// <summary>
        /// Reads false until set.
        /// </summary>
        public bool IsVisible
            { get { return Get<bool>(false); } set { Set(value); } }

        /// <summary>
        /// Reads Guid.Empty until a portal is assigned.
        /// </summary>
        public Guid PortalGuid
            { get {return Get<Guid>(Guid.Empty);} set { Set(value); } }

        public string UserName
            { get { return Get<string>(); } set { Set(value); } }
    }
}
