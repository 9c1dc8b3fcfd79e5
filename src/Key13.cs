/*
 * Handles the PV key. STO and RCL move X to and from PresentValue. Unshifted, it solves PV from n,
 * i, PMT, FV and the payment and compound interest settings when FinancialDataJustChanged is set,
 * and otherwise stores X. Under g it writes X to storage register 0 without popping it. Under f it
 * computes the net present value from the calculator data into PresentValue and X. Program mode
 * only records the key.
 */
namespace obroren
{
    using System.Windows.Input;

    public class Key13 : ICommand
    {
        private string _key = Keys.PV;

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
                            calculatorData.PresentValue = calculatorData.PopXRegister();
                            calculatorData.SetDisplayLine2("Present value = " + calculatorData.DisplayStackValues(calculatorData.PresentValue));
                            // This flag is cleared after the store, so the next value placed in X
                            // replaces it instead of pushing it up.
                            calculatorData.InsertXRegisterValueIntoStack = false;
                            calculatorData.FinancialDataJustChanged = true;
                            calculatorData.RegisterOperationMode = RegisterOperationMode.Normal;
                            calculatorData.OperationModeString = string.Empty;
                            break;
                        case RegisterOperationMode.RCLMode:
                            calculatorData.TerminateDigitInput();
                            calculatorData.IsDateValueInXRegister = false;
                            calculatorData.SetDisplayLine2("Present value = " + calculatorData.DisplayStackValues(calculatorData.PresentValue));
                            calculatorData.SetXRegister(calculatorData.PresentValue);
                            calculatorData.RegisterOperationMode = RegisterOperationMode.Normal;
                            calculatorData.OperationModeString = string.Empty;
                            break;
                        case RegisterOperationMode.Normal:
                            switch (calculatorData.KeypadMode)
                            {
                                case KeypadMode.Normal:
                                    if (calculatorData.FinancialDataJustChanged)
                                    {
                                        // The rate is a fraction, so −1 means −100 percent, and
                                        // solving is refused at or below it.
                                        if (calculatorData.InterestRate <= -1)
                                        {
                                            throw new CalculationException(ExceptionType.COMPOUND_INTEREST, "IR <= -100");
                                        }

                                        calculatorData.PresentValue = ProcessorHelper.CalculatePV(calculatorData.NumberOfPeriod, calculatorData.InterestRate, calculatorData.Payment, calculatorData.FutureValue, calculatorData.PaymentMode, calculatorData.IsCompoundInterest);
                                        calculatorData.SetXRegister(calculatorData.PresentValue);
                                    }
                                    else
                                    {
                                        calculatorData.PresentValue = calculatorData.PopXRegister();
                                    }

                                    calculatorData.SetDisplayLine2("Present value = " + calculatorData.DisplayStackValues(calculatorData.PresentValue));
                                    // The flag is left set on both paths, for the next financial
                                    // key to read.
                                    calculatorData.FinancialDataJustChanged = true;
                                    break;
                                case KeypadMode.gMode:
                                    // X is copied, not popped, so it stays on display. Register 0
                                    // gets X, and the matching entry of _stoNRegisters gets 1.
                                    calculatorData._stoRegisters[0] = calculatorData.XRegisterValue;
                                    calculatorData._stoNRegisters[0] = 1;
                                    // This also replaces any stored number of periods with 0.
                                    calculatorData.NumberOfPeriod = 0;
                                    break;
                                case KeypadMode.fMode:
                                    // The same −100 percent limit applies as for the PV solve.
                                    // StorageRegisterConditionsCheck is called before
                                    // CalculateNPV, and PresentValue is replaced only after both
                                    // return.
                                    if (calculatorData.InterestRate <= -1)
                                    {
                                        throw new CalculationException(ExceptionType.COMPOUND_INTEREST, "IR <= -100");
                                    }

                                    KeyHelper.StorageRegisterConditionsCheck(calculatorData);
                                    calculatorData.PresentValue = ProcessorHelper.CalculateNPV(calculatorData.InterestRate, calculatorData);
                                    calculatorData.SetXRegister(calculatorData.PresentValue);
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
