/*
 * Checks that keypad taps on a started calculator reach the display.
 */
using Xunit;

namespace obroren.Tests
{
    public class StartTests
    {
        [Fact]
        public void KeysTappedOnTheKeypadReachTheDisplay()
        {
            var phone = Calculator.Start();

            phone.Do("1 2 36 3 40");
            Assert.Equal("15.00", phone.Display().textInput.Text);
            Assert.Equal("Y: 0.00", phone.Display().textYValue.Text);

            // The second entry combines with the 15 from the first entry to give 82.50.
            phone.Do("5 48 5 20");
            Assert.Equal("82.50", phone.Display().textInput.Text);
        }
    }
}
