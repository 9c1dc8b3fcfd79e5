/*
 * Handles the i key for the interest rate, which InterestRate holds as a fraction while display
 * and X show it as a percent. STO stores X/100 and RCL recalls the percent. Unshifted, the key
 * either solves for the rate after sign checks or stores X, depending on FinancialDataJustChanged.
 * g stores X as a yearly percent divided by 12, and f computes simple interest. Paths that store
 * or compute a rate set FinancialDataJustChanged and show "Interest rate = " with the percent.
 * Program mode only records the key.
 */
namespace obroren
{
    using System.Windows.Input;

    public class Key12 : ICommand
    {
        private string _key = Keys.I;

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
                    switch (calculatorData.RegisterOperationMode)
                    {
                        case RegisterOperationMode.STOMode:
                            calculatorData.TerminateDigitInput();
                            calculatorData.IsDateValueInXRegister = false;
                            // Example: X = 5 stores 0.05, and the display line shows 5 again
                            // because the fraction is multiplied back by 100.
                            calculatorData.InterestRate = calculatorData.PopXRegister() / 100;
                            calculatorData.SetDisplayLine2("Interest rate = " + calculatorData.DisplayStackValues(calculatorData.InterestRate * 100));
                            // This flag is cleared as in the other financial STO branches, so the
                            // next value placed in X does not push the stored one up.
                            calculatorData.InsertXRegisterValueIntoStack = false;
                            calculatorData.FinancialDataJustChanged = true;
                            calculatorData.RegisterOperationMode = RegisterOperationMode.Normal;
                            calculatorData.OperationModeString = string.Empty;
                            break;
                        case RegisterOperationMode.RCLMode:
                            calculatorData.TerminateDigitInput();
                            calculatorData.IsDateValueInXRegister = false;
                            switch (calculatorData.KeypadMode)
                            {
                                case KeypadMode.Normal:
                                    calculatorData.SetDisplayLine2("Interest rate = " + calculatorData.DisplayStackValues(calculatorData.InterestRate * 100));
                                    calculatorData.SetXRegister(calculatorData.InterestRate * 100);
                                    break;
                                case KeypadMode.gMode:
                                    calculatorData.ClearDisplayLine2Raw();
                                    // Under g, the recalled value is the rate in percent times 12.
                                    // Example: 0.5 becomes 6.
                                    calculatorData.SetXRegister(calculatorData.InterestRate * 100 * 12);
                                    break;
                            }

                            // The RCL ends for every keypad mode; under f nothing is recalled.
                            calculatorData.RegisterOperationMode = RegisterOperationMode.Normal;
                            calculatorData.OperationModeString = string.Empty;
                            break;
                        case RegisterOperationMode.Normal:
                            switch (calculatorData.KeypadMode)
                            {
                                case KeypadMode.Normal:
                                    // With the flag set, the rate is solved from n, the current
                                    // rate, PMT, PV, FV, the payment mode and the compound
                                    // interest setting. Without the flag, X/100 is stored.
                                    if (calculatorData.FinancialDataJustChanged)
                                    {
                                        string exMessage = string.Empty;
                                        // The sign check below runs after this test and can
                                        // replace its message.
                                        if (calculatorData.NumberOfPeriod < 0 && calculatorData.Payment == 0)
                                        {
                                            exMessage = "PMT = 0 and n < 0";
                                        }

                                        // Zero counts as both nonnegative and nonpositive. If PV,
                                        // PMT and FV are all ≥ 0, or all ≤ 0, the cash flows never
                                        // change sign and the rate is rejected. Example: PV −1000,
                                        // PMT 0, FV 1200 gives two nonnegative and two nonpositive
                                        // values and passes. PV 1000 with PMT and FV both 0 gives
                                        // three nonnegative values and fails, and all three zero
                                        // fails as well.
                                        int positiveCount = 0;
                                        if (calculatorData.PresentValue > 0 || calculatorData.PresentValue == 0)
                                        {
                                            positiveCount++;
                                        }

                                        if (calculatorData.Payment > 0 || calculatorData.Payment == 0)
                                        {
                                            positiveCount++;
                                        }

                                        if (calculatorData.FutureValue > 0 || calculatorData.FutureValue == 0)
                                        {
                                            positiveCount++;
                                        }

                                        if (positiveCount == 3)
                                        {
                                            exMessage = "CFs have same sign";
                                        }
                                        else
                                        {
                                            // The nonpositive count is taken only when the
                                            // nonnegative test passed, since both failures give
                                            // the same message.
                                            int negativeCount = 0;
                                            if (calculatorData.PresentValue < 0 || calculatorData.PresentValue == 0)
                                            {
                                                negativeCount++;
                                            }

                                            if (calculatorData.Payment < 0 || calculatorData.Payment == 0)
                                            {
                                                negativeCount++;
                                            }

                                            if (calculatorData.FutureValue < 0 || calculatorData.FutureValue == 0)
                                            {
                                                negativeCount++;
                                            }

                                            if (negativeCount == 3)
                                            {
                                                exMessage = "CFs have same sign";
                                            }
                                        }

                                        if (exMessage != string.Empty)
                                        {
                                            throw new CalculationException(ExceptionType.COMPOUND_INTEREST, exMessage);
                                        }

                                        // The current InterestRate is passed in along with the
                                        // other values, so the last stored rate is part of the
                                        // solver's input.
                                        calculatorData.InterestRate = ProcessorHelper.CalculateInterestRate(
                                            calculatorData.NumberOfPeriod,
                                            calculatorData.InterestRate,
                                            calculatorData.Payment,
                                            calculatorData.PresentValue,
                                            calculatorData.FutureValue,
                                            calculatorData.PaymentMode,
                                            calculatorData.IsCompoundInterest);

                                        // The solved fraction is shown and placed in X as a
                                        // percent.
                                        calculatorData.SetXRegister(calculatorData.InterestRate * 100);
                                    }
                                    else
                                    {
                                        calculatorData.InterestRate = calculatorData.PopXRegister() / 100;
                                    }

                                    calculatorData.SetDisplayLine2("Interest rate = " + calculatorData.DisplayStackValues(calculatorData.InterestRate * 100));
                                    calculatorData.FinancialDataJustChanged = true;
                                    break;
                                case KeypadMode.gMode:
                                    // Under g, X is a yearly percent, so dividing it by 12 and
                                    // then by 100 stores the periodic fraction. Example: X = 6
                                    // stores 0.005 and leaves 0.5 in X.
                                    calculatorData.InterestRate = calculatorData.PopXRegister() / 12 / 100;
                                    calculatorData.SetDisplayLine2("Interest rate = " + calculatorData.DisplayStackValues(calculatorData.InterestRate * 100));
                                    calculatorData.SetXRegister(calculatorData.InterestRate * 100);
                                    calculatorData.FinancialDataJustChanged = true;
                                    break;
                                case KeypadMode.fMode:
                                    // Computes simple interest over n with PV as the principal,
                                    // first on a 365-day basis and then on a 360-day basis. Four
                                    // values go into X in order: the principal, the 365-day
                                    // interest, the negated principal and the 360-day interest, so
                                    // X ends with the 360-day figure. Example: PV 1000, rate 0.12
                                    // and n 60 give −19.73 for 365 days and −20 for 360 days.
                                    double principal = calculatorData.PresentValue;
                                    calculatorData.SetXRegister(principal);
                                    // The interest takes the sign opposite to PV.
                                    double answer = -principal * calculatorData.InterestRate * calculatorData.NumberOfPeriod / 365;
                                    calculatorData.SetXRegister(answer);
                                    calculatorData.SetXRegister(-principal);
                                    answer = -principal * calculatorData.InterestRate * calculatorData.NumberOfPeriod / 360;
                                    calculatorData.SetXRegister(answer);
                                    break;
                            }

                            break;
                    }
                }

                KeyHelper.PostKeyProcess(calculatorData, this._key);
            }
        }
    }
}
