/*
 * Tests the settings page and the effects of its choices: number formatting, digit count, key
 * click and vibration, keep-screen-on, and whether settings persist. Settings are changed through
 * the page or directly on the static UserAppSettings.Settings. Calculator.Printed captures the
 * feedback output. Calculator.StartProgram runs scripted commands and returns the rendered page
 * text.
 */
using System;
using Microsoft.Phone.Shell;
using PhoneHost;
using Xunit;

namespace obroren.Tests
{
    /// <summary>
    /// The settings page, the key feedback and keep-screen-on.
    /// </summary>
    public class SettingsTests
    {
        [Fact]
        public void SettingsPageOpensWithTheSavedSettingsAndSavesNewOnes()
        {
            Phone phone = Calculator.Start();
            phone.Do("menu Settings");
            Assert.True(((UserSettings)phone.Page).keyclick.IsChecked);
            // Separator index 1 swaps the marks, so 1234.56 is shown as 1.234,56, and digit index
            // 2 sets 14 digits.
            phone.Do("pick digitSeparators 1");
            phone.Do("pick numberOfDigits 2");
            phone.Do("check vibration on");
            phone.Do("menu save");
            Assert.Equal(14, App.AppData.MaxNumberOfDigits);
            phone.Do("1 2 3 4 48 5 6 36");
            Assert.Equal("1.234,56", phone.Display().textInput.Text);

            phone.Do("menu Settings");
            var page = (UserSettings)phone.Page;
            Assert.Equal(1, page.digitSeparators.SelectedIndex);
            Assert.Equal(2, page.numberOfDigits.SelectedIndex);
            Assert.True(page.keyclick.IsChecked);
            Assert.True(page.vibration.IsChecked);
            // Cancel discards the new choice, so the saved separator stays 1.
            phone.Do("pick digitSeparators 0");
            phone.Do("menu cancel");
            Assert.Equal(1, UserAppSettings.Settings.DigitSeparators);
        }

        [Fact]
        public void MoreDigitsShowBeforeScientificNotation()
        {
            Phone phone = Calculator.Start();
            // With the default digit count, twelve digits show as an exponent (11); after index 2
            // (14 digits) the same number is written out in full.
            phone.Do("1 2 3 4 5 6 7 8 9 0 1 2 36");
            Assert.Contains("     11", phone.Display().textInput.Text);
            phone.Do("menu Settings");
            phone.Do("pick numberOfDigits 2");
            phone.Do("menu save");
            phone.Do("1 2 3 4 5 6 7 8 9 0 1 2 36");
            Assert.Equal("123,456,789,012.00", phone.Display().textInput.Text);
        }

        [Fact]
        public void KeysClickAndVibrateAsSet()
        {
            Phone phone = Calculator.Start();
            Assert.Equal("Sound: plays sounds/click.wav" + Environment.NewLine, Calculator.Printed(() => phone.Do("1")));

            // The settings are set directly, not through the page; with click off and vibration
            // on, a key gives one 7 ms vibration and no sound.
            UserAppSettings.Settings.Keyclick = false;
            UserAppSettings.Settings.Vibration = true;
            Assert.Equal("Vibrate: 7 ms" + Environment.NewLine, Calculator.Printed(() => phone.Do("2")));
        }

        [Fact]
        public void KeepScreenOnTurnsIdleDetectionOff()
        {
            Phone phone = Calculator.Start();
            phone.Do("menu Settings");
            phone.Do("check keepScreenOn on");
            phone.Do("menu save");
            Assert.Equal(IdleDetectionMode.Disabled, PhoneApplicationService.Current.UserIdleDetectionMode);

            // A new Phone started directly reads the saved setting, so idle detection is already
            // off when the app starts.
            phone = new Phone();
            phone.Start();
            Assert.Equal(IdleDetectionMode.Disabled, PhoneApplicationService.Current.UserIdleDetectionMode);
            phone.Do("menu Settings");
            phone.Do("check keepScreenOn off");
            phone.Do("menu save");
            Assert.Equal(IdleDetectionMode.Enabled, PhoneApplicationService.Current.UserIdleDetectionMode);
        }

        [Fact]
        public void SettingsSurviveARestartOfTheStartProgram()
        {
            Calculator.StartProgram("menu Settings\npick digitSeparators 1\ncheck keyclick off\nmenu save\n");
            string output = Calculator.StartProgram("menu Settings\n");
            // In the rendered output the selected choice is marked with asterisks and an unchecked
            // box is shown as [ ].
            Assert.Contains("digitSeparators: 1,234.56 | *1.234,56*", output);
            Assert.Contains("[ ] key click", output);
            // This puts back separator 0 and key click on, so later starts see the default
            // settings.
            Calculator.StartProgram("menu Settings\npick digitSeparators 0\ncheck keyclick on\nmenu save\n");
        }
    }
}
