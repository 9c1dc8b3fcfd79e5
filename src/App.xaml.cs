using System;
using System.Diagnostics;
using System.Resources;
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Marketplace;

namespace obroren
{
	public partial class App : Application
	{
	    /// <summary>
	    /// Key under which the calculator state is stored both in the transient page state and in
	    /// the persisted file, so both paths read and write the same name.
	    /// </summary>
	    private const string _dataFile = "obrorenData";
		/// <summary>
		/// Shared by every page and key command; Launching, Activated and
		/// DeserializeApplicationData replace the instance, so callers must re-read AppData rather
		/// than keep a reference.
		/// </summary>
		private static CalculatorData _data = new CalculatorData();
		public static CalculatorData AppData
		{
			get
			{
				return _data;
			}
		}

		private static LicenseInformation _licenseInfo = new LicenseInformation();
		/// <summary>
		/// Starts as true so the app behaves as a trial until CheckLicense has run at least once.
		/// </summary>
		private static bool _isTrial = true;
		public bool IsTrial
		{
			get
			{
				return _isTrial;
			}
		}

		/// <summary>
		/// Provides easy access to the root frame of the Phone Application.
		/// </summary>
		/// <returns>The root frame of the Phone Application.</returns>
		public PhoneApplicationFrame RootFrame { get; private set; }

		/// <summary>
		/// Constructor for the Application object.
		/// </summary>
		public App()
		{
			// Global handler for uncaught exceptions. 
			UnhandledException += Application_UnhandledException;

			// Standard Silverlight initialization
			InitializeComponent();

			// Phone-specific initialization
			InitializePhoneApplication();

			// Show graphics profiling information while debugging.
			if (Debugger.IsAttached)
			{
				// Display the current frame rate counters.
				Application.Current.Host.Settings.EnableFrameRateCounter = true;

				// Prevent the screen from turning off while under the debugger by disabling
				// the application's idle detection.
				// Caution:- Use this under debug mode only. Application that disables user idle detection will continue to run
				// and consume battery power when the user is not using the phone.
				PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
			}
		}

		private void Application_Launching(object sender, LaunchingEventArgs e)
		{
            // The license is read before the state, so IsTrial is set even when loading the saved
            // data fails.
            CheckLicense();
		    try
		    {
                DeserializeApplicationData();
		    }
		    catch (Exception)
		    {
                // Any failure while reading the saved file falls back to a fresh calculator
                // instead of stopping the launch.
                _data = new CalculatorData();
		    }
		}

		private void Application_Activated(object sender, ActivatedEventArgs e)
		{
            // The license is read again on every return, since it can change while the app is in
            // the background.
            CheckLicense();
			// When the process was kept alive the in-memory state is still complete, so nothing is
			// restored.
			if (e.IsApplicationInstancePreserved)
			{
				return;
			}
			if (PhoneApplicationService.Current.State.ContainsKey(_dataFile))
			{
				// The "as" cast yields null if the stored object is not a CalculatorData;
				// Deactivated and Closing then skip saving while AppData is null.
				_data = PhoneApplicationService.Current.State[_dataFile] as CalculatorData;
			}
		}

		private void Application_Deactivated(object sender, DeactivatedEventArgs e)
		{
            if (AppData != null)
            {
                // Saved in two places: the transient state for a quick resume and the file in case
                // the app is never resumed.
                PhoneApplicationService.Current.State[_dataFile] = AppData;
                SerializeApplicationData();
            }
		}

		private void Application_Closing(object sender, ClosingEventArgs e)
		{
		    if(AppData != null)
		    {
                SerializeApplicationData();
		    }
		}

	    // Code to execute if a navigation fails
		private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
		{
			if (Debugger.IsAttached)
			{
				// A navigation has failed; break into the debugger
				Debugger.Break();
			}
		}

		// Code to execute on Unhandled Exceptions
		private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
		{
			if (Debugger.IsAttached)
			{
				// An unhandled exception has occurred; break into the debugger
				Debugger.Break();
			}
		}

		#region Phone application initialization

		// Avoid double-initialization
		private bool phoneApplicationInitialized=false;

		// Do not add any additional code to this method
		private void InitializePhoneApplication()
		{
			if (phoneApplicationInitialized)
			{
				return;
			}

		    // Create the frame but don't set it as RootVisual yet; this allows the splash
		    // screen to remain active until the application is ready to render.
		    RootFrame = new TransitionFrame();
		    RootFrame.Navigated += CompleteInitializePhoneApplication;
		    RootFrame.NavigationFailed += RootFrame_NavigationFailed;

		    // Ensure we don't initialize again
		    phoneApplicationInitialized = true;
		}

		private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
		{
			// Set the root visual to allow the application to render
			if (RootVisual != RootFrame)
			{
				RootVisual = RootFrame;
			}

		    // Remove this handler since it is no longer needed
		    RootFrame.Navigated -= CompleteInitializePhoneApplication;
		}

	    private static void SerializeApplicationData()
        {
            // SaveStringBuildersString has to run before the write, because the StringBuilder
            // fields are only stored through their string copies.
            if (AppData != null)
            {
                AppData.SaveStringBuildersString();
                ApplicationHelper.Write(AppData, _dataFile);
            }
        }
        
        private static void DeserializeApplicationData()
        {
            if (AppData != null)
            {
                // This replaces _data, so the following line works on the instance that was just
                // read, not on the default one.
                _data = ApplicationHelper.Read<CalculatorData>(_dataFile);
                // Rebuilds the StringBuilders from the strings that were saved with the data.
                AppData.LoadStringBuildersString();

            }
        }


        private void CheckLicense()
        {
            _isTrial = _licenseInfo.IsTrial();
        }

		#endregion
	}
}
