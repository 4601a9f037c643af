/*
 * Shows a modal dialog in one of two modes: free text, or one of a fixed set of predefined error
 * messages. The constructor chosen sets the mode. The error-type constructor sets _errType. The
 * string constructor leaves _errType at kNoErrorType and stores the title and text. Window_Loaded
 * then either copies the stored strings into _title and _content, or applies a style resource to
 * _title and appends a TextBlock resource to _textStackPanel. The Continue and Cancel handlers set
 * DialogResult for a caller that opened the dialog with ShowDialog, and other handlers open a help
 * window, open an external link or drag the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace QBAppLaunchPad.Windows
{
    public partial class DetailMessageBox : Window
    {
        #region Public Types

        /// <summary>
        /// Each value except kNoErrorType selects a title style key and a TextBlock key, both
        /// looked up in Window_Loaded; kNoErrorType selects the free-text mode.
        /// </summary>
        public enum LPErrorTypes
        {
            kNotProvisioned,
            kNoProfile,
            kNotAssociateWithProfile,
            kMismatchProfile,
            kNoAppService,
            kAssociateWithOtherCompany,
            kUsesOneOrMoreAppsTitle,
            kInactiveSubscription,
            kSyncMgrIsOnOtherPC,
            kMoreThanOneProfile,
            kServiceNotAvailable,
            kNoInternet,
            kNoErrorType
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Leaves _msgTitle at its default and _msgText null; Window_Loaded reads them only if
        /// kNoErrorType is passed here.
        /// </summary>
        public DetailMessageBox(LPErrorTypes errTypes)
        {
            InitializeComponent();
            _errType = errTypes;
        }

        /// <summary>
        /// A null or empty title keeps the default title, and a null or empty text leaves _msgText
        /// null, so _content then gets null text.
        /// </summary>
        public DetailMessageBox(string msgTitle, string msgText)
        {
            InitializeComponent();
            if (!string.IsNullOrEmpty(msgTitle))
                _msgTitle = msgTitle;
            if (!string.IsNullOrEmpty(msgText))
                _msgText = msgText;
        }
        #endregion
        #region Constants
        /// <summary>
        /// Body for the free-text mode; set only by the string constructor when given non-empty
        /// text.
        /// </summary>
        private string _msgText;
        #endregion

        #region Fields
        /// <summary>
        /// The kNoErrorType default is what sends a dialog built with the string constructor into
        /// the free-text branch of Window_Loaded.
        /// </summary>
        private LPErrorTypes _errType = LPErrorTypes.kNoErrorType;
        private string _msgTitle = "QB LaunchPad";
        #endregion

        #region Methods
        #region Events
        /// <summary>
        /// WPF throws InvalidOperationException when DialogResult is set on a window that was not
        /// opened with ShowDialog.
        /// </summary>
        private void Cancel_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
        #endregion

        /// <summary>
        /// Marking the event handled stops it from travelling further up the element tree after the
        /// dialog result is set.
        /// </summary>
        private void ContinueButton_Click( object sender, RoutedEventArgs e )
        {
            this.DialogResult = true;
            e.Handled = true;
            this.Close();
        }

        /// <summary>
        /// Setting Owner keeps the help window tied to this dialog, and ShowDialog blocks here
        /// until the help window closes.
        /// </summary>
        private void Run_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            HelpInfoSyncLearnMore helpInfoSyncLearnMore = new HelpInfoSyncLearnMore();
            helpInfoSyncLearnMore.Owner = this;
            helpInfoSyncLearnMore.ShowDialog();
        }

        private void Window_MouseLeftButtonDown( object sender, MouseButtonEventArgs e )
        {
            this.DragMove();
        }

        /// <summary>
        /// Builds the visible content from _errType with an if/else chain, so a value matching no
        /// branch adds nothing. FindResource throws when a key is missing, and the casts throw when
        /// a resource has the wrong type.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Free-text mode is the only branch that makes _content visible. Error modes add
                // their text to _textStackPanel instead.
                if (LPErrorTypes.kNoErrorType == _errType)
                {
                    _title.Text = _msgTitle;
                    _content.Text = _msgText;
                    _content.Visibility = Visibility.Visible;
                }
                else if (LPErrorTypes.kNotProvisioned == _errType)
                {
                    // For kNotProvisioned, _title takes the "NotProvisionedTitle" style and the
                    // "NotProvisionedText" TextBlock is appended. Every later branch follows the
                    // same Title/Text key pattern.
                    _title.Style = (Style)this.FindResource("NotProvisionedTitle");
                    TextBlock notProvisioned = (TextBlock)this.FindResource("NotProvisionedText");
                    _textStackPanel.Children.Add(notProvisioned);
                }
                else if (LPErrorTypes.kNoProfile == _errType)
                {
                    _title.Style = (Style)this.FindResource("NoProfileTitle");
                    TextBlock noProfile = (TextBlock)this.FindResource("NoProfileText");
                    _textStackPanel.Children.Add(noProfile);
                }
                else if (LPErrorTypes.kNotAssociateWithProfile == _errType)
                {
                    _title.Style = (Style)this.FindResource("NotAssociateWithProfileTitle");
                    TextBlock notAssociateWithProfile = (TextBlock)this.FindResource("NotAssociateWithProfileText");
                    _textStackPanel.Children.Add(notAssociateWithProfile);
                }
                else if (LPErrorTypes.kMismatchProfile == _errType)
                {
                    _title.Style = (Style)this.FindResource("MismatchProfileTitle");
                    TextBlock mismatchProfile = (TextBlock)this.FindResource("MismatchProfileText");
                    _textStackPanel.Children.Add(mismatchProfile);
                }
                else if (LPErrorTypes.kNoAppService == _errType)
                {
                    _title.Style = (Style)this.FindResource("NoAppServiceTitle");
                    TextBlock noAppService = (TextBlock)this.FindResource("NoAppServiceText");
                    _textStackPanel.Children.Add(noAppService);
                }
                else if (LPErrorTypes.kAssociateWithOtherCompany == _errType)
                {
                    _title.Style = (Style)this.FindResource("AssociateWithOtherCompanyTitle");
                    TextBlock associateWithOtherCompany = (TextBlock)this.FindResource("AssociateWithOtherCompanyText");
                    _textStackPanel.Children.Add(associateWithOtherCompany);
                }
                else if (LPErrorTypes.kUsesOneOrMoreAppsTitle == _errType)
                {
                    // The enum value ends in "Title", but the keys follow the same pattern as the
                    // others: "UsesOneOrMoreAppsTitle" and "UsesOneOrMoreAppsText".
                    _title.Style = (Style)this.FindResource("UsesOneOrMoreAppsTitle");
                    TextBlock usesOneOrMoreApps = (TextBlock)this.FindResource("UsesOneOrMoreAppsText");
                    _textStackPanel.Children.Add(usesOneOrMoreApps);
                }
                else if (LPErrorTypes.kInactiveSubscription == _errType)
                {
                    _title.Style = (Style)this.FindResource("InactiveSubscriptionTitle");
                    TextBlock inactiveSubscription = (TextBlock)this.FindResource("InactiveSubscriptionText");
                    _textStackPanel.Children.Add(inactiveSubscription);
                }
                else if (LPErrorTypes.kSyncMgrIsOnOtherPC == _errType)
                {
                    _title.Style = (Style)this.FindResource("SyncMgrIsOnOtherPCTitle");
                    TextBlock syncMgrIsOnOtherPC = (TextBlock)this.FindResource("SyncMgrIsOnOtherPCText");
                    _textStackPanel.Children.Add(syncMgrIsOnOtherPC);
                }
                else if (LPErrorTypes.kMoreThanOneProfile == _errType)
                {
                    _title.Style = (Style)this.FindResource("MoreThanOneProfileTitle");
                    TextBlock moreThanOneProfile = (TextBlock)this.FindResource("MoreThanOneProfileText");
                    _textStackPanel.Children.Add(moreThanOneProfile);
                }
                else if (LPErrorTypes.kServiceNotAvailable == _errType)
                {
                    _title.Style = (Style)this.FindResource("ServiceNotAvailableTitle");
                    TextBlock serviceNotAvailable = (TextBlock)this.FindResource("ServiceNotAvailableText");
                    _textStackPanel.Children.Add(serviceNotAvailable);
                }
                else if (LPErrorTypes.kNoInternet == _errType)
                {
                    _title.Style = (Style)this.FindResource("NoInternetTitle");
                    TextBlock noInternet = (TextBlock)this.FindResource("NoInternetText");
                    _textStackPanel.Children.Add(noInternet);
                }
            }
            catch (Exception ex) 
            {
                // A lookup or cast failure is reported in a plain message box instead of
                // propagating, and any content set before the failure stays.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Handled stops the press from also reaching Window_MouseLeftButtonDown and starting a
        /// drag. The shared view model opens the link.
        /// </summary>
        private void LearnMoreMsg_MouseLeftButtonDown( object sender, MouseButtonEventArgs e )
        {
            e.Handled = true;

            QBAppLaunchPad.ViewModel.LaunchPadViewModel.Instance.LaunchExternalLink("http://www.vendor.example/pro-apps/?scid=qbkm_ProOvr_ProAppsSvc_sash"); 
        }
        #endregion
    }
}
