/*
 * Handles the Δ% key: the percent change from Y to X unshifted, the fractional part of X under g,
 * and under f sum-of-the-years'-digits depreciation for the year in X. Program mode only records
 * the key.
 */
namespace obroren
{
    using System.Windows.Input;

    public class Key24 : ICommand
    {
        private string _key = Keys.DeltaPerct;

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
                    switch (calculatorData.KeypadMode)
                    {
                        case KeypadMode.Normal:
                            // Y is peeked, not popped, and must be nonzero. Example: Y = 80 and X
                            // = 100 give (100 − 80)/80·100 = 25.
                            double y = calculatorData.PeekStack();

                            if (y == 0)
                            {
                                throw new CalculationException(ExceptionType.MATHEMATICS, "Y = 0");
                            }
                            else
                            {
                                double x = calculatorData.PopXRegister();
                                calculatorData.SaveLastX();
                                double answer = (x - y) / y * 100;
                                calculatorData.SetXRegister(answer);
                            }

                            break;
                        case KeypadMode.gMode:
                            calculatorData.SaveLastX();
                            // C# evaluates the left PopXRegister before the one inside the cast.
                            // The cast to long truncates toward zero, so a negative value keeps a
                            // negative fraction: −3.75 minus −3 is −0.75.
                            calculatorData.SetXRegister(calculatorData.PopXRegister() - (long)calculatorData.PopXRegister());
                            break;
                        case KeypadMode.fMode:
                            KeyHelper.CompoundInterestConditionsCheck(calculatorData);
                            double dep = 0;
                            double finalYear = calculatorData.XRegisterValue;
                            double currentVal = calculatorData.PresentValue;
                            // The loop runs once per whole year up to X and subtracts each year's
                            // amount from PV, so dep ends as the last year's amount. With X = 0
                            // the loop is skipped and dep stays 0; with X = 2.5 it runs for years
                            // 1 and 2.
                            for (int i = 1; i <= finalYear; i++)
                            {
                                dep = ProcessorHelper.CalculateSOYDDepreciation(calculatorData.PresentValue, calculatorData.FutureValue, calculatorData.NumberOfPeriod, i);
                                currentVal = currentVal - dep;
                            }

                            // In the final year the remaining value is shown as 0, otherwise as
                            // what is left above FV. X receives that value, then dep.
                            if (finalYear == calculatorData.NumberOfPeriod)
                            {
                                calculatorData.SetXRegister(0);
                            }
                            else
                            {
                                calculatorData.SetXRegister(currentVal - calculatorData.FutureValue);
                            }

                            calculatorData.SetXRegister(dep);
                            break;
                    }
                }

                KeyHelper.PostKeyProcess(calculatorData, this._key);
            }
        }
    }
}
