/*
 * Exposes one shared AppSettings instance, created once, through a static property.
 */
using System.IO.IsolatedStorage;

namespace obroren
{
    public class UserAppSettings
    {
        private static AppSettings _appSettings = new AppSettings();

        public static AppSettings Settings
        {
            get { return _appSettings; }
        }
    }
}
