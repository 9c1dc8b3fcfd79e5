/*
 * Handles the PMT key in all its roles. STO PMT stores X as the payment, and RCL PMT brings back
 * the payment, or under g the cash flow numbered by n. An unshifted press solves for the payment
 * or takes X as the new payment, g PMT stores X as the next cash flow, and f PMT rounds X to the
 * shown decimal places. The payment, n, interest rate, present value, future value and the
 * FinancialDataJustChanged flag are shared with the other financial keys. In program mode the key
 * is only recorded, and every press is wrapped in pre and post processing.
 */
using System;
using System.Windows.Input;

namespace obroren
{
    // https://stackoverflow.com/questions/35926413/what-happened-to-icommand
    public class Key14 : ICommand
    {
        /// <summary>
        /// Key code recorded in programs and passed to the KeyHelper routines.
        /// </summary>
        private string _key = Keys.PMT;
        #region ICommand

        // Define your execute/CanExecute methods etc etc
        public Key14()
        {
        }
        public bool CanExecute(object parameter)
        {
            return true;
        }

        // Execute method should do processing after a button is clicked
        // in this case processes the value for payment, N and FV
        public void Execute(object parameter)
        {
            CalculatorData calculator = parameter as CalculatorData;

            if (calculator != null)
            {
                KeyHelper.preKeyProcess(calculator, _key);
                if (calculator.IsProgramMode)
                {
                    // Program mode records the key as a step with no calculation.
                    KeyHelper.AddKeyToCurrentProgramLine(calculator, _key, true);
                }
                else
                {
                    // 14: /     y^x   n  g/G   ∑k!  n/C   FV    x!
                    RegisterOperationMode operationMode = calculator.RegisterOperationMode;
                    switch (operationMode)
                    {
                        // 14 STO payment
                        case RegisterOperationMode.STOMode:
                            // Digit entry is ended first, so a number still being typed is in X
                            // before it is moved into Payment.
                            calculator.TerminateDigitInput();
                            calculator.IsDateValueInXRegister = false;
                            calculator.Payment = calculator.PopXRegister();
                            calculator.SetDisplayLine2("Payment = " + calculator.DisplayStackValues(calculator.Payment));
                            // X has been consumed into Payment, so the next entry should not lift
                            // it back into the stack.
                            calculator.InsertXRegisterValueIntoStack = false;
                            // Marks the financial data as changed, so the next unshifted financial
                            // key recomputes instead of storing X.
                            calculator.FinancialDataJustChanged = true;
                            calculator.RegisterOperationMode = RegisterOperationMode.Normal;
                            calculator.OperationModeString = String.Empty;
                            break;

                        // 14 RCL payment, N, FV
                        case RegisterOperationMode.RCLMode:
                            calculator.TerminateDigitInput();
                            calculator.IsDateValueInXRegister = false;
                            switch (calculator.KeypadMode)
                            {
                                case KeypadMode.Normal:
                                    calculator.SetDisplayLine2("Payment = " + calculator.DisplayStackValues(calculator.Payment));
                                    calculator.SetXRegister(calculator.Payment);
                                    break;
                                case KeypadMode.gMode:
                                    // The recalled cash flow is numbered by n cut to an integer,
                                    // so n doubles as a cash-flow pointer.
                                    int storageRegisterIndex = (int)calculator.NumberOfPeriod;
                                    if (storageRegisterIndex > 20 || storageRegisterIndex < 0)
                                    {
                                        throw new CalculationException(ExceptionType.STORAGE_REGISTERS, "Register " + storageRegisterIndex + " does not exist");
                                    }
                                    // Index 20 maps to FutureValue instead of a storage register,
                                    // while indexes 0 to 19 read the storage registers.
                                    if (storageRegisterIndex == 20)
                                    {
                                        calculator.SetXRegister(calculator.FutureValue);
                                        calculator.SetDisplayLine2("CF(" + storageRegisterIndex + ") = " + calculator.DisplayStackValues(calculator.FutureValue));
                                        // After each recall n drops by one, so repeated RCL g PMT
                                        // steps backwards through the flows. For example, n 2
                                        // shows CF(2), then CF(1), then CF(0), and the next press
                                        // fails the range check at -1.
                                        calculator.NumberOfPeriod = --storageRegisterIndex;
                                    }
                                    else if (storageRegisterIndex >= 0)
                                    {
                                        calculator.SetXRegister(calculator._stoRegisters[storageRegisterIndex]);
                                        calculator.SetDisplayLine2("CF(" + storageRegisterIndex + ") = " + calculator.DisplayStackValues(calculator._stoRegisters[storageRegisterIndex]));
                                        calculator.NumberOfPeriod = --storageRegisterIndex;
                                    }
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
                            // 14 computes payment
                            case KeypadMode.Normal:
                                // When the data has changed, the payment is solved from the other
                                // values. Otherwise the press takes X as the new payment.
                                if (calculator.FinancialDataJustChanged)
                                {
                                    string exceptionText1 = string.Empty;
                                    // Each later test overwrites the message, so only the last
                                    // failing test is reported. For example, n 0 with IR 0 reports
                                    // "IR = 0", while n 0 alone reports "n < 1", since that test
                                    // matches too.
                                    if (calculator.NumberOfPeriod == 0) exceptionText1 = "n = 0";
                                    if (calculator.NumberOfPeriod < 1) exceptionText1 = "n < 1";
                                    if (calculator.InterestRate == 0) exceptionText1 = "IR = 0";
                                    if (calculator.InterestRate <= -1) exceptionText1 = "IR <= -100";
                                    if (exceptionText1 != string.Empty)
                                    {
                                        throw new CalculationException(ExceptionType.COMPOUND_INTEREST, exceptionText1);
                                    }
                                    calculator.Payment = ProcessorHelper.CalculatePayment(calculator.NumberOfPeriod, calculator.InterestRate,
                                                                                          calculator.FutureValue, calculator.PresentValue,
                                                                                          calculator.PaymentMode, calculator.IsCompoundInterest);
                                    calculator.SetXRegister(calculator.Payment);
                                }
                                else
                                {
                                    calculator.Payment = calculator.PopXRegister();
                                }
                                calculator.SetDisplayLine2("Payment = " + calculator.DisplayStackValues(calculator.Payment));
                                // The flag is set after every unshifted press, so the next
                                // financial key recomputes.
                                calculator.FinancialDataJustChanged = true;
                                break;

                            // 14 stores next cash flow
                            case KeypadMode.gMode:
                                // The next cash flow goes one past n. For example, with n 0 and X
                                // 500, register 1 becomes 500, N(1) becomes 1 and n becomes 1.
                                // With n 19 the flow goes to FutureValue, and with n 20 the index
                                // 21 is rejected.
                                int storageRegisterIndex = (int)calculator.NumberOfPeriod + 1;
                                if (storageRegisterIndex > 20 || storageRegisterIndex < 0)
                                {
                                    throw new CalculationException(ExceptionType.STORAGE_REGISTERS, "Register " + storageRegisterIndex + " does not exist");
                                }
                                if (storageRegisterIndex == 20)
                                {
                                    calculator.FutureValue = calculator.XRegisterValue;
                                }
                                else if (storageRegisterIndex >= 0)
                                {
                                    calculator._stoRegisters[storageRegisterIndex] = calculator.XRegisterValue;
                                    // Each new cash flow starts with a repeat count of 1, which g
                                    // FV can later change.
                                    calculator._stoNRegisters[storageRegisterIndex] = 1;
                                }
                                calculator.NumberOfPeriod = storageRegisterIndex;
                                break;

                            // 14 round displayed value to current number of decimal places
                            case KeypadMode.fMode:
                                // Keeps the unrounded X as last X before it is replaced by the
                                // value from GetRoundedValue.
                                calculator.SaveLastX();
                                calculator.SetXRegister(calculator.GetRoundedValue(calculator.PopXRegister()));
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
