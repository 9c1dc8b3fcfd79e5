// Stand-in for the phone's page navigation (System.Windows.Navigation): the page's way to its frame.
namespace System.Windows.Navigation
{
    public class NavigationService
    {
        private readonly Microsoft.Phone.Controls.PhoneApplicationFrame _frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame)
        {
            _frame = frame;
        }

        /// <summary>
        /// The new page is shown before this returns, whereas the phone's navigation finishes
        /// later.
        /// </summary>
        public bool Navigate(Uri source)
        {
            return _frame.Navigate(source);
        }

        public void GoBack()
        {
            _frame.GoBack();
        }
    }

    public class NavigationEventArgs : EventArgs
    {
    }

    public delegate void NavigatedEventHandler(object sender, NavigationEventArgs e);

    public class NavigationFailedEventArgs : EventArgs
    {
    }

    public delegate void NavigationFailedEventHandler(object sender, NavigationFailedEventArgs e);
}
