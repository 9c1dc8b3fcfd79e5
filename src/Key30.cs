/*
 * Handles the subtract key. In program mode it passes the key to KeyHelper, and in STO mode it
 * only sets the mode text. Otherwise it pops X, saves it as last X, pops the next stack value and
 * puts their difference in X. The KeyHelper pre-key and post-key hooks run around every path.
 */
using System.Windows;
using System.Windows.Controls;

namespace obroren
{
    public class Key30 : ICommand
    {
        string _key = Keys.MINUS;

        public Key30() { }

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
                if (data.IsProgramMode)
                {
                    KeyHelper.HandleOperatorKeyInProgramMode(data, _key);
                }  
                else
                {
                    if (data.RegisterOperationMode == RegisterOperationMode.STOMode)
                    {
                        data.OperationModeString = "STO-";
                    }
                    else
                    {
                        double currentX = data.PopXRegister();
                        data.SaveLastX();
                        double currentStack = data.PopStack();
                        // The stack value is the left operand. For example, stack 10 and X 3 give
                        // 7, not -3.
                        double result = currentStack - currentX;
                        data.SetXRegister(result);
                    }
                }
                KeyHelper.PostKeyProcess(data, _key);
            }
        }
    }
}
