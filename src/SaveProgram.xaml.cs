/*
 * Page that saves the program in memory to a file in isolated storage. The page is left only after
 * the file has been written; a failure shows a message and keeps the page open.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.IO;
using System.IO.IsolatedStorage;

namespace obroren
{
    public partial class SaveProgram : PhoneApplicationPage
    {
        public SaveProgram()
        {
            InitializeComponent();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            string filename = tbFileName.Text;
            // ".pro" is added only when the name lacks it anywhere, so "loan" becomes "loan.pro"
            // while "loan.pro" stays unchanged.
            if (!filename.Contains(".pro")) filename += ".pro";
            try
            {
                IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForApplication();
                // Creates the folder on first use, since the file cannot be created without it.
                if (!isoStore.DirectoryExists("obroren")) isoStore.CreateDirectory("obroren");
                // FileMode.Create replaces a file with the same name.
                using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(
                    "obroren/" + filename, FileMode.Create, isoStore))
                {
                    using (StreamWriter writer = new StreamWriter(stream))
                    {
                        // Each program step is written as one text line.
                        foreach (string program_line in App.AppData._program)
                        {
                            writer.WriteLine(program_line);
                        }
                    }
                }
                // Only a successful write leaves the page; a failure keeps the user on it and
                // says so.
                this.NavigationService.GoBack();
            }
            catch
            {
                MessageBox.Show("Failed to save the program!", "Error", MessageBoxButton.OK);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.NavigationService.GoBack();
        }
    }

}
