/*
 * Handles the key used as the decimal point. In program mode it follows line-dependent rules for
 * adding itself to the program line. Outside program mode, a pending STO or RCL takes it as a
 * register number. Otherwise it enters the digit, turns on scientific notation under f, or
 * computes the standard deviations of the statistical data under g. Each press is wrapped in pre
 * and post processing.
 */
using System;
using System.Linq;
using System.Windows.Input;

namespace obroren
{
    // https://stackoverflow.com/questions/35926413/what-happened-to-icommand
    public class Key48 : ICommand
    {
        /// <summary>
        /// Key code recorded in programs and passed to the KeyHelper routines.
        /// </summary>
        private string _key = Keys.DOT;
        #region ICommand

        // Define your execute/CanExecute methods etc etc
        public Key48()
        {
        }
        public bool CanExecute(object parameter)
        {
            return true;
        }

        // Execute method should do processing after a button is clicked
        // in this case is a digit in case of K0
        public void Execute(object parameter)
        {
            CalculatorData calculator = parameter as CalculatorData;

            if (calculator != null)
            {
                KeyHelper.preKeyProcess(calculator, _key);
                if (calculator.IsProgramMode)
                {
                    // The current input line decides how the key is added to the program.
                    string currentLine = calculator.GetCurrentInputLine();
                    // when see: R/S lines 042, x=0 lines 043-044, or Rv lines 044-045:
                    if (currentLine.Contains("43 33") || currentLine.Contains("44") || currentLine.Contains("45")) 
                    {
                        // For a line containing any of these codes, the key is added with false,
                        // but only while the line does not already contain 48, so a second press
                        // on such a line is ignored.
                        if (!currentLine.Contains("48")) // and line has not begun with K ignore key, raw key terminates line
                        {
                            KeyHelper.AddKeyToCurrentProgramLine(calculator, _key, false);

                        }
                    }
                    else
                    {
                        // All other lines take the key with true.
                        KeyHelper.AddKeyToCurrentProgramLine(calculator, _key, true);
                    }
                }
                else
                {
                    // 48:  0    ₁σx ₁σy Σ+  Σ- n ₁x ₁y  Σx    Σx²
                    RegisterOperationMode operationMode = calculator.RegisterOperationMode;
                    // There is no GTO case here, so while a GTO is pending the press reaches only
                    // the pre and post processing.
                    switch (operationMode)
                    {
                        case RegisterOperationMode.STOMode:
                            KeyHelper.ProcessNumberKeySTO(calculator, _key);
                            break;
                        case RegisterOperationMode.RCLMode:
                            KeyHelper.ProcessNumberKeyRCL(calculator, _key);
                            break;
                        default:
                            break;
                    }

                    if (operationMode == RegisterOperationMode.Normal)
                    {
                        switch (calculator.KeypadMode)
                        {
                            // 48 is a digit
                            case KeypadMode.Normal:
                                calculator.ProcessNumberKeyNormal(_key);
                                break;

                            // 48 is SCI
                            case KeypadMode.fMode:
                                calculator.SetScientificNotation();
                                break;

                            // 48 is calculating standard deviation
                            case KeypadMode.gMode:
                                // R1 holds n, R2 Σx, R3 Σx², R4 Σy and R5 Σy². s3 is n·Σx² −
                                // (Σx)², and s5 is the same quantity for y.
                                double s3 = calculator._stoRegisters[1] * calculator._stoRegisters[3] - calculator._stoRegisters[2] * calculator._stoRegisters[2];
                                double s5 = calculator._stoRegisters[1] * calculator._stoRegisters[5] - calculator._stoRegisters[4] * calculator._stoRegisters[4];
                                string exceptionText1 = string.Empty;
                                // Later tests overwrite earlier ones, so a negative s3 or s5 is
                                // reported as "Condition test failed" even when n is 0 or 1.
                                if (calculator._stoRegisters[1] == 0)              exceptionText1 = "R1 = 0";
                                if (calculator._stoRegisters[1] == 1)              exceptionText1 = "R1 = 1";
                                if (s3 < 0 || s5 < 0)  exceptionText1 = "Condition test failed";
                                if (exceptionText1 != string.Empty)
                                {
                                    throw new CalculationException(ExceptionType.STATISTICS, exceptionText1);
                                }
                                // n·(n − 1) is zero for n 0 or 1, which the tests above already
                                // reject. For example, x values 1, 2 and 3 give n 3, Σx 6 and Σx²
                                // 14, so s3 is 6, the denominator is 6, and sx is 1.
                                double denominator = calculator._stoRegisters[1] * (calculator._stoRegisters[1] - 1);
                                // The standard deviation of y is set first and that of x last.
                                calculator.SetXRegister(Math.Sqrt(s5 / denominator));
                                calculator.SetXRegister(Math.Sqrt(s3 / denominator));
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
