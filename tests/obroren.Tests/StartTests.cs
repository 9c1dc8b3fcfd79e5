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
            Assert.Equal("15.00", phone.Main().textInput.Text);
            Assert.Equal("Y: 0.00", phone.Main().textYValue.Text);

            phone.Do("5 48 5 20");
            Assert.Equal("82.50", phone.Main().textInput.Text);
        }
    }
}
