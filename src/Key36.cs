/*
 * Handles the ENTER key. Unshifted it pushes X onto the stack, under g it puts the saved last X
 * back in X, and under f it does nothing outside program mode. In program mode, f resets the line
 * being entered and returns the keypad to Normal instead of recording ENTER.
 */
namespace obroren
{
    using System.Windows.Input;

    public class Key36 : ICommand
    {
        private string _key = Keys.ENTER;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            var calculatorData = parameter as CalculatorData;
            if (calculatorData != null)
            {
                KeyHelper.preKeyProcess(calculatorData, _key);

                if (calculatorData.IsProgramMode)
                {
                    if (calculatorData.KeypadMode == KeypadMode.fMode)
                    {
                        calculatorData.ResetInputProgramLine();
                        calculatorData.KeypadMode = KeypadMode.Normal;
                    }
                    else
                    {
                        KeyHelper.AddKeyToCurrentProgramLine(calculatorData, this._key, true);
                    }
                }
                else
                {
                    switch (calculatorData.KeypadMode)
                    {
                        case KeypadMode.Normal:
                            // The popped X is pushed onto the stack, where PeekStack then finds it
                            // as Y for keys such as the percent keys.
                            calculatorData.PushStack(calculatorData.PopXRegister());
                            break;
                        case KeypadMode.gMode:
                            calculatorData.SetXRegister(calculatorData.SavedLastX);
                            break;
                    }
                }

                KeyHelper.PostKeyProcess(calculatorData, this._key);
            }
        }
    }
}
