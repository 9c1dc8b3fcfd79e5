/*
 * Handles the %T key: X as a percent of Y unshifted, the natural log under g, and under f
 * straight-line depreciation for the year number in X. Program mode only records the key.
 */
namespace obroren
{
    using System;
    using System.Windows.Input;

    public class Key23 : ICommand
    {
        private string _key = Keys.PerctT;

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
                            // Y is read without being popped, so it stays in the stack after the
                            // result. Example: Y = 200 and X = 50 give 25.
                            double y = calculatorData.PeekStack();

                            if (y == 0)
                            {
                                throw new CalculationException(ExceptionType.MATHEMATICS, "Y = 0");
                            }
                            else
                            {
                                double x = calculatorData.PopXRegister();
                                calculatorData.SaveLastX();
                                double answer = x / y * 100;
                                calculatorData.SetXRegister(answer);
                            }

                            break;
                        case KeypadMode.gMode:
                            // Math.Log would return NaN or negative infinity for these values, so
                            // anything at or below zero is rejected first.
                            if (calculatorData.XRegisterValue <= 0)
                            {
                                throw new CalculationException(ExceptionType.MATHEMATICS, "X <= 0");
                            }
                            else
                            {
                                calculatorData.SaveLastX();
                                calculatorData.SetXRegister(Math.Log(calculatorData.PopXRegister()));
                            }

                            break;
                        case KeypadMode.fMode:
                            KeyHelper.CompoundInterestConditionsCheck(calculatorData);

                            y = calculatorData.XRegisterValue;
                            double depExpPerYear = ProcessorHelper.CalculateSLDepreciation(calculatorData.PresentValue, calculatorData.FutureValue, calculatorData.NumberOfPeriod);
                            // Let D be the yearly amount from CalculateSLDepreciation. While value
                            // remains above FV after year y, X receives the remaining PV − D·y −
                            // FV and then D. Example: D 100, PV 1000, FV 200 and year 3 give 500,
                            // then 100.
                            if (calculatorData.PresentValue > depExpPerYear * y + calculatorData.FutureValue)
                            {
                                calculatorData.SetXRegister(calculatorData.PresentValue - depExpPerYear * y - calculatorData.FutureValue);
                                calculatorData.SetXRegister(depExpPerYear);
                            }
                            else
                            {
                                // When nothing would remain, the remaining value is 0 and the
                                // amount is whatever was left after the previous year. Example: D
                                // 100, PV 1000, FV 200 and year 8 give 0, then 1000 − 700 − 200 =
                                // 100.
                                double preDep = calculatorData.PresentValue - depExpPerYear * (y - 1) - calculatorData.FutureValue;
                                calculatorData.SetXRegister(0);
                                calculatorData.SetXRegister(preDep);
                            }

                            break;
                    }
                }

                KeyHelper.PostKeyProcess(calculatorData, this._key);
            }
        }
    }
}
