/*
 * Checks the calculator's key handling end to end: each case taps a space-separated string of key
 * numbers on MainPage's keypad and compares the texts on the page's display lines. Every call of
 * Keys or Shows goes through Calculator.Keys, which starts a fresh app with the licence paid, the
 * saved state file deleted and the settings reset, so no case sees another's results. Tests that
 * keep the returned Phone and call Do again continue on the same app, and so check state carried
 * from one key to the next. App.AppData is read directly where the display rounds away what a test
 * needs.
 */
using System.Globalization;
using PhoneHost;
using Xunit;

namespace obroren.Tests
{
    /// <summary>
    /// The calculator keys, tapped on MainPage's keypad with the licence paid.
    /// </summary>
    public class KeyTests
    {
        /// <summary>
        /// Returns the Phone after the keys, so a test can tap more or read lines other than the
        /// main one.
        /// </summary>
        private static Phone Keys(string keys)
        {
            return Calculator.Keys(keys);
        }

        /// <summary>
        /// Reads only textInput, the main line; Display casts the current page to MainPage, so this
        /// fails with a cast error if the keys left another page open.
        /// </summary>
        private static void Shows(string expected, string keys)
        {
            Assert.Equal(expected, Keys(keys).Display().textInput.Text);
        }

        [Fact]
        public void NumberEntry()
        {
            // The expectations show the default format, two decimals with thousands grouped as in
            // 1,500.00, and the exponent form, a seven-digit mantissa, spaces and a two-digit
            // exponent.
            Shows("123.45", "1 2 3 48 4 5");
            Shows("1,500.00", "1 48 5 26 3 36");
            Shows("12", "1 2 3 35");
            Shows("-5.00", "5 16 36");
            Shows("0.6667", "2 36 3 10 42 4");
            Shows("1.234567     06", "1 2 3 4 5 6 7 36 42 48");
            Shows("1.000000     30", "1 26 3 0 36");
            Shows("1.00", "1 26 36");
        }

        [Fact]
        public void CommaCultureReadsEntriesAndDates()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // de-DE writes a comma as its decimal mark, yet the expected texts keep the point, so
            // these cases check that entries and dates are read and shown the same under such a
            // culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Shows("1.50", "1 48 5 36");
                Shows("1,31,2026   6", "1 48 0 1 2 0 2 6 36 3 0 43 16");
            }
            finally
            {
                // Restored in finally so a failing assertion does not leave de-DE set for later
                // code on this thread.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ArithmeticAndStack()
        {
            Shows("2.50", "1 0 36 4 10");
            Shows("4.00", "1 6 43 21");
            Shows("8.00", "2 36 3 21");
            Shows("0.25", "4 22");
            Shows("3.00", "3 36 4 33");
            Shows("24.00", "4 43 3");
            Shows("5.00", "4 36 5 40 43 36");
        }

        [Fact]
        public void DivisionByZeroShowsErrorZero()
        {
            MainPage page = Keys("1 0 36 0 10").Display();
            Assert.Equal("Error 0", page.textInput.Text);
            Assert.Equal("X = 0", page.textInfo.Text);
        }

        [Fact]
        public void Percentages()
        {
            Shows("30.00", "2 0 0 36 1 5 25");
            Shows("25.00", "2 0 0 36 5 0 23");
            Shows("50.00", "2 0 0 36 3 0 0 24");
        }

        [Fact]
        public void StorageRegisters()
        {
            Shows("7.00", "7 44 3 35 45 3");
            Shows("9.00", "7 44 48 3 2 44 40 48 3 35 45 48 3");
            Shows("3.50", "7 44 1 2 44 10 1 45 1");
        }

        [Fact]
        public void StoreDivideByZeroKeepsTheRegister()
        {
            // The next Do continues on the same phone, so the recall reads the register as the
            // failed step left it, still 5.00.
            Phone phone = Keys("5 44 1 0 44 10 1");
            Assert.Equal("Error 0", phone.Display().textInput.Text);
            phone.Do("35 45 1");
            Assert.Equal("5.00", phone.Display().textInput.Text);
        }

        [Fact]
        public void TimeValueOfMoney()
        {
            Shows("-599.55", "3 6 0 11 48 5 12 1 0 0 0 0 0 13 14");
            Shows("360.00", "3 0 43 11");
            Shows("30.00", "3 6 0 11 5 0 45 43 11");
            Shows("6.00", "6 43 12 5 0 45 43 12");
            Phone phone = Keys("43 7");
            Assert.Contains("BEG", phone.Display().textStatus.Text);
        }

        [Fact]
        public void Amortization()
        {
            MainPage page = Keys("1 12 1 0 0 0 13 1 0 0 16 14 1 42 11").Display();
            Assert.Equal("-10.00", page.textInput.Text);
            Assert.Equal("Y: -90.00", page.textYValue.Text);
        }

        [Fact]
        public void CashFlows()
        {
            Shows("10.00", "1 0 0 0 16 43 13 1 1 0 0 43 14 42 15");
            Shows("47.62", "1 0 0 0 16 43 13 1 1 0 0 43 14 5 12 42 13");
        }

        [Fact]
        public void Bonds()
        {
            MainPage page = Keys("4 48 7 5 12 6 48 7 5 14 4 48 2 8 2 0 0 4 36 6 48 0 4 2 0 1 8 42 21").Display();
            Assert.Equal("120.38", page.textInput.Text);
            Assert.Equal("Y: 2.69", page.textYValue.Text);
            page = Keys("6 12 5 14 1 48 1 5 2 0 2 1 36 2 48 2 9 2 0 2 4 42 21").Display();
            Assert.Equal("97.19", page.textInput.Text);
            Assert.Equal("Y: 1.90", page.textYValue.Text);
        }

        [Fact]
        public void Depreciation()
        {
            Shows("8,400.00", "5 0 0 0 0 13 8 0 0 0 15 5 11 1 42 23");
            Shows("14,000.00", "5 0 0 0 0 13 8 0 0 0 15 5 11 1 42 24");
        }

        [Fact]
        public void Dates()
        {
            Shows("59.00", "1 48 0 1 2 0 2 6 36 3 48 0 1 2 0 2 6 43 26");
            Phone phone = Keys("43 4");
            Assert.Contains("D.MY", phone.Display().textStatus.Text);
        }

        [Fact]
        public void Statistics()
        {
            MainPage page = Keys("2 36 1 49 4 36 2 49 6 36 3 49 43 0").Display();
            Assert.Equal("2.00", page.textInput.Text);
            Assert.Equal("Y: 4.00", page.textYValue.Text);
        }

        [Fact]
        public void Clearing()
        {
            Shows("0.00", "5 44 1 41 45 1");
            Shows("0.00", "5 11 42 34 45 11");
            Shows("0.00", "5 49 42 32 45 1");
            Shows("0.00", "5 44 1 42 35 45 1");
        }

        [Fact]
        public void AKeyAfterAnErrorOnlyClearsIt()
        {
            // After the division error one more key only clears it: the main line returns to 0.00
            // while Y still holds the 10.00 entered first, so the key's digit is not entered.
            Phone phone = Keys("1 0 36 0 10 5");
            Assert.Equal("0.00", phone.Display().textInput.Text);
            Assert.Equal("Y: 10.00", phone.Display().textYValue.Text);
        }

        [Fact]
        public void IrrLeavesTheRateAsOtherKeysReadIt()
        {
            Phone phone = Keys("1 0 0 0 16 43 13 1 1 0 0 43 14 42 15");
            Assert.Equal("10.00", phone.Display().textInput.Text);
            phone.Do("45 12");
            Assert.Equal("10.00", phone.Display().textInput.Text);
            phone.Do("42 13");
            // Compared to six decimal places, since AppData holds the unrounded double rather than
            // the rounded text on the display.
            Assert.Equal(0, App.AppData.XRegisterValue, 6);
            phone.Do("42 15");
            Assert.Equal("10.00", phone.Display().textInput.Text);
        }

        [Fact]
        public void AmortizationInBeginModePaysTheFirstPaymentToPrincipalOnce()
        {
            Phone phone = Keys("43 7 1 12 1 0 0 0 13 1 0 0 16 14 1 42 11");
            Assert.Equal("0.00", phone.Display().textInput.Text);
            Assert.Equal("Y: -100.00", phone.Display().textYValue.Text);
            // AppData is the static state the app keeps, so the test can check the balance the
            // amortization left, which the display does not show.
            Assert.Equal(900, App.AppData.PresentValue);
            // Amortizing once more on the same phone must not repeat the begin-mode payment, so
            // the second period's figures differ from the first's.
            phone.Do("1 42 11");
            Assert.Equal("-9.00", phone.Display().textInput.Text);
            Assert.Equal("Y: -91.00", phone.Display().textYValue.Text);
        }

        [Fact]
        public void TheTwentiethCashFlowKeepsItsCount()
        {
            Phone phone = Keys("1 9 11 5 43 14 3 43 15");
            Assert.Equal("3.00", phone.Display().textInput.Text);
            phone.Do("45 43 15");
            Assert.Equal("N(20) = 3", phone.Display().textInfo.Text);
        }

        [Fact]
        public void ExchangeKeepsTheOldXWhenStackLiftIsOff()
        {
            MainPage page = Keys("1 36 2 36 34").Display();
            Assert.Equal("2.00", page.textInput.Text);
            Assert.Equal("Y: 2.00", page.textYValue.Text);
            Assert.Equal("Z: 1.00", page.textZValue.Text);
        }

        [Fact]
        public void ClearingTheRegistersForgetsTheStatisticsPairs()
        {
            Shows("40.00", "2 36 1 49 4 36 2 49 6 36 3 49 41 1 0 36 1 49 2 0 36 2 49 3 0 36 3 49 4 43 2");
        }

        [Fact]
        public void BondWithADecemberCoupon()
        {
            MainPage page = Keys("5 12 6 14 9 48 1 5 2 0 0 4 36 6 48 1 5 2 0 1 0 42 21").Display();
            Assert.Equal("104.93", page.textInput.Text);
            Assert.Equal("Y: 1.51", page.textYValue.Text);
        }

        [Fact]
        public void AnErrorClearsThePendingPrefixFromTheStatus()
        {
            // Each Keys call here starts a fresh app, so the second error is not a leftover of the
            // first; both check that a pending prefix, STO or g, leaves the status line once the
            // error shows.
            MainPage page = Keys("0 44 10 1").Display();
            Assert.Equal("Error 0", page.textInput.Text);
            Assert.DoesNotContain("STO", page.textStatus.Text);

            page = Keys("43 0").Display();
            Assert.Equal("Error 2", page.textInput.Text);
            Assert.DoesNotContain("g", page.textStatus.Text);
        }
    }
}
