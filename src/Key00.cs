using System.Windows;
using System.Windows.Controls;
using OBROREN.Model;

namespace obroren
{
    public class Key00 : System.Windows.Input.ICommand
    {
        string _key = "00";

        public Key00() { }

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
                    KeyHelper.HandleNumericKeyInProgramMode(data, _key);
                }
                else
                {
                    if (data.RegisterOperationMode == RegisterOperationMode.STOMode)
                    {
                        data.StorageRegister[0] = data.GetXAsDouble();
                        data.RegisterOperationMode = RegisterOperationMode.NoOperation;
                    }
                    else if (data.RegisterOperationMode == RegisterOperationMode.RCLMode)
                    {
                        // RCL copies the register into X and then lifts the stack without touching
                        // LastX.
                        data.SetXAsString(data.StorageRegister[0]);
                        data.liftStackNotLastX();
                        data.RegisterOperationMode = RegisterOperationMode.NoOperation;
                    }
                    else if (data.InputMode == InputMode.FirstNumericKeyFirstDig)
                    {
                        // Zero is entered as the first digit, so the stack lifts and input moves
                        // to the following digits unless X reads "-0.". In that case only the
                        // display is reset.
                        if (data.X != "-0.")
                        {
                            data.SetCurrentInputMode(InputMode.FirstNumericKeyNotFirstDig);

                            // "Replicate the '12C behaviour on which keys copy x into t, vs which do not"

                            data.liftStackNotLastX();
                        }

                        data.SetXAsString("0.");
                    }
                    else if (data.InputMode == InputMode.FirstNumericKeyNotFirstDig)
                    {
                        // Later zeros are appended to the X text as typed.
                        data.SetXAsString(data.X + "0");
                    }
                }
                KeyHelper.PostKeyProcess(data, _key);
            }
        }
    }
}
