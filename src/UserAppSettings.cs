using WP7Contrib.Configuration; //WP7Contrib.Core.dll
using WP7Contrib.Configuration.IsolatedStorage;  //WP7Contrib.Services.UserSettings.dll
using System.IO.IsolatedStorage;

namespace obroren
{
    /// <summary>
    /// Holds one shared AppSettings instance for the whole app, created when the class is first
    /// used.
    /// </summary>
    public class UserAppSettings
    {
        private static AppSettings _appSettings = new AppSettings();

        public static AppSettings Settings
        {
            get { return _appSettings; }
        }
    }
}
