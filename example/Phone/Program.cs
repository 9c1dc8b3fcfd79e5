// The start: plays the phone for the calculator app. It starts the App as the phone does, then
// reads one command a line from standard input and, after each, prints the current page's screen.
// At the end of input (or Back on the first page) the app is closed. The commands are in README.md.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using obroren;

namespace PhoneHost
{
    public class Phone
    {
        private readonly DispatcherSynchronizationContext _uiThread = new DispatcherSynchronizationContext();

        public App App { get; private set; }

        public PhoneApplicationPage Page
        {
            get { return (PhoneApplicationPage)App.RootFrame.Content; }
        }

        public static void Main()
        {
            var phone = new Phone();
            phone.Start();
            Console.WriteLine(phone.Screen());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    if (!phone.Do(line)) break;
                }
                catch (Exception e)
                {
                    // A command that names nothing on this page; the app goes on.
                    Console.WriteLine("cannot " + line + ": " + e.Message);
                }
                Console.WriteLine(phone.Screen());
            }
            phone.Close();
        }

        /// <summary>
        /// What the phone does when the app's tile is tapped.
        /// </summary>
        public void Start()
        {
            SynchronizationContext.SetSynchronizationContext(_uiThread);
            App = new App();
            PhoneApplicationService.Current.RaiseLaunching();
            App.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        public void Close()
        {
            PhoneApplicationService.Current.RaiseClosing();
        }

        /// <summary>
        /// Carries out one command line; false when it closed the app.
        /// </summary>
        public bool Do(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            string rest = line.Trim().Substring(words[0].Length).Trim();
            switch (words[0])
            {
                case "tap": Find<Button>(b => b.Name == rest || rest.Equals(b.Content as string)).PerformClick(); break;
                case "menu": Page.ApplicationBar.MenuItems.Concat(Page.ApplicationBar.Buttons).First(i => i.Text == rest).PerformClick(); break;
                case "type": ((TextBox)Page.FindName(words[1])).Text = words.Length > 2 ? words[2] : string.Empty; break;
                case "check": ((CheckBox)Page.FindName(words[1])).IsChecked = words[2] == "on"; break;
                case "pick": ((Selector)Page.FindName(words[1])).SelectedIndex = int.Parse(words[2]); break;
                case "drag": Drag(double.Parse(words[1]), 0); break;
                case "flick": Drag(0, double.Parse(words[1])); break;
                case "rotate": Page.Rotate((PageOrientation)Enum.Parse(typeof(PageOrientation), words[1])); break;
                case "deactivate": PhoneApplicationService.Current.RaiseDeactivated(); break;
                case "activate": PhoneApplicationService.Current.RaiseActivated(false); break;
                case "back":
                    if (!App.RootFrame.CanGoBack) return false;
                    App.RootFrame.GoBack();
                    break;
                default:
                    foreach (string key in line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        Tap(key);
                        Idle();
                    }
                    break;
            }
            Idle();
            return true;
        }

        /// <summary>
        /// Lets the UI thread run what a running program hands back to it, until the program has
        /// stopped or the condition holds.
        /// </summary>
        public void Idle(Func<bool> until = null)
        {
            _uiThread.RunUntilIdle(until);
        }

        /// <summary>
        /// A finger taps a key: a touch that starts on the key's image and ends without moving.
        /// </summary>
        public void Tap(string keyCode)
        {
            Image image = (Image)Find<Button>(b => keyCode.Equals(b.Tag)).Content;
            image.RaiseManipulationStarted();
            image.RaiseManipulationCompleted(new Point());
        }

        /// <summary>
        /// A finger moves the keypad by dx, starting beside the keys, and leaves at velocity vx.
        /// </summary>
        public void Drag(double dx, double vx)
        {
            UIElement keypad = (UIElement)Page.FindName("KeypadGrid");
            keypad.RaiseManipulationStarted();
            if (dx != 0) keypad.RaiseManipulationDelta(new Point(dx, 0));
            keypad.RaiseManipulationCompleted(new Point(vx, 0));
        }

        public string Screen()
        {
            var screen = new List<string>();
            PhoneApplicationPage page = Page;
            if (page is MainPage)
            {
                var keypad = (TranslateTransform)((UIElement)page.FindName("KeypadGrid")).RenderTransform;
                screen.Add("== MainPage, " + page.Orientation + ", keypad offset " + keypad.X);
                screen.Add("status: " + Text("textStatus"));
                screen.Add("line 1: " + Text("textInput"));
                screen.Add("line 2: " + Text("textInfo"));
                screen.Add(Text("textYValue") + "   " + Text("textZValue") + "   " + Text("textTValue"));
            }
            else
            {
                screen.Add("== " + Text("PageTitle"));
                foreach (object element in Walk(page.Content).Skip(1))
                {
                    string shown = Show(element);
                    if (shown != null) screen.Add(shown);
                }
            }
            if (page.ApplicationBar != null)
            {
                screen.Add("menu: " + string.Join(" | ", page.ApplicationBar.Buttons.Concat(page.ApplicationBar.MenuItems).Select(i => i.Text)));
            }
            return string.Join(Environment.NewLine, screen);
        }

        private string Text(string name)
        {
            return ((TextBlock)Page.FindName(name)).Text;
        }

        private static string Show(object element)
        {
            if (element is TextBlock && ((TextBlock)element).Name != "PageTitle") return ((TextBlock)element).Text;
            if (element is TextBox) return ((TextBox)element).Name + ": [" + ((TextBox)element).Text + "]";
            if (element is CheckBox) return (((CheckBox)element).IsChecked == true ? "[x] " : "[ ] ") + ((CheckBox)element).Content;
            if (element is Button) return "<" + ((Button)element).Content + ">";
            Selector selector = element as Selector;
            if (selector == null) return null;
            IEnumerable<string> items = selector.Items.Select((item, i) =>
            {
                object content = item is ContentControl ? ((ContentControl)item).Content : item;
                return i == selector.SelectedIndex ? "*" + content + "*" : content.ToString();
            });
            return selector.Name + ": " + string.Join(" | ", items);
        }

        private T Find<T>(Func<T, bool> match) where T : class
        {
            return Walk(Page.Content).OfType<T>().First(match);
        }

        private static IEnumerable<object> Walk(object element)
        {
            yield return element;
            IEnumerable<object> children = element is Panel ? ((Panel)element).Children
                : element is ContentControl ? new[] { ((ContentControl)element).Content }
                : Enumerable.Empty<object>();
            foreach (object child in children.Where(c => c != null))
            {
                foreach (object descendant in Walk(child)) yield return descendant;
            }
        }
    }
}
