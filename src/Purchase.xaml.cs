/*
 * Page offering the purchase: the purchase button opens the marketplace details through a task,
 * and cancel returns to the previous page.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;

namespace obroren
{
    public partial class Purchase : PhoneApplicationPage
    {
        /// <summary>
        /// One task instance is kept and reused on every press of the purchase button.
        /// </summary>
        MarketplaceDetailTask _marketPlaceDetailTask = new MarketplaceDetailTask();

        public Purchase()
        {
            InitializeComponent();
        }

        private void btnPurchase_Click(object sender, RoutedEventArgs e)
        {
            _marketPlaceDetailTask.Show();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.NavigationService.GoBack();
        }
    }
}
