// Stand-in for the phone's shell (Microsoft.Phone.Shell): the application service with its
// lifetime events and state, and the application bar. The host raises the lifetime events and
// clicks the bar's items as the phone does.
using System;
using System.Collections.Generic;
using System.Windows.Markup;

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode
    {
        Enabled,
        Disabled
    }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
        internal ActivatedEventArgs(bool isApplicationInstancePreserved)
        {
            IsApplicationInstancePreserved = isApplicationInstancePreserved;
        }

        public bool IsApplicationInstancePreserved { get; private set; }
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
            State = new Dictionary<string, object>();
        }

        public static PhoneApplicationService Current { get; private set; }
        public IDictionary<string, object> State { get; private set; }
        public IdleDetectionMode UserIdleDetectionMode { get; set; }

        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;

        /// <summary>
        /// Host: the app is started from its tile.
        /// </summary>
        public void RaiseLaunching()
        {
            if (Launching != null) Launching(this, new LaunchingEventArgs());
        }

        /// <summary>
        /// Host: the user comes back to the app; preserved tells whether its process was kept.
        /// </summary>
        public void RaiseActivated(bool preserved)
        {
            if (Activated != null) Activated(this, new ActivatedEventArgs(preserved));
        }

        /// <summary>
        /// Host: the user leaves the app for another one.
        /// </summary>
        public void RaiseDeactivated()
        {
            if (Deactivated != null) Deactivated(this, new DeactivatedEventArgs());
        }

        /// <summary>
        /// Host: the app is closed (Back on its first page).
        /// </summary>
        public void RaiseClosing()
        {
            if (Closing != null) Closing(this, new ClosingEventArgs());
        }
    }

    [ContentProperty("Buttons")]
    public class ApplicationBar
    {
        public ApplicationBar()
        {
            Buttons = new List<ApplicationBarMenuItem>();
            MenuItems = new List<ApplicationBarMenuItem>();
        }

        public List<ApplicationBarMenuItem> Buttons { get; private set; }
        public List<ApplicationBarMenuItem> MenuItems { get; private set; }
    }

    public class ApplicationBarMenuItem
    {
        public string Text { get; set; }

        public event EventHandler Click;

        /// <summary>
        /// Host: a finger taps the item.
        /// </summary>
        public void PerformClick()
        {
            if (Click != null) Click(this, EventArgs.Empty);
        }
    }

    public class ApplicationBarIconButton : ApplicationBarMenuItem
    {
    }
}
