/*
 * Command for Keys.PLUS: in program mode the key is recorded as an operator; otherwise, unless STO
 * is pending, X and Y are replaced by their sum, and with STO pending only the status text changes
 * to STO+.
 */
namespace obroren
{
    public class Key40 : ICommand
    {
        private string _key = Keys.PLUS;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            var data = parameter as CalculatorData;
            if (data != null)
            {
                KeyHelper.preKeyProcess(data, _key);
                if (data.IsProgramMode)
                {
                    KeyHelper.HandleOperatorKeyInProgramMode(data, _key);
                }
                else
                {
                    if (data.RegisterOperationMode != RegisterOperationMode.STOMode)
                    {
                        // PopXRegister clears the insert flag, so SetXRegister overwrites X
                        // instead of pushing: X=3 over Y=2 gives X=5, with Z and T dropped one
                        // level.
                        var xValue = data.PopXRegister();
                        data.SaveLastX();
                        var yValue = data.PopStack();
                        data.SetXRegister(xValue + yValue);
                    }
                    else
                    {
                        data.OperationModeString = "STO+";
                    }
                }
                KeyHelper.PostKeyProcess(data, _key);
            }
        }
    }
}
