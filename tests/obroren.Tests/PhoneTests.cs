using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using PhoneHost;
using Xunit;

namespace obroren.Tests
{
    /// <summary>
    /// The phone's own jobs on MainPage, the trial and the app's lifetime, raised as the phone
    /// raises them.
    /// </summary>
    public class PhoneTests
    {
        /// <summary>
        /// The keypad's slide is the X of its TranslateTransform, and these tests expect it to rest
        /// only at 0 or 480.
        /// </summary>
        private static double KeypadOffset(Phone phone)
        {
            return ((TranslateTransform)phone.Display().KeypadGrid.RenderTransform).X;
        }

        [Fact]
        public void KeypadSlidesToTheNearerEndOrWithAFlick()
        {
            Phone phone = Calculator.Start();
            // drag 300 passes the middle of 480, so the keypad snaps to 480; drag -100 from there
            // ends at 380, still nearer 480, so it stays; the flick of -800 sends it back to 0.
            phone.Do("drag 300");
            Assert.Equal(480, KeypadOffset(phone));
            phone.Do("drag -100");
            Assert.Equal(480, KeypadOffset(phone));
            phone.Do("flick -800");
            Assert.Equal(0, KeypadOffset(phone));
            phone.Do("drag 900");
            Assert.Equal(480, KeypadOffset(phone));
            phone.Do("tap buttonSwitch");
            Assert.Equal(0, KeypadOffset(phone));

            Image key = (Image)phone.Display().button26.Content;
            // A swipe that starts on a key image still slides the keypad, and the main line stays
            // 0.00, so the gesture is not also taken as that key's press.
            key.RaiseManipulationStarted();
            key.RaiseManipulationDelta(new Point(100, 0));
            key.RaiseManipulationCompleted(new Point(800, 0));
            Assert.Equal(480, KeypadOffset(phone));
            Assert.Equal("0.00", phone.Display().textInput.Text);

            phone.Do("rotate LandscapeLeft");
            phone.Do("drag 300");
            Assert.Equal(0, KeypadOffset(phone));
        }

        [Fact]
        public void RotationLaysThePageOut()
        {
            Phone phone = Calculator.Start();
            MainPage page = phone.Display();
            phone.Do("rotate LandscapeRight");
            Assert.Equal(67, page.button0.Width);
            Assert.Equal(158, page.button25.Height);
            Assert.Equal(250, page.LandscapeColumn.Width.Value);
            Assert.Equal(Visibility.Collapsed, page.ButtonPanel.Visibility);
            Assert.Equal(1, Grid.GetColumn(page.StackGrid));

            phone.Do("rotate PortraitUp");
            Assert.Equal(98, page.button0.Height);
            Assert.Equal(0, page.LandscapeColumn.Width.Value);
            Assert.Equal(Visibility.Visible, page.ButtonPanel.Visibility);
            Assert.Equal(0, Grid.GetColumn(page.StackGrid));
        }

        [Fact]
        public void LockedScreenKeepsItsOrientation()
        {
            Phone phone = Calculator.Start();
            phone.Do("menu Lock screen");
            phone.Do("rotate LandscapeLeft");
            // While locked, rotation is ignored in either direction: portrait stays portrait here,
            // and landscape stays landscape later on.
            Assert.Equal(PageOrientation.Portrait, phone.Page.Orientation);
            phone.Do("menu Unlock screen");
            phone.Do("rotate LandscapeLeft");
            Assert.Equal(PageOrientation.LandscapeLeft, phone.Page.Orientation);
            phone.Do("menu Lock screen");
            phone.Do("rotate PortraitUp");
            Assert.Equal(PageOrientation.LandscapeLeft, phone.Page.Orientation);
        }

        [Fact]
        public void AboutShowsTheAboutText()
        {
            Phone phone = Calculator.Start();
            Assert.StartsWith("MessageBox: 12C Financial Calculator / Version 1.0.0", Calculator.Printed(() => phone.Do("menu About")));
        }

        [Fact]
        public void TrialOpensThePurchasePageForShiftKeys()
        {
            Phone phone = Calculator.Start();
            phone.Do("43");
            Assert.IsType<Purchase>(phone.Page);
            phone.Do("tap Cancel");
            Assert.IsType<MainPage>(phone.Page);
            Assert.Equal(string.Empty, phone.Display().textStatus.Text);

            phone = Calculator.Start(paid: true);
            phone.Do("42");
            Assert.IsType<MainPage>(phone.Page);
            Assert.Contains("f", phone.Display().textStatus.Text);
        }

        [Fact]
        public void ClosingSavesTheCalculatorForTheNextLaunch()
        {
            Phone phone = Calculator.Start();
            phone.Do("1 2 3 44 5 36");
            // Close saves the calculator to obrorenData in isolated storage, and the new Phone
            // reads it back, so both the display and the stored value hold 123.00.
            phone.Close();
            phone = new Phone();
            phone.Start();
            Assert.Equal("123.00", phone.Display().textInput.Text);
            phone.Do("45 5");
            Assert.Equal("123.00", phone.Display().textInput.Text);

            // A one-byte file that is not valid saved state makes the next launch start from 0.00
            // instead of failing.
            using (var file = IsolatedStorageFile.GetUserStoreForApplication().OpenFile("obrorenData", FileMode.Create))
            {
                file.WriteByte((byte)'x');
            }
            phone = new Phone();
            phone.Start();
            Assert.Equal("0.00", phone.Display().textInput.Text);
        }

        [Fact]
        public void ActivatedRestoresTheStateKeptAtDeactivation()
        {
            Phone phone = Calculator.Start();
            phone.Do("4 2 36");
            phone.Do("deactivate");
            CalculatorData kept = App.AppData;
            PhoneApplicationService.Current.State["obrorenData"] = new CalculatorData();
            // With true the app keeps its AppData object and ignores the replaced State entry, as
            // Assert.Same shows; the activate command afterwards replaces it.
            PhoneApplicationService.Current.RaiseActivated(true);
            Assert.Same(kept, App.AppData);
            phone.Do("activate");
            Assert.NotSame(kept, App.AppData);
        }

        [Fact]
        public void SecondRunOfTheStartProgramShowsTheNumberTheFirstLeft()
        {
            // The first run's output is not checked; the second gets no input, so the 55.00 it
            // prints must come from state the first process saved.
            Calculator.StartProgram("41\n5 5 36\n");
            Assert.Contains("line 1: 55.00", Calculator.StartProgram(string.Empty));
        }
    }
}
