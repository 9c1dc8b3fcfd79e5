/*
 * Handles the ON key. Outside program mode, the Normal keypad calls Clear and the g-shifted keypad
 * calls ClearAll. In program mode it resets the program line being entered. The shared pre-key and
 * post-key hooks wrap both paths.
 */
using System.Windows;
using System.Windows.Controls;

namespace obroren
{
    public class Key41 : ICommand
    {
        string _key = Keys.ON;

        public Key41() { }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            CalculatorData data = parameter as CalculatorData;

            if (data != null)
            {
                KeyHelper.preKeyProcess(data, _key);
                if (!data.IsProgramMode)
                {
                    switch(data.KeypadMode)
                    {
                        case KeypadMode.Normal:
                            data.Clear();
                            break;
                        case KeypadMode.gMode:
                            data.ClearAll();
                            break;
                        // Any other keypad mode leaves the data untouched, but the pre-key and
                        // post-key hooks still run.
                        default:
                            break;
                    }
                }                
                else if (data.IsProgramMode)
                {
                    data.ResetInputProgramLine();
                }
                KeyHelper.PostKeyProcess(data, _key);
            }
        }
    }
}
