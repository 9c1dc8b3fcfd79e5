/*
 * Handles the CLx key. Unshifted, it backspaces the entry or clears X. Under f it clears the
 * storage, financial and stack registers together with last X. Under g it skips one program line
 * when X is nonzero. In program mode, f resets the line being entered instead of recording the
 * key.
 */
namespace obroren
{
    using System.Windows.Input;

    public class Key35 : ICommand
    {
        private string _key = Keys.CLX;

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
                    if (calculatorData.KeypadMode != KeypadMode.fMode)
                    {
                        KeyHelper.AddKeyToCurrentProgramLine(calculatorData, this._key, true);
                    }
                    else
                    {
                        calculatorData.ResetInputProgramLine();
                    }
                }
                else
                {
                    switch (calculatorData.KeypadMode)
                    {
                        case KeypadMode.Normal:
                            if (!calculatorData.ResetInput)
                            {
                                calculatorData.BackSpaceInput();
                            }
                            else
                            {
                                calculatorData.ClearDisplayAndXRegister();
                            }

                            break;
                        case KeypadMode.fMode:
                            // f clears every register group in one press: storage, financial,
                            // stack and saved last X, and then the display and X.
                            calculatorData.ClearStorageRegisters();
                            calculatorData.ClearFinancialRegisters();
                            calculatorData.ClearStack();
                            calculatorData.ClearSavedLastX();
                            calculatorData.ClearDisplayAndXRegister();
                            break;
                        case KeypadMode.gMode:
                            double xVal = calculatorData.XRegisterValue;
                            // Values within 1e-16 of zero count as zero and leave the program line
                            // where it is. Example: X = 1e-17 does not move it, while X = 0.001
                            // moves it on by one.
                            double tolNeg = 0.0000000000000001;
                            if (xVal <= 0 - tolNeg || xVal >= 0 + tolNeg)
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
