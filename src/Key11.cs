/*
 * Handles the n key. It stores, recalls, computes or scales the number of periods held in
 * NumberOfPeriod, and under f it amortizes a number of payments. After STO or RCL it stores X into
 * n or recalls n to X, then returns the register operation mode to Normal. Unshifted, it either
 * computes n from the other financial values or stores X, depending on FinancialDataJustChanged.
 * Branches that show n refresh the second display line with "Periods = ". In program mode the key
 * is only recorded.
 */
namespace obroren
{
    using System;
    using System.Windows.Input;

    public class Key11 : ICommand
    {
        private string _key = Keys.N;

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
                            // Digit entry is ended before X is read, as in every STO and RCL
                            // branch of these keys.
                            calculatorData.TerminateDigitInput();
                            calculatorData.IsDateValueInXRegister = false;
                            calculatorData.NumberOfPeriod = calculatorData.PopXRegister();
                            calculatorData.SetDisplayLine2("Periods = " + calculatorData.DisplayStackValues(calculatorData.NumberOfPeriod));
                            // With this flag cleared, the next value placed in X replaces it
                            // rather than pushing the old X up the stack.
                            calculatorData.InsertXRegisterValueIntoStack = false;
                            // The unshifted branch below reads this flag to choose between
                            // computing n and storing X.
                            calculatorData.FinancialDataJustChanged = true;
                            // Both the mode and its display label are reset, which ends the STO
                            // operation.
                            calculatorData.RegisterOperationMode = RegisterOperationMode.Normal;
                            calculatorData.OperationModeString = string.Empty;
                            break;
                        case RegisterOperationMode.RCLMode:
                            calculatorData.TerminateDigitInput();
                            calculatorData.IsDateValueInXRegister = false;
                            switch (calculatorData.KeypadMode)
                            {
                                case KeypadMode.Normal:
                                    calculatorData.SetDisplayLine2("Periods = " + calculatorData.DisplayStackValues(calculatorData.NumberOfPeriod));
                                    calculatorData.SetXRegister(calculatorData.NumberOfPeriod);
                                    break;
                                case KeypadMode.gMode:
                                    calculatorData.ClearDisplayLine2Raw();
                                    // Under g, the recalled value is n divided by 12. Example: 360
                                    // becomes 30.
                                    calculatorData.SetXRegister(calculatorData.NumberOfPeriod / 12);
                                    break;
                            }

                            // RCL ends here for every keypad mode; under f nothing is recalled,
                            // but the mode still returns to Normal.
                            calculatorData.RegisterOperationMode = RegisterOperationMode.Normal;
                            calculatorData.OperationModeString = string.Empty;
                            break;
                        case RegisterOperationMode.Normal:
                            switch (calculatorData.KeypadMode)
                            {
                                case KeypadMode.Normal:
                                    // With the flag set, n is solved from i, PMT, PV, FV and the
                                    // payment mode, and the result is also placed in X. Otherwise
                                    // X is popped and stored as n.
                                    if (calculatorData.FinancialDataJustChanged)
                                    {
                                        string exMessage = string.Empty;
                                        // A zero payment with a zero rate gives nothing to solve.
                                        // The rate is stored as a fraction, so −1 means −100
                                        // percent, and that is rejected too.
                                        if (calculatorData.Payment == 0 && calculatorData.InterestRate == 0)
                                        {
                                            exMessage = "PMT = 0 and IR = 0";
                                        }

                                        if (calculatorData.InterestRate <= -1)
                                        {
                                            exMessage = "IR <= -100";
                                        }

                                        if (exMessage != string.Empty)
                                        {
                                            throw new CalculationException(ExceptionType.COMPOUND_INTEREST, exMessage);
                                        }

                                        calculatorData.NumberOfPeriod = ProcessorHelper.CalculateNP(
                                            calculatorData.InterestRate,
                                            calculatorData.Payment,
                                            calculatorData.PresentValue,
                                            calculatorData.FutureValue,
                                            calculatorData.PaymentMode);

                                        calculatorData.SetXRegister(calculatorData.NumberOfPeriod);
                                    }
                                    else
                                    {
                                        calculatorData.NumberOfPeriod = calculatorData.PopXRegister();
                                    }

                                    calculatorData.SetDisplayLine2("Periods = " + calculatorData.DisplayStackValues(calculatorData.NumberOfPeriod));
                                    // The flag is left set after either path, for the next
                                    // financial key to read.
                                    calculatorData.FinancialDataJustChanged = true;
                                    break;
                                case KeypadMode.gMode:
                                    // g multiplies X by 12 before storing it as n. Example: 30
                                    // becomes 360, which is also left in X.
                                    calculatorData.NumberOfPeriod = calculatorData.PopXRegister() * 12;
                                    calculatorData.SetXRegister(calculatorData.NumberOfPeriod);
                                    calculatorData.FinancialDataJustChanged = true;
                                    calculatorData.SetDisplayLine2("Periods = " + calculatorData.DisplayStackValues(calculatorData.NumberOfPeriod));
                                    calculatorData.FinancialDataJustChanged = true;
                                    break;
                                case KeypadMode.fMode:
                                    string exErrMessage = string.Empty;
                                    // X must be a positive whole number of payments. When both
                                    // checks fail, as for −1.5, the noninteger message is the one
                                    // thrown.
                                    if (calculatorData.XRegisterValue <= 0)
                                    {
                                        exErrMessage = "X <= 0";
                                    }

                                    if (Math.Floor(calculatorData.XRegisterValue) != calculatorData.XRegisterValue)
                                    {
                                        exErrMessage = "X is noninteger";
                                    }

                                    if (exErrMessage != string.Empty)
                                    {
                                        throw new CalculationException(ExceptionType.COMPOUND_INTEREST, exErrMessage);
                                    }

                                    double newPeriod = calculatorData.PopXRegister();
                                    // A NaN n counts as no earlier total, so the first
                                    // amortization sets n to the payments just amortized and later
                                    // ones add to it. Example: n = 12 and X = 6 make n 18.
                                    if (double.IsNaN(calculatorData.NumberOfPeriod))
                                    {
                                        calculatorData.NumberOfPeriod = newPeriod;
                                    }
                                    else
                                    {
                                        calculatorData.NumberOfPeriod = (calculatorData.NumberOfPeriod + newPeriod);
                                    }

                                    // X gets back the number of payments just popped. The
                                    // amortization routine then runs with that count, not with the
                                    // running total.
                                    calculatorData.SetXRegister(newPeriod);
                                    ProcessorHelper.CalculateAmortization(
                                        calculatorData.PresentValue,
                                        calculatorData.InterestRate,
                                        newPeriod,
                                        calculatorData.Payment,
                                        calculatorData.PaymentMode,
                                        calculatorData);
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
