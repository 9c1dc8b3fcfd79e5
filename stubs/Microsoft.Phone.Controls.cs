// Stand-in for the phone's page frame, pages, orientation and rotate transition
// (Microsoft.Phone.Controls, with the toolkit's TransitionFrame, RotateTransition and ListPicker).
// The frame creates the page that the XAML named in the address declares; the host turns the
// page with Rotate, as the phone does when it is turned.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone.Controls
{
    [Flags]
    public enum PageOrientation
    {
        None = 0,
        Portrait = 1,
        Landscape = 2,
        PortraitUp = 5,
        PortraitDown = 9,
        LandscapeLeft = 18,
        LandscapeRight = 34
    }

    public enum SupportedPageOrientation
    {
        Portrait = 1,
        Landscape = 2,
        PortraitOrLandscape = 3
    }

    public class OrientationChangedEventArgs : EventArgs
    {
        internal OrientationChangedEventArgs(PageOrientation orientation)
        {
            Orientation = orientation;
        }

        public PageOrientation Orientation { get; private set; }
    }

    public class PhoneApplicationPage : ContentControl
    {
        public PhoneApplicationPage()
        {
            Orientation = PageOrientation.PortraitUp;
            SupportedOrientations = SupportedPageOrientation.Portrait;
        }

        public NavigationService NavigationService { get; internal set; }
        public PageOrientation Orientation { get; set; }
        public SupportedPageOrientation SupportedOrientations { get; set; }
        public ApplicationBar ApplicationBar { get; set; }

        public event EventHandler<OrientationChangedEventArgs> OrientationChanged;

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        /// <summary>
        /// Host: the phone is turned. The page turns only to an orientation it supports.
        /// </summary>
        public void Rotate(PageOrientation orientation)
        {
            if (((int)orientation & (int)SupportedOrientations) == 0 || orientation == Orientation) return;
            Orientation = orientation;
            if (OrientationChanged != null) OrientationChanged(this, new OrientationChangedEventArgs(orientation));
        }
    }

    public class PhoneApplicationFrame : ContentControl
    {
        private readonly Stack<PhoneApplicationPage> _backStack = new Stack<PhoneApplicationPage>();

        public event NavigatedEventHandler Navigated;
        public event NavigationFailedEventHandler NavigationFailed;

        public bool CanGoBack
        {
            get { return _backStack.Count > 0; }
        }

        /// <summary>
        /// Opens "/Name.xaml": a new instance of the page that XAML declares.
        /// </summary>
        public bool Navigate(Uri source)
        {
            PhoneApplicationPage page;
            try
            {
                page = XamlLoader.CreatePage(source);
            }
            catch (Exception)
            {
                if (NavigationFailed != null) NavigationFailed(this, new NavigationFailedEventArgs());
                throw;
            }

            PhoneApplicationPage current = Content as PhoneApplicationPage;
            if (current != null) _backStack.Push(current);
            Show(page);
            return true;
        }

        /// <summary>
        /// Returns to the previous page instance.
        /// </summary>
        public void GoBack()
        {
            Show(_backStack.Pop());
        }

        private void Show(PhoneApplicationPage page)
        {
            Content = page;
            page.Parent = this;
            if (page.NavigationService == null) page.NavigationService = new NavigationService(this);
            var args = new NavigationEventArgs();
            page.OnNavigatedTo(args);
            if (Navigated != null) Navigated(this, args);
        }
    }

    public class TransitionFrame : PhoneApplicationFrame
    {
    }

    public interface ITransition
    {
        event EventHandler Completed;
        void Begin();
        void Stop();
    }

    public enum RotateTransitionMode
    {
        In90Clockwise,
        In90Counterclockwise,
        In180Clockwise,
        In180Counterclockwise
    }

    public class RotateTransition
    {
        public RotateTransitionMode Mode { get; set; }

        public ITransition GetTransition(UIElement element)
        {
            return new Transition();
        }

        /// <summary>
        /// Nothing is drawn, so the turn is over as soon as it begins.
        /// </summary>
        private class Transition : ITransition
        {
            public event EventHandler Completed;

            public void Begin()
            {
                if (Completed != null) Completed(this, EventArgs.Empty);
            }

            public void Stop()
            {
            }
        }
    }

    public class ListPicker : Selector
    {
        public ListPicker()
        {
            SelectedIndex = 0;
        }
    }
}
