/*
 * Tracks the selected account activation and derives from it the flags that enable the account
 * actions. Changing SelectedActivation recomputes IsAccountSelected, IsDeletable and
 * IsLogoutVisible. Changing IsDeletable in turn recomputes ShowSetDefault and IsLogoutVisible, so
 * the delete, logout and set-default options all follow one set of rules. In design mode the list
 * is filled with sample activations so the view has data to show.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace torvelia.Client.ToolbarUi
{
    public class AccountsList : ViewModelBase
    {
        public List<Object> CActivations { get; private set; }

        public ObservableCollection<PenInformation> Activations { get; private set; }


        public PenInformation SelectedActivation
        {
            get { return Get<PenInformation>(() => SelectedActivation, null); }
            set { Set(value, () => SelectedActivation); }
        }

        public Boolean IsAccountSelected
        {
            get { return Get(() => IsAccountSelected, false); }
            set { Set(value, () => IsAccountSelected); }
        }

        public Boolean IsDeletable
        {
            get { return Get(() => IsDeletable, false); }
            set { Set(value, () => IsDeletable); }
        }

        public Boolean IsLogoutVisible
        {
            get { return Get(false); }
            set { Set(value); }
        }

        public Boolean ShowSetDefault
        {
            get { return Get(false); }
            set { Set(value); }
        }

        public ICommand DeleteCommand { get; set; }

        public ICommand BlockCommand { get; set; }

        public ICommand LogoutCommand { get; set; }

        public ICommand ClearSmtpListCommand { get; set; }

        public ICommand SetDefaultCommand { get; set; }

        public AccountsList()
        {
            Activations = new ObservableCollection<PenInformation>();
            CActivations = new List<Object>();
            // Design-time data has three activations, and only index 2 has the blocked status. The
            // first is preselected, so the designer shows a selection that cannot be deleted.
            if (IsInDesignModeStatic)
            {
                for (int i = 0; i < 3; i++)
                {
                    var newItem = new PenInformation
                    {
                        AccountEmailAddress = $"user{i}@mail.example",
                        ActivationGuid = i.ToString(),
                        IsConnected = true,
                        CertificationLevel = 5,
                        Name = "Super Secure Email",
                        UserLevel = "Professional User",
                        AccountFirstName = "Alex",
                        AccountLastName = "Sample",
                        Status = i == 2 ? "e2asBlocked" : "e2asAllowed"
                    };
                    Activations.Add(newItem);
                }
                SelectedActivation = Activations[0];
            }
            React(() => SelectedActivation, () =>
            {
                // With nothing selected, every flag that depends on the selection is cleared.
                if (SelectedActivation == null)
                {
                    IsDeletable = false;
                    IsLogoutVisible = false;
                    IsAccountSelected = false;
                }
                else
                {
                    IsAccountSelected = true;
                    // Only an activation whose Status is exactly "e2asBlocked" can be deleted; any
                    // other value, including null, leaves IsDeletable false.
                    IsDeletable = SelectedActivation?.Status == "e2asBlocked";
                    // Logout is offered only for an activation that is not blocked and whose
                    // Binding holds an auth token or a session token; a missing Binding counts as
                    // having no token.
                    IsLogoutVisible = !IsDeletable &&
                                      (SelectedActivation?.Binding?.AuthToken != null ||
                                       SelectedActivation?.Binding?.SessionToken != null);
                }
            });
            // Keeps ShowSetDefault the inverse of IsDeletable and repeats the logout rule, so a
            // blocked selection hides both set-default and logout.
            React(() => IsDeletable, () =>
            {
                ShowSetDefault = !IsDeletable;
                IsLogoutVisible = !IsDeletable &&
                                  (SelectedActivation?.Binding?.AuthToken != null ||
                                   SelectedActivation?.Binding?.SessionToken != null);
            });
        }
    }
}
