/*
 * Event data that carries the SsoLoginViewModel from a completed SSO login to the event's
 * handlers.
 */
using System;

using torvelia.Client.ToolbarUi.ViewModels;

namespace torvelia.Client.ToolbarUi.Views.ContentViews.Pages
{
    public class SsoLogInCompleteEventArgs : EventArgs
    {
        public SsoLogInCompleteEventArgs(SsoLoginViewModel viewModel)
        {
            this.ViewModel = viewModel;
        }

        public SsoLoginViewModel ViewModel { get; private set; }
    }
}
