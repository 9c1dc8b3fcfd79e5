/*
 * A settings page loads the stored user preferences into its controls when it is constructed and
 * writes them back when Save is clicked. Saving updates the persisted UserAppSettings and, for the
 * values the app also keeps in App.AppData, that live copy too. It maps the digit-count choice to
 * a maximum digit count, applies the keep-screen-on choice to idle detection, and navigates back.
 * Cancel navigates back without writing anything.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;

namespace obroren
{
    public partial class UserSettings : PhoneApplicationPage
    {
        public UserSettings()
        {
            InitializeComponent();

            // initialize controls with current user settings
            this.digitSeparators.SelectedIndex = UserAppSettings.Settings.DigitSeparators;
            this.keepScreenOn.IsChecked = UserAppSettings.Settings.KeepScreenOn;
            this.numberOfDigits.SelectedIndex = UserAppSettings.Settings.NumberOfDigits;
            this.keyclick.IsChecked = UserAppSettings.Settings.Keyclick;
            this.vibration.IsChecked = UserAppSettings.Settings.Vibration;
            // Assumes the stored indices are valid positions in each list's Items, or this lookup
            // fails.
            this.numberOfDigits.SelectedItem = this.numberOfDigits.Items[this.numberOfDigits.SelectedIndex];
            this.digitSeparators.SelectedItem = this.digitSeparators.Items[this.digitSeparators.SelectedIndex];

        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            // no need to save app setting that affects layout here.
            // they are bound to the control.
            UserAppSettings.Settings.DigitSeparators = App.AppData.DigitSeparators = this.digitSeparators.SelectedIndex;
            // An unset checkbox (null IsChecked) is saved as false, and the key click and
            // vibration boxes below are handled the same way.
            UserAppSettings.Settings.KeepScreenOn = this.keepScreenOn.IsChecked.HasValue ? this.keepScreenOn.IsChecked.Value : false;

            UserAppSettings.Settings.NumberOfDigits = this.numberOfDigits.SelectedIndex;
            // Indices 0, 1 and 2 map to 10, 12 and 14 digits; any other index leaves
            // MaxNumberOfDigits unchanged.
            switch (this.numberOfDigits.SelectedIndex)
            {
                case 0:
                    App.AppData.MaxNumberOfDigits = 10;
                    break;
                case 1:
                    App.AppData.MaxNumberOfDigits = 12;
                    break;
                case 2:
                    App.AppData.MaxNumberOfDigits = 14;
                    break;
            }

            UserAppSettings.Settings.Keyclick = this.keyclick.IsChecked.HasValue ? this.keyclick.IsChecked.Value : false;
            UserAppSettings.Settings.Vibration = this.vibration.IsChecked.HasValue ? this.vibration.IsChecked.Value : false;

            PhoneApplicationService service = PhoneApplicationService.Current;

            // Disabling user idle detection keeps the screen from locking while the app runs.
            if (UserAppSettings.Settings.KeepScreenOn)
            {
                service.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }
            else
            {
                service.UserIdleDetectionMode = IdleDetectionMode.Enabled;
            }

            this.NavigationService.GoBack();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.NavigationService.GoBack();
        }
    }
}
