using System.IO.IsolatedStorage;
using Microsoft.Phone.Marketplace;
using obroren;
using PhoneHost;
using Xunit;

// The app keeps its state in statics (App.AppData, Application.Current), as on the phone.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace obroren.Tests
{
    /// <summary>
    /// Starts the app as the start program does, with no saved calculator state; paid sets the
    /// store stand-in's licence for the f and g keys.
    /// </summary>
    public static class Calculator
    {
        public static Phone Start(bool paid = false)
        {
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            if (store.FileExists("obrorenData")) store.DeleteFile("obrorenData");
            LicenseInformation.Paid = paid;
            var phone = new Phone();
            phone.Start();
            return phone;
        }

        public static MainPage Main(this Phone phone)
        {
            return (MainPage)phone.Page;
        }
    }
}
