/*
 * Handles the 5 key, following the same pattern as the other digit keys: pre-processing, then one
 * path chosen by program mode, pending register operation and shift state, then post-processing.
 * In program mode a g-shifted press switches to the month-day-year date format immediately, and
 * any other press becomes a digit of the program line. Outside program mode a pending STO, RCL or
 * GTO takes the key as a register or line number. Otherwise the press types 5, selects the
 * month-day-year date format under g, or fixes five decimal places under f.
 */
using System;
using System.Windows.Input;

namespace obroren
{
    // https://stackoverflow.com/questions/35926413/what-happened-to-icommand
    public class Key05 : ICommand
    {
        /// <summary>
        /// Key code used for digit entry and for every KeyHelper call.
        /// </summary>
        private string _key = Keys.FIVE;
        #region ICommand

        // Define your execute/CanExecute methods etc etc
        public Key05()
        {
        }
        public bool CanExecute(object parameter)
        {
            // Always enabled; a press with nothing to do is filtered out in Execute.
            return true;
        }

        // Execute method should do processing after a button is clicked
        // in this case the parameter is a Calculator model
        public void Execute(object parameter)
        {
            CalculatorData calculator = parameter as CalculatorData;

            // Without a CalculatorData parameter the press is ignored completely.
            if (calculator != null)
            {
                KeyHelper.preKeyProcess(calculator, _key);
                if (calculator.IsProgramMode)
                {
                    // Setting the date format is a direct action even while a program is being
                    // entered, so the g shift is cleared here and the program input line is
                    // started over.
                    if (calculator.KeypadMode == KeypadMode.gMode)
                    {
                        calculator.DateFormat = DateFormat.MDY;
                        calculator.KeypadMode = KeypadMode.Normal;
                        calculator.KeypadModeString = String.Empty;
                        calculator.ResetInputProgramLine();
                    }
                    else
                    {
                        KeyHelper.ProcessDigitKeyInProgramMode(calculator, _key);
                    }
                }
                else
                {
                    // 5:  1    2    3    4   S̄   5   Cw    Cd    SL
                    RegisterOperationMode operationMode = calculator.RegisterOperationMode;
                    // STO and RCL get the key as a register number, and GTO gets it as part of a
                    // line number.
                    switch (operationMode)
                    {
                        case RegisterOperationMode.STOMode:
                            KeyHelper.ProcessNumberKeySTO(calculator, _key);
                            break;
                        case RegisterOperationMode.RCLMode:
                            KeyHelper.ProcessNumberKeyRCL(calculator, _key);
                            break;
                        case RegisterOperationMode.GTOMode:
                            KeyHelper.HandleGTOMode(calculator, _key);
                            break;
                        default:
                            break;
                    }

                    // This tests the mode read before the switch above, so a press already used by
                    // STO, RCL or GTO never also enters the digit 5.
                    if (operationMode == RegisterOperationMode.Normal)
                    {
                        switch (calculator.KeypadMode)
                        {
                            // 5 is a digit
                            case KeypadMode.Normal:
                                calculator.ProcessNumberKeyNormal(_key);
                                break;

                            // 5 is MDY
                            case KeypadMode.gMode:
                                calculator.DateFormat = DateFormat.MDY;
                                break;

                            // 5 is fix number of decimal places to 5
                            case KeypadMode.fMode:
                                // Fixes the display to five decimal places; the digit itself is
                                // not entered.
                                calculator.DecimalPlaces = 5;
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
