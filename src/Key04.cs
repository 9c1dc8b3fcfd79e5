/*
 * Handles the 4 key of a keypad-driven calculator model as a command bound to a button, with the
 * CalculatorData passed in as the command parameter. Each press runs KeyHelper.preKeyProcess first
 * and KeyHelper.PostKeyProcess last, and in between takes exactly one path. In program mode, a
 * g-shifted press sets the day-month-year date format at once, and any other press adds the digit
 * to the program. Outside program mode, a pending STO, RCL or GTO consumes the key. Only when no
 * operation is pending does the shift state choose between digit entry, date format and four
 * decimal places.
 */
using System;
using System.Windows.Input;

namespace obroren
{
    // https://stackoverflow.com/questions/35926413/what-happened-to-icommand
    public class Key04 : ICommand
    {
        /// <summary>
        /// Key code handed to every KeyHelper call and to digit entry, so this class differs from
        /// the other digit keys mainly by this value.
        /// </summary>
        private string _key = Keys.FOUR;
        #region ICommand

        // Define your execute/CanExecute methods etc etc
        public Key04()
        {
        }
        public bool CanExecute(object parameter)
        {
            // The button is always enabled, and Execute decides whether a press has any effect.
            return true;
        }

        // Execute method should do processing after a button is clicked
        // in this case the parameter is a Calculator model
        public void Execute(object parameter)
        {
            // A parameter that is null or of another type makes the press do nothing at all, not
            // even the pre and post processing.
            CalculatorData calculator = parameter as CalculatorData;

            if (calculator != null)
            {
                KeyHelper.preKeyProcess(calculator, _key);
                if (calculator.IsProgramMode)
                {
                    // Here the date format is applied directly instead of being recorded as a
                    // program step, so the shift, its label and the input line are all reset by
                    // hand.
                    if (calculator.KeypadMode == KeypadMode.gMode)
                    {
                        calculator.DateFormat = DateFormat.DMY;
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
                    // 4: beg  END   g  D.MY  M.DY   g   4   S̄    FIX
                    RegisterOperationMode operationMode = calculator.RegisterOperationMode;
                    // Each pending register operation hands the key to its own KeyHelper routine,
                    // which receives the key code as the register or line number.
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

                    // The mode is copied into operationMode before the switch, so a STO, RCL or
                    // GTO handler that returns the calculator to Normal does not make the same
                    // press also enter a digit.
                    if (operationMode == RegisterOperationMode.Normal)
                    {
                        // 4 is a digit
                        switch (calculator.KeypadMode)
                        {
                            case KeypadMode.Normal:
                                calculator.ProcessNumberKeyNormal(_key);
                                break;
                    
                            // 4 is DMY
                            case KeypadMode.gMode:
                                calculator.DateFormat = DateFormat.DMY;
                                break;

                            // 4 is fix number of decimal places to 4
                            case KeypadMode.fMode:
                                calculator.DecimalPlaces = 4;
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
