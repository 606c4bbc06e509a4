/*
 * Backs a registration form whose texts switch on State. InfoMessage, FooterMessage and the Show
 * flags are computed from State and the user fields, while stored values go through the base Get
 * and Set. Computed properties have no storage, so each setter that feeds them raises their change
 * events by hand. The private constructor parses a FlowDocument from resource XAML, trying the
 * executing assembly first and then an assembly loaded by name. It fills sample data when asked to
 * or in design mode. FromPelleMex seeds a plain instance from another view model's PenInfo.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using torvelia.Client.ToolbarUi.Resources;
using galvadex.client.OL.OutlookToolbar.Wpf;

namespace torvelia.Client.ToolbarUi
{
    public class RegistrationViewModel : ViewModelBase
    {
        public ICommand RegisterCommand { get; set; }
        public ICommand PendingConfirmCommand { get; set; }
        public ICommand ResendCommand { get; set; }
        public Action<string> OpenLinkAction { get; set; }

        /// <summary>
        /// Computed from BannerIcon, which is why the BannerIcon setter raises this property's
        /// change event.
        /// </summary>
        public bool ShowBannerIcon
        {
            get
            {
                return this.BannerIcon != null;
            }
        }

        public ImageSource BannerIcon
        {
            get { return Get((ImageSource)null, "BannerIcon"); }
            set
            {
                Set(value, "BannerIcon");
                RaisePropertyChangedEvent(() => ShowBannerIcon);
            }
        }

        public ImageSource Icon
        {
            get { return Get((ImageSource)null, "Icon"); }
            set { Set(value, "Icon"); }
        }

        public bool ShowPoweredBy
        {
            get { return Get(false, "ShowPoweredBy"); }
            set { Set(value, "ShowPoweredBy"); }
        }

        /// <summary>
        /// True for any non-empty ErrorMessage; the ErrorMessage setter raises this property's
        /// change.
        /// </summary>
        public bool ShowErrorMessage
        {
            get { return !string.IsNullOrEmpty(ErrorMessage); }
        }

        /// <summary>
        /// Only PendingRegistration yields footer text, which matches ShowFooterMessage; every
        /// other state returns null.
        /// </summary>
        public string FooterMessage
        {
            get
            {
                switch (State)
                {
                    case RegistrationState.PendingRegistration:
                        return string.Format(MelraRiaResources.Instance["Registration.PendingFooterMessage"]);
                }

                return null;
            }
        }

        public bool ShowSwitchToFull
        {
            get { return Get(false, "ShowSwitchToFull"); }
            set { Set(value, "ShowSwitchToFull"); }
        }

        public bool ShowFooterMessage
        {
            get { return this.State == RegistrationState.PendingRegistration; }
        }

        public ImageSource PoweredByIcon
        {
            get { return Get((ImageSource)null, "PoweredByIcon"); }
            set { Set(value, "PoweredByIcon"); }
        }

        /// <summary>
        /// The setter also copies the Name into PortalName, or null when the value is null, and
        /// that in turn raises InfoMessage.
        /// </summary>
        public PenInformation PenInfo
        {
            get { return Get(() => PenInfo, (PenInformation)null); }
            set 
            { 
                Set(value, () => PenInfo); 
                PortalName = value == null ? null : value.Name; 
            }
        }

        /// <summary>
        /// EmailAddress, PortalName, FirstName and LastName all raise InfoMessage, because the
        /// PendingRegistration message is formatted from them.
        /// </summary>
        public string EmailAddress
        {
            get { return Get(() => EmailAddress, (string)null); }
            set { Set(value, () => EmailAddress); RaisePropertyChangedEvent(() => InfoMessage); }
        }

        public string PortalName
        { 
            get { return Get((string)null, "PortalName"); }
            set { Set(value, "PortalName"); RaisePropertyChangedEvent(() => InfoMessage); }
        }

        public string FirstName
        {
            get { return Get(() => FirstName, (string)null); }
            set { Set(value, () => FirstName); RaisePropertyChangedEvent(() => InfoMessage); }            
        }

        public string LastName
        {
            get { return Get(() => LastName, (string)null); }
            set { Set(value, () => LastName); RaisePropertyChangedEvent(() => InfoMessage); }
            
        }
        public string Password
        {
            get { return Get(() => Password, (string)null); }
            set { Set(value, () => Password); }
        }

        public string ConfirmPassword
        {
            get { return Get(() => ConfirmPassword, (string)null); }
            set { Set(value, () => ConfirmPassword); }
        }

        public RegistrationState State
        {
            get { return Get(() => State, RegistrationState.ShowRegistration); }            
            // The computed properties that depend on State are all raised here.
            set { Set<object>(value, () => State); RaisePropertyChangedEvent(() => InfoMessage); RaisePropertyChangedEvent(() => ShowFooterMessage); RaisePropertyChangedEvent(() => FooterMessage); }
        }

        public string RegisteredAliases
        {
            get { return Get(() => RegisteredAliases, (string)null); }
            set { Set(value, () => RegisteredAliases); }
        }

        public string ErrorMessage
        {
            get { return Get(() => ErrorMessage, (string)null); }
            set { Set(value, () => ErrorMessage); RaisePropertyChangedEvent(() => ShowErrorMessage); }
        }

        public int LoginTries
        {
            get { return Get(() => LoginTries, 0); }
            set { Set<object>(value, () => LoginTries); }
        }
        /// <summary>
        /// Each listed state picks an inner resource string and inserts it as argument {0} of the
        /// shared HTML template; other states, such as ShowRegistration, give null.
        /// </summary>
        public string InfoMessage
        {
            get
            {
                switch (State)
                {
                    case RegistrationState.FullRegistration:
                        return string.Format(MelraRiaResources.Instance["Registration.InfoMessageHtmlTemplate"], string.Format( MelraRiaResources.Instance["Registration.RegistrationInfoMessage"]));

                    case RegistrationState.ActivateWithEmailPassword:
                        return string.Format(MelraRiaResources.Instance["Registration.InfoMessageHtmlTemplate"], string.Format(MelraRiaResources.Instance["Registration.ActivateWithEmailPasswordInfoMessage"]));

                    case RegistrationState.ActivateWithPassword:
                        return string.Format(MelraRiaResources.Instance["Registration.InfoMessageHtmlTemplate"], string.Format(MelraRiaResources.Instance["Registration.ActivateWithPasswordInfoMessage"]));

                    // Here the inner text gets {0}=FirstName, {1}=LastName, {2}=PortalName and
                    // {3}=EmailAddress, so FirstName Jane and LastName Doe fill the first two
                    // slots.
                    case RegistrationState.PendingRegistration:
                        return string.Format(MelraRiaResources.Instance["Registration.InfoMessageHtmlTemplate"], string.Format(MelraRiaResources.Instance["Registration.PendingInfoMessage"], this.FirstName, this.LastName, this.PortalName, this.EmailAddress));
                }

                return null;
            }
        }

        public FlowDocument AssistedRegistrationMessage
        {
            get { return Get(() => AssistedRegistrationMessage, (FlowDocument)null); }
            set { Set(value, () => AssistedRegistrationMessage); }
        }

        public ICommand SwitchToFullRegistrationCommand { get; set; }

        public object Activation { get; set; }

        public object AuthPenInfo { get; set; }

        /// <summary>
        /// Passes useDemoData false, so this path gets no sample data unless design mode is on.
        /// </summary>
        public RegistrationViewModel()
            : this(false, null, null, null, null, null)
        { }

        /// <summary>
        /// Always passes useDemoData true, so every instance built this way starts with the sample
        /// user and PenInfo.
        /// </summary>
        public RegistrationViewModel(ImageSource icon, ImageSource smallIcon, string trustLevel, Brush trustLevelBrush, string accessControl)
            : this(true, icon, smallIcon, trustLevel, trustLevelBrush, accessControl)
        {            
        }

        private RegistrationViewModel(bool useDemoData, ImageSource icon, ImageSource smallIcon, string trustLevel, Brush trustLevelBrush, string accessControl)
        {
            // The command only changes State; the State setter then refreshes InfoMessage and the
            // footer properties.
            this.SwitchToFullRegistrationCommand = new ActionCommand(() => this.State = RegistrationState.FullRegistration);
            
            ResourceManager resourceManager = null;
            resourceManager = new ResourceManager("torvelia.Client.ToolbarUi.Dialogs.WPF.RegistrationForm", Assembly.GetExecutingAssembly());
            string resourceObject = null;
            // The first lookup reads the executing assembly's resources. If it throws, the same
            // base name is tried in an assembly loaded by name, and an exception there leaves the
            // constructor.
            try
            {
                resourceObject = resourceManager.GetString("_assistedRegistrationMessage.Content");
            }
            catch (Exception)
            {
                resourceManager = new ResourceManager("torvelia.Client.ToolbarUi.Dialogs.WPF.RegistrationForm", Assembly.Load("MSOutlookToolbar"));
                resourceObject = resourceManager.GetString("_assistedRegistrationMessage.Content");
            }

            // The resource string is XAML markup parsed into a FlowDocument; a parse failure
            // throws out of the constructor.
            var doc = (FlowDocument)XamlReader.Parse(resourceObject);
            this.AssistedRegistrationMessage = doc;


            // The sample values go through the normal setters, so they raise the same InfoMessage
            // updates as real input, and PortalName ends as the sample PenInfo's Name.
            if (useDemoData || ViewModelBase.IsInDesignModeStatic)
            {
                FirstName = "Jane";
                LastName = "Doe";
                EmailAddress = "jane.doe@mail.example";
                this.State = RegistrationState.ShowRegistration;
                this.RegisteredAliases = "jdoe@mail.example, jane.q.doe@mail.example";
                PenInfo = new PenInformation()
                {
                    AccountEmailAddress = "jane.doe@mail.example",
                    ActivationGuid = Guid.NewGuid().ToString("N"),
                    Icon = icon,
                    SmallIcon = smallIcon,
                    IsConnected = true,
                    CertificationLevel = 5,
                    Name = "Super Secure Email",
                    UserLevel = "Professional User",
                    TrustLevel = "Very Trustworthy",
                    TrustLevelColor = trustLevelBrush,
                    Connection = "128 bit SSL Connection",
                    AccessControl = "Super Access Control using super tech"
                };
            }
        }

        /// <summary>
        /// Builds through the parameterless constructor, so there is no sample data outside design
        /// mode. The initializer runs after the constructor and sets the members in order, with
        /// PenInfo also setting PortalName. slip and slip.PenInfo must be non-null, or the member
        /// reads throw.
        /// </summary>
        public static RegistrationViewModel FromPelleMex(SecureMessageViewModel slip)
        {
            return new RegistrationViewModel()
            {
                EmailAddress = slip.PenInfo.AccountEmailAddress,
                FirstName = slip.PenInfo.AccountFirstName,
                LastName = slip.PenInfo.AccountLastName,
                PenInfo = slip.PenInfo,
                State = RegistrationState.ShowRegistration
            };
        }
    }
}
