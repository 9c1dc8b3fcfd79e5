/*
 * Handles the 1/x key: the reciprocal of X unshifted, e to the X under g, and under f a bond yield
 * from CalculateBondYTM placed in X. Program mode only records the key.
 */
namespace obroren
{
    using System;
    using System.Windows.Input;

    public class Key22 : ICommand
    {
        private string _key = Keys.OneDIVbyX;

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
                            // Zero is rejected before the pop, so X is untouched when the
                            // exception is thrown. Example: X = 4 gives 0.25.
                            if (calculatorData.XRegisterValue == 0)
                            {
                                throw new CalculationException(ExceptionType.MATHEMATICS, "X = 0");
                            }
                            else
                            {
                                xVal = calculatorData.PopXRegister();
                                calculatorData.SaveLastX();
                                calculatorData.SetXRegister(1 / xVal);
                            }

                            break;
                        case KeypadMode.gMode:
                            // No range check is made here; Math.Exp returns positive infinity once
                            // X passes about 709.
                            xVal = calculatorData.PopXRegister();
                            calculatorData.SaveLastX();
                            calculatorData.SetXRegister(Math.Exp(xVal));
                            break;
                        case KeypadMode.fMode:
                            // Unlike the other two branches, X is not popped and last X is not
                            // saved before the yield is set.
                            calculatorData.SetXRegister(ProcessorHelper.CalculateBondYTM(calculatorData));
                            break;
                    }
                }

                KeyHelper.PostKeyProcess(calculatorData, this._key);
            }
        }
    }
}
