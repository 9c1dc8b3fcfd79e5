/*
 * Handles RCL by putting CalculatorData into RCL mode with the label "RCL", so the next key's
 * RCLMode branch, as in the n, i and PV keys, recalls its value. In program mode, the line being
 * entered is reset and RCL is recorded first.
 */
namespace obroren
{
    using System.Windows.Input;

    public class Key45 : ICommand
    {
        private string _key = Keys.RCL;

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
                    calculatorData.ResetInputProgramLine();
                    KeyHelper.AddKeyToCurrentProgramLine(calculatorData, this._key, false);
                }

                calculatorData.RegisterOperationMode = RegisterOperationMode.RCLMode;
                calculatorData.OperationModeString = "RCL";
                KeyHelper.PostKeyProcess(calculatorData, this._key);
            }
        }
    }
}
