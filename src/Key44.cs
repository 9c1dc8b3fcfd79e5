/*
 * Handles STO by putting CalculatorData into STO mode with the label "STO", so the next key's
 * STOMode branch, as in the n, i and PV keys, stores X. In program mode, the line being entered is
 * reset and STO is recorded first.
 */
namespace obroren
{
    using System.Windows.Input;

    public class Key44 : ICommand
    {
        private string _key = Keys.STO;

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

                calculatorData.RegisterOperationMode = RegisterOperationMode.STOMode;
                calculatorData.OperationModeString = "STO";
                KeyHelper.PostKeyProcess(calculatorData, this._key);
            }
        }
    }
}
