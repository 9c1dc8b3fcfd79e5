using System;
using System.Diagnostics;
using System.IO;
using System.IO.IsolatedStorage;
using Microsoft.Phone.Marketplace;
using obroren;
using PhoneHost;
using Xunit;

// The app keeps its state in statics (App.AppData, Application.Current), as on the phone.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace obroren.Tests
{
    public static class Calculator
    {
        /// <summary>
        /// Starts the app as the start program does, with no saved calculator state and the
        /// default settings (but keep screen on); paid sets the store stand-in's licence for the f and g keys.
        /// </summary>
        public static Phone Start(bool paid = false)
        {
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            if (store.FileExists("obrorenData")) store.DeleteFile("obrorenData");
            AppSettings settings = UserAppSettings.Settings;
            settings.DigitSeparators = 0;
            settings.NumberOfDigits = 0;
            settings.Keyclick = true;
            settings.Vibration = false;
            LicenseInformation.Paid = paid;
            var phone = new Phone();
            phone.Start();
            return phone;
        }

        /// <summary>
        /// Taps the keys, with the licence paid, on a freshly started app.
        /// </summary>
        public static Phone Keys(string keys)
        {
            Phone phone = Start(paid: true);
            phone.Do(keys);
            return phone;
        }

        /// <summary>
        /// Runs the start program in a process of its own, as a user does, and returns what it
        /// printed.
        /// </summary>
        public static string StartProgram(string input)
        {
            var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Phone.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            using (Process process = Process.Start(info))
            {
                process.StandardInput.Write(input);
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        /// <summary>
        /// What the stand-ins print while the action runs.
        /// </summary>
        public static string Printed(Action action)
        {
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        public static MainPage Display(this Phone phone)
        {
            return (MainPage)phone.Page;
        }
    }
}
