/*
 * A page that lists the files in the "obroren" folder of the app's isolated storage and loads the
 * chosen one as the calculator program. The constructor fills the list box with one item per file
 * name. Load reads the selected file line by line into a new array, hands it to App.AppData and
 * navigates back. Any exception while opening or reading shows an error message and keeps the user
 * on this page. Cancel just navigates back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using System.IO.IsolatedStorage;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace obroren
{
    public partial class LoadProgram : PhoneApplicationPage
    {
        public LoadProgram()
        {
            InitializeComponent();

            lbPrograms.Items.Clear();

            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();

            if (store.DirectoryExists("obroren"))
            {
                // GetFileNames returns bare names without the folder, so btnLoad_Click adds the
                // "obroren/" prefix again before opening.
                foreach (String fileName in store.GetFileNames("obroren/*"))
                {
                    ListBoxItem item = new ListBoxItem();
                    item.Content = fileName;
                    item.FontSize = 38;
                    item.Padding = new Thickness(5, 10, 0, 0);
                    lbPrograms.Items.Add(item);
                }
            }
        }

        private void btnLoad_Click(object sender, RoutedEventArgs e)
        {
            String fileName = string.Empty;

            if (lbPrograms.SelectedItem != null)
            {
                ListBoxItem selectedItem = lbPrograms.SelectedItem as ListBoxItem;

                if(selectedItem != null)
                    fileName = selectedItem.Content.ToString();
            }

            // An empty name means nothing is selected or the selection is not a ListBoxItem, so
            // nothing happens.
            if (fileName != string.Empty)
            {
                IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();

                try
                {
                    using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream("obroren/" + fileName, System.IO.FileMode.Open, store))
                    {

                        using (System.IO.StreamReader reader = new System.IO.StreamReader(stream))
                        {
                            // Exactly 100 lines are read. ReadLine returns null past the end of
                            // the stream, so a shorter file leaves null entries at the end of the
                            // array.
                            String[] newProgramArray = new String[100];

                            for (int i = 0; i < newProgramArray.Length; i++)
                            {
                                newProgramArray[i] = reader.ReadLine();
                            }

                            App.AppData.SetProgramArray(newProgramArray);
                        }
                    }

                    // Runs only after a successful read, because an exception above jumps to the
                    // catch and the page stays open.
                    this.NavigationService.GoBack();
                }
                catch
                {
                    MessageBox.Show("Failed to load the program!", "Error", MessageBoxButton.OK);
                }
            }

        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.NavigationService.GoBack();
        }
    }
}
