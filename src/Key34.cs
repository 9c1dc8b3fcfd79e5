namespace obroren
{
    using System.Windows.Input;

    /// <summary>
    /// Key "34" handler: X and Y exchange in normal mode, clear financial registers under f, and
    /// the g-shift test that moves the program line when X &gt; Y.
    /// </summary>
    public class Key34 : ICommand
    {
        private string _key = Keys.xy;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            var calculatorData = parameter as CalculatorData;
            if (calculatorData != null)
            {
                KeyHelper.preKeyProcess(calculatorData, this._key);

                if (calculatorData.IsProgramMode)
                {
                    KeyHelper.AddKeyToCurrentProgramLine(calculatorData, this._key, true);
                }
                else
                {
                    double xVal;
                    switch (calculatorData.KeypadMode)
                    {
                        case KeypadMode.Normal:
                            // The value popped from the stack becomes the new X.
                            xVal = calculatorData.PopStack();
                            // The old X goes to Y even when stack lift is off.
                            calculatorData.InsertXRegisterValueIntoStack = true;
                            calculatorData.SetXRegister(xVal);
                            break;
                        case KeypadMode.fMode:
                            calculatorData.ClearFinancialRegisters();
                            break;
                        case KeypadMode.gMode:
                            xVal = calculatorData.XRegisterValue;
                            // Y is only read, so the stack is not changed by the test.
                            double yVal = calculatorData.PeekStack();
                            if (xVal > yVal)
                            {
                                calculatorData.MoveCurrentProgramLine(1);
                            }

                            break;
                    }
                }

                KeyHelper.PostKeyProcess(calculatorData, this._key);
            }
        }
    }
}
