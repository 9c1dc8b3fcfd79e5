/*
 * Handles the FV key. STO FV stores X as the future value, and RCL FV recalls it, or under g shows
 * the repeat count of the current cash flow. An unshifted press solves for or sets the future
 * value, f FV computes the internal rate of return from the stored cash flows, and g FV sets the
 * repeat count of the cash flow selected by n. It shares the financial values and the
 * FinancialDataJustChanged flag with the PMT key. Each press is wrapped in pre and post
 * processing, and in program mode the key is only recorded.
 */
using System;
using System.Windows.Input;
using Microsoft.Phone.Tasks;

namespace obroren
{
    // https://stackoverflow.com/questions/35926413/what-happened-to-icommand
    public class Key15 : ICommand
    {
        /// <summary>
        /// Key code recorded in programs and passed to the KeyHelper routines.
        /// </summary>
        private string _key = Keys.FV;
        #region ICommand

        // Define your execute/CanExecute methods etc etc
        public Key15()
        {
        }
        public bool CanExecute(object parameter)
        {
            return true;
        }

        // Execute method should do processing after a button is clicked
        // in this case processes the value for future value, IRR and N
        public void Execute(object parameter)
        {
            CalculatorData calculator = parameter as CalculatorData;

            if (calculator != null)
            {
                KeyHelper.preKeyProcess(calculator, _key);
                if (calculator.IsProgramMode)
                {
                    KeyHelper.AddKeyToCurrentProgramLine(calculator, _key, true);
                }
                else
                {
                    // 15: AMRT Nj NPV  IRR   y   P/YR      FV   12x
                    RegisterOperationMode operationMode = calculator.RegisterOperationMode;
                    switch (operationMode)
                    {
                        // 15 STO future value
                        case RegisterOperationMode.STOMode:
                            calculator.TerminateDigitInput();
                            calculator.IsDateValueInXRegister = false;
                            // Digit entry ends on the line before, so a number still being typed
                            // is what becomes the future value.
                            calculator.FutureValue = calculator.PopXRegister();
                            calculator.SetDisplayLine2("Future value = " + calculator.DisplayStackValues(calculator.FutureValue));
                            calculator.InsertXRegisterValueIntoStack = false;
                            // A stored value counts as changed data, so the next financial key
                            // recomputes.
                            calculator.FinancialDataJustChanged = true;
                            calculator.RegisterOperationMode = RegisterOperationMode.Normal;
                            calculator.OperationModeString = String.Empty;
                            break;

                        // 15 RCL future value
                        case RegisterOperationMode.RCLMode:
                            calculator.TerminateDigitInput();
                            calculator.IsDateValueInXRegister = false;
                            switch (calculator.KeypadMode)
                            {
                                case KeypadMode.Normal:
                                    calculator.SetDisplayLine2("Future value = " + calculator.DisplayStackValues(calculator.FutureValue));
                                    calculator.SetXRegister(calculator.FutureValue);
                                    break;
                                case KeypadMode.gMode:
                                    // The count shown belongs to the cash flow currently pointed
                                    // to by n, cut to an integer.
                                    int storageRegisterIndex = (int)calculator.NumberOfPeriod;
                                    calculator.SetXRegister(calculator._stoNRegisters[storageRegisterIndex]);
                                    int storageRegisterValue = 1;
                                    // X receives the raw count, but the display shows at least 1.
                                    // For example, a stored 0 in N(3) puts 0 in X and shows "N(3)
                                    // = 1".
                                    if (calculator._stoNRegisters[storageRegisterIndex] > 0)
                                        storageRegisterValue = (int)calculator._stoNRegisters[storageRegisterIndex];
                                    calculator.SetDisplayLine2("N(" + storageRegisterIndex + ") = " + storageRegisterValue);
                                    break;
                                default:
                                    break;
                            }
                            calculator.RegisterOperationMode = RegisterOperationMode.Normal;
                            calculator.OperationModeString = String.Empty;
                            break;
                        default:
                            break;
                    }

                    if (operationMode == RegisterOperationMode.Normal)
                    {
                        switch (calculator.KeypadMode)
                        {
                            // 15 computes the Future Value
                            case KeypadMode.Normal:
                                // This follows the same rule as PMT: recompute when the data
                                // changed, otherwise take X as the new future value.
                                if (calculator.FinancialDataJustChanged)
                                {
                                    // An interest rate of -100% or less is the only input rejected
                                    // before the future value is computed.
                                    if (calculator.InterestRate <= -1)
                                    {
                                        throw new CalculationException(ExceptionType.COMPOUND_INTEREST, "IR <= -100");
                                    }
                                    calculator.FutureValue = ProcessorHelper.CalculateFV(calculator.NumberOfPeriod, calculator.InterestRate, calculator.Payment, calculator.PresentValue,
                                                            calculator.PaymentMode, calculator.IsCompoundInterest);
                                    calculator.SetXRegister(calculator.FutureValue);
                                }
                                else
                                {
                                    calculator.FutureValue = calculator.PopXRegister();
                                }
                                calculator.SetDisplayLine2("Future value = " + calculator.DisplayStackValues(calculator.FutureValue));
                                calculator.FinancialDataJustChanged = true;
                                break;
                            // 15 computes the IRR
                            case KeypadMode.fMode:
                                // The storage-register checks run before CalculateIRR, so invalid
                                // cash-flow data stops the calculation first.
                                KeyHelper.StorageRegisterConditionsCheck(calculator);
                                // The rate is shown in percent but kept as a fraction. For
                                // example, a result of 0.05 shows 5 in X and stores 0.05 as
                                // InterestRate.
                                double interestRatePerYear = ProcessorHelper.CalculateIRR(calculator) * 100;
                                calculator.InterestRate = interestRatePerYear / 100;
                                calculator.SetXRegister(interestRatePerYear);
                                break;

                            // 15 stores x in a N register 
                            case KeypadMode.gMode:
                                double xValue = calculator.XRegisterValue;
                                string exceptionText1 = string.Empty;
                                // Later tests overwrite earlier ones, so 150 reports "X > 99", and
                                // -0.5 reports "X is noninteger" instead of "X < 0".
                                if (xValue > 99)                 exceptionText1 = "X > 99";
                                if (xValue < 0)                  exceptionText1 = "X < 0";
                                if (Math.Floor(xValue) != xValue) exceptionText1 = "X is noninteger";
                                if (exceptionText1 != string.Empty)
                                {
                                    throw new CalculationException(ExceptionType.STORAGE_REGISTERS, exceptionText1);
                                }
                                // Sets the repeat count of the cash flow at index n, the one the
                                // last g PMT stored.
                                calculator._stoNRegisters[(int)calculator.NumberOfPeriod] = xValue;
                                break;
                            default:
                                break;
                        }
                    }
                }
                KeyHelper.PostKeyProcess(calculator, _key);
            }
        }
        #endregion
    }
}
