/*
 * Handles the 6 key, which enters a digit, computes a weighted mean under the g shift, or fixes
 * six decimal places under the f shift. Every press is framed by KeyHelper.preKeyProcess and
 * KeyHelper.PostKeyProcess. Unlike 4 and 5, this key has no g-shifted special case in program
 * mode. A pending STO, RCL or GTO takes the key before any shift handling, and digit, mean or
 * decimal places are handled only when no operation is pending.
 */
using System.Windows.Input;

namespace obroren
{
    // https://stackoverflow.com/questions/35926413/what-happened-to-icommand
    public class Key06 : ICommand
    {
       /// <summary>
       /// Key code passed to digit entry and to the KeyHelper routines.
       /// </summary>
       private string _key = Keys.SIX;
        #region ICommand

        // Define your execute/CanExecute methods etc etc
        public Key06()
        {
        }
        public bool CanExecute(object parameter)
        {
            return true;
        }

        // Execute method should do processing after a button is clicked
        // in this case the parameter is a Calculator model
        public void Execute(object parameter)
        {
            CalculatorData calculator = parameter as CalculatorData;

            if (calculator != null)
            {
                KeyHelper.preKeyProcess(calculator, _key);
                if (calculator.IsProgramMode)
                {
                    // With no direct program-mode action for this key, every press in program mode
                    // becomes a digit of the program line.
                    KeyHelper.ProcessDigitKeyInProgramMode(calculator, _key);
                }
                else
                {
                    RegisterOperationMode operationMode = calculator.RegisterOperationMode;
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

                    // operationMode holds the mode from before the switch, so a press consumed by
                    // STO, RCL or GTO stops here.
                    if (operationMode == RegisterOperationMode.Normal)
                    {
                        // 6:  1    2    3    4    5    6    7    8    9    
                        switch (calculator.KeypadMode)
                        {
                            // 6 is a digit
                            case KeypadMode.Normal:
                                calculator.ProcessNumberKeyNormal(_key);
                                break;

                            //  6 is weighted mean
                            case KeypadMode.gMode:
                                // R2 holds Σx and R6 holds Σxy, as the Σ+ key accumulates them, so
                                // the mean is Σxy / Σx. For example, the pairs (x 2, y 10) and (x
                                // 3, y 20) give 80 / 5 = 16. When R2 is zero, a statistics error
                                // is raised before the division happens.
                                if (calculator._stoRegisters[2] == 0)
                                {
                                    throw new CalculationException(ExceptionType.STATISTICS, "R2 = 0");
                                }
                                calculator.SetXRegister(calculator._stoRegisters[6] / calculator._stoRegisters[2]);
                                break;

                            //  6 is fix number of decimal places to 6
                            case KeypadMode.fMode:
                                calculator.DecimalPlaces = 6;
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
