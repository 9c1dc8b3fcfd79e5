/*
 * The main calculator page. It turns touches on the keypad grid into key presses or keypad slides,
 * sends key codes to a Processor and redraws the display from App.AppData. The manipulation
 * handlers share two fields: Started records the touched button, Delta sets the moved flag while
 * dragging, and Completed either processes the key or snaps the keypad, then resets both.
 * Orientation changes run a rotate transition and resize the layout for portrait or landscape.
 * Menu handlers lock the orientation and open the save, load and settings pages.
 */
using System;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Devices;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;


namespace obroren
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// The button whose Image was under the touch when the manipulation started. It stays null
        /// if the touch began elsewhere, and is cleared at the end of every manipulation.
        /// </summary>
        private Button _pressedButton;
        /// <summary>
        /// Set as soon as a drag moves the keypad, so the finishing touch counts as a slide and not
        /// a key press.
        /// </summary>
        private bool _keypadMoved;

        /// <summary>
        /// The orientation before the latest change. TransitionAnimation compares it with the new
        /// one to pick the rotation direction.
        /// </summary>
        Microsoft.Phone.Controls.PageOrientation lastOrientation = Microsoft.Phone.Controls.PageOrientation.PortraitUp;
        /// <summary>
        /// Receives the key code string taken from each pressed button's Tag.
        /// </summary>
        private Processor _processor = new Processor();

        public MainPage()
        {
            this.InitializeComponent();

            this.SupportedOrientations = SupportedPageOrientation.PortraitOrLandscape;
            this.OrientationChanged += MainPage_OrientationChanged;

            // Keep the screen on if the user setting is true
            if (UserAppSettings.Settings.KeepScreenOn == true)
            {
                PhoneApplicationService service = PhoneApplicationService.Current;
                service.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }
        }

        public string DisplayLine1
        {
            get { return textInput.Text; }
            set { textInput.Text = value; }
        }

        public string DisplayLine2
        {
            get { return textInfo.Text; }
            set { textInfo.Text = value; }
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // The click sound source is assigned only on the first arrival, not again when
            // returning from other pages.
            if (ClickSound.Source == null)
            {
                ClickSound.Source = new Uri("sounds/click.wav", UriKind.Relative);
            }

            // Runs on every arrival, including returns from the load and settings pages, so the
            // text matches App.AppData as it is now.
            RefreshControlValues();
        }

        private void OnManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            // Only a touch that starts on a button's Image content registers a press; the Image's
            // parent must be a Button.
            Image pressed = e.OriginalSource as Image;
            if (pressed != null)
            {
                Button b = pressed.Parent as Button;
                if (b != null)
                {
                    _pressedButton = b;
                }                     
            }
        }

        private void OnManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            // In landscape the keypad is fixed, so dragging is ignored.
            if (Orientation == Microsoft.Phone.Controls.PageOrientation.LandscapeLeft ||
                Orientation == Microsoft.Phone.Controls.PageOrientation.LandscapeRight)
                return;

            // Only pure translations move the keypad, and a delta with any scale component (a
            // pinch) is ignored.
            if (e.DeltaManipulation.Scale.X == 0 && e.DeltaManipulation.Scale.Y == 0)
            {
                Grid g = sender as Grid;
                TranslateTransform tt = g.RenderTransform as TranslateTransform;
                // The offset is clamped to the range 0 to the screen width. For example, on a 480
                // wide screen X at 460 plus a 40 drag gives 500, which is clamped to 480.
                double newXpos = tt.X + e.DeltaManipulation.Translation.X;

                if (newXpos > System.Windows.Application.Current.Host.Content.ActualWidth)
                {
                    newXpos = System.Windows.Application.Current.Host.Content.ActualWidth;
                }
                else if (newXpos < 0)
                {
                    newXpos = 0;
                }

                tt.X = newXpos;
                // Marks the gesture as a drag, so Completed won't press the key the finger started
                // on.
                _keypadMoved = true;
            }
        }

        private void OnManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            // A key is processed only if the touch started on a button and the keypad never moved.
            // Every other gesture, including a tap that missed all buttons, goes to the snapping
            // branch.
            if (_pressedButton != null && !_keypadMoved)
            {
                // The key code comes from the button's Tag, and a button without a string Tag does
                // nothing.
                string keyCode = _pressedButton.Tag as string;

                if (keyCode != null)
                {
                    // If its a trial version don't allow the user to navigate away via keypad buttons

                    App app = System.Windows.Application.Current as App;

                    if(app.IsTrial)
                    {
                        // In trial mode these two key codes open the purchase page, and the return
                        // skips feedback, processing and the refresh.
                        if(keyCode == "42" || keyCode == "43")
                        {
                            NavigationService.Navigate(new Uri("/Purchase.xaml", UriKind.Relative));
                            return;
                        }
                    }

                    // The order matters: feedback first, then the Processor changes the data, then
                    // the display is redrawn from that data.
                    PlayKeyPressFeedback();
                    _processor.ProcessKey(keyCode);
                    RefreshControlValues();
                }
            }
            else
            {
                // Snapping applies only in portrait, because the landscape keypad never slides.
                if (Orientation != Microsoft.Phone.Controls.PageOrientation.LandscapeLeft &&
                    Orientation != Microsoft.Phone.Controls.PageOrientation.LandscapeRight)
                {
                    Grid g = sender as Grid;

                    double xInertia = e.FinalVelocities.LinearVelocity.X / 10;
                    TranslateTransform tt = g.RenderTransform as TranslateTransform;
                    double newXpos = tt.X + xInertia;

                    // If there is enough touch inertia then assume that the user
                    // is trying to show/hide calculator and set the target position accordingly

                    if (e.FinalVelocities.LinearVelocity.X > 700)
                    {
                        newXpos = System.Windows.Application.Current.Host.Content.ActualWidth;
                    }
                    else if (e.FinalVelocities.LinearVelocity.X < -700)
                    {
                        newXpos = 0;
                    }
                    else if (tt.X < System.Windows.Application.Current.Host.Content.ActualWidth / 2)
                    {
                        // Without a flick faster than 700 either way, the keypad snaps by where it
                        // sits. On a 480 wide screen, X at 200 is below half (240) and goes to 0,
                        // while X at 300 goes to 480.
                        newXpos = 0;
                    }
                    else
                    {
                        newXpos = System.Windows.Application.Current.Host.Content.ActualWidth;
                    }

                    // The Pan storyboard animates the keypad transform from its current X to the
                    // chosen target.
                    PanAnimation.To = newXpos;
                    Pan.Begin();
                }
            }

            // Both fields are reset after either branch, ready for the next gesture.
            _pressedButton = null;
            _keypadMoved = false;
        }

        private void PlayKeyPressFeedback()
        {
            if (UserAppSettings.Settings.Keyclick == true)
            {
                // Stop and rewind before Play, so each quick press starts the click from its
                // beginning.
                ClickSound.Stop();
                ClickSound.Position = TimeSpan.FromMilliseconds(0);
                ClickSound.Play();
            }

            if (UserAppSettings.Settings.Vibration == true)
            {
                VibrateController vibrate = VibrateController.Default;
                vibrate.Start(TimeSpan.FromMilliseconds(7));
            }
        }

        private void MainPage_OrientationChanged(object sender, OrientationChangedEventArgs e)
        {
            // The transition runs first, using lastOrientation as the previous state, and then the
            // layout is resized.
            TransitionAnimation(e.Orientation);

            // LandscapeLeft and LandscapeRight both contain the Landscape flag bits, so either one
            // selects the landscape layout.
            if ((e.Orientation & Microsoft.Phone.Controls.PageOrientation.Landscape) != 0)
                SetupLandscapeView(e);
            else
                SetupPortraitView();
        }

        private void TransitionAnimation(Microsoft.Phone.Controls.PageOrientation newOrientation)
        {
            RotateTransition transition = new RotateTransition();

            // The direction depends on both the new and the previous orientation. For example,
            // PortraitUp to LandscapeRight rotates 90 degrees counterclockwise, while
            // LandscapeLeft to LandscapeRight rotates 180 degrees clockwise.
            switch (newOrientation)
            {
                case Microsoft.Phone.Controls.PageOrientation.Landscape:
                case Microsoft.Phone.Controls.PageOrientation.LandscapeRight:
                    if (lastOrientation == Microsoft.Phone.Controls.PageOrientation.PortraitUp)
                        transition.Mode = RotateTransitionMode.In90Counterclockwise;
                    else
                        transition.Mode = RotateTransitionMode.In180Clockwise;
                    break;

                case Microsoft.Phone.Controls.PageOrientation.LandscapeLeft:
                    if (lastOrientation == Microsoft.Phone.Controls.PageOrientation.LandscapeRight)
                        transition.Mode = RotateTransitionMode.In180Counterclockwise;
                    else
                        transition.Mode = RotateTransitionMode.In90Clockwise;
                    break;

                case Microsoft.Phone.Controls.PageOrientation.Portrait:
                case Microsoft.Phone.Controls.PageOrientation.PortraitUp:
                    if (lastOrientation == Microsoft.Phone.Controls.PageOrientation.LandscapeLeft)
                        transition.Mode = RotateTransitionMode.In90Counterclockwise;
                    else
                        transition.Mode = RotateTransitionMode.In90Clockwise;
                    break;

                // Other orientation values keep the transition's default mode.
                default:
                    break;
            };

            // The transition targets the page the root frame is showing now, taken from the
            // application's RootVisual.
            PhoneApplicationPage phoneApplicationPage =
                (PhoneApplicationPage)((PhoneApplicationFrame)System.Windows.Application.Current.RootVisual).Content;

            // Create the transition

            ITransition trans = transition.GetTransition(phoneApplicationPage);

            // Attach a handler to stop the transition after it completes

            trans.Completed += delegate
            {
                trans.Stop();
            };

            // Start the transition

            trans.Begin();

            // Stored after the transition starts, so the next change compares against this
            // orientation.
            lastOrientation = newOrientation;
        }

        private void SetupPortraitView()
        {
            // In portrait the keypad grid is 960 wide with a -480 left margin, and its pan
            // transform slides it between 0 and the screen width.
            LayoutRoot.Height = 765;
            LayoutRoot.Width = 480;
            LayoutRoot.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;

            TotalsGrid.Height = 252;
            TotalsGrid.Width = 480;    

            KeypadGrid.Height = 415;
            KeypadGrid.Width = 960;
            KeypadGrid.Margin = new Thickness(-480, 0, 0, 0);

            ButtonPanel.Visibility = Visibility.Visible;

            // Go through all of the buttons and change their Width and Height properties
            // to be appropriate values for portrait mode

            foreach(UIElement element in KeypadGrid.Children)
            {
                Button button = element as Button;

                if(button != null)
                {
                    button.Width = 88;

                    Image img = button.Content as Image;

                    // button25 is the one key given nearly double height, 201 against 98 for the
                    // others, and its image is sized to match.
                    if (button.Name != "button25")
                    {
                        button.Height = 98;

                        if(img != null)
                        {
                            img.Width = 88;
                            img.Height = 98;
                        }
                    }
                    else
                    {
                        button.Height = 201;

                        if(img != null)
                        {
                            img.Width = 88;
                            img.Height = 201;
                        }
                    }
                }
            }

            // Collapsing the landscape column puts the stack display back into column 0, bottom
            // right of row 2, spanning a single row.
            LandscapeColumn.Width = new GridLength(0);

            Grid.SetColumn(StackGrid, 0);
            StackGrid.VerticalAlignment = VerticalAlignment.Bottom;
            StackGrid.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            Grid.SetRow(StackGrid, 2);
            Grid.SetRowSpan(StackGrid, 1);
        }

        private void SetupLandscapeView(OrientationChangedEventArgs e)
        {
            // simulate show keypad
            TranslateTransform tt = KeypadGrid.RenderTransform as TranslateTransform;
            // X is forced to 0 first, because landscape blocks dragging and the keypad could
            // otherwise stay pushed aside.
            tt.X = 0;

            LayoutRoot.Height = 480;
            LayoutRoot.Width = 730;

            // The root is aligned left or right by the direction of the turn, and any other value
            // keeps the previous alignment.
            if (e.Orientation == Microsoft.Phone.Controls.PageOrientation.LandscapeRight)
            {
                LayoutRoot.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            }
            else if (e.Orientation == Microsoft.Phone.Controls.PageOrientation.LandscapeLeft)
            {
                LayoutRoot.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            }

            TotalsGrid.Height = 155;
            TotalsGrid.Width = 730;

            KeypadGrid.Height = 325;
            KeypadGrid.Width = 730;
            KeypadGrid.Margin = new Thickness(0);

            // The button panel is hidden in landscape, where the keypad cannot be slid.
            ButtonPanel.Visibility = Visibility.Collapsed;

            // Go through all of the buttons and change their Width and Height properties
            // to be appropriate values for landscape mode

            foreach (UIElement element in KeypadGrid.Children)
            {
                Button button = element as Button;

                if (button != null)
                {
                    button.Width = 67;

                    Image img = button.Content as Image;

                    if (button.Name != "button25")
                    {
                        button.Height = 77;

                        if (img != null)
                        {
                            img.Width = 67;
                            img.Height = 77;
                        }
                    }
                    else
                    {
                        // As in portrait, button25 gets nearly double height, 158 against 77.
                        button.Height = 158;

                        if (img != null)
                        {
                            img.Width = 67;
                            img.Height = 158;
                        }
                    }
                }
            }

            // A 250 wide column holds the stack display, which spans all three rows at the top
            // left of that column.
            LandscapeColumn.Width = new GridLength(250);

            Grid.SetColumn(StackGrid, 1);
            StackGrid.VerticalAlignment = VerticalAlignment.Top;
            StackGrid.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            Grid.SetRow(StackGrid, 0);
            Grid.SetRowSpan(StackGrid, 3);
        }


        public void RefreshControlValues()
        {
            // All text comes from App.AppData, and the Y, Z and T lines get fixed label prefixes.
            CalculatorData calcData = App.AppData;

            textInput.Text = calcData.GetDisplayLine1();
            textInfo.Text = calcData.GetDisplayLine2();
            textStatus.Text = calcData.GetStatusIndicators();
            textYValue.Text = "Y: " + calcData.GetYString();
            textZValue.Text = "Z: " + calcData.GetZString();
            textTValue.Text = "T: " + calcData.GetTString();
        }

        private void buttonSwitch_Click(object sender, RoutedEventArgs e)
        {
            PlayKeyPressFeedback();

            // Show or hide keypad on respective button click

            TranslateTransform tt = KeypadGrid.RenderTransform as TranslateTransform;

            // It acts only when the keypad rests at one end: at 0 it moves to the screen width,
            // and at the screen width it moves to 0. If X is in between, for example during a pan,
            // the tap gives only feedback.
            if (tt.X == System.Windows.Application.Current.Host.Content.ActualWidth || tt.X == 0)
            {
                double targetX = System.Windows.Application.Current.Host.Content.ActualWidth;

                if (tt.X > 0)
                    targetX = 0;

                PanAnimation.To = targetX;
                Pan.Begin();
            }
        }

        private void About_Click(object sender, EventArgs e)
        {
            MessageBox.Show("12C Financial Calculator\nVersion 1.0.0\nExample Software Ltd\nJane Doe\njane.doe@mail.example\nAll rights reserved");
        }

        private void LockScreen_Click(object sender, EventArgs e)
        {
            ApplicationBarMenuItem menuItem = sender as ApplicationBarMenuItem;

            if (menuItem != null)
            {
                // The menu item's own text holds the lock state. Locking restricts
                // SupportedOrientations to the current portrait or landscape family and flips the
                // text.
                if (menuItem.Text == "Lock screen")
                {
                    if (Orientation == Microsoft.Phone.Controls.PageOrientation.LandscapeLeft || Orientation == Microsoft.Phone.Controls.PageOrientation.LandscapeRight)
                        SupportedOrientations = Microsoft.Phone.Controls.SupportedPageOrientation.Landscape;
                    else
                        SupportedOrientations = Microsoft.Phone.Controls.SupportedPageOrientation.Portrait;

                    menuItem.Text = "Unlock screen";

                }
                else if (menuItem.Text == "Unlock screen")
                {
                    // Unlocking allows both orientations again and restores the text that the next
                    // click compares against.
                    SupportedOrientations = Microsoft.Phone.Controls.SupportedPageOrientation.PortraitOrLandscape;
                    menuItem.Text = "Lock screen";

                }
            }
        }

        private void SaveProgram_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/SaveProgram.xaml", UriKind.Relative));
        }

        private void LoadProgram_Click(object sender, EventArgs e)
        {
            // The load page navigates back after a successful load, and OnNavigatedTo then
            // refreshes the display.
            NavigationService.Navigate(new Uri("/LoadProgram.xaml", UriKind.Relative));
        }

        private void Settings_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/UserSettings.xaml", UriKind.Relative));
        }
    }
}
