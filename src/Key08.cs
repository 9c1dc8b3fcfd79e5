/*
 * Command for Keys.EIGHT, run against the CalculatorData passed as its parameter; any other
 * parameter does nothing. preKeyProcess and PostKeyProcess wrap every handled press. In program
 * mode the digit is recorded. Otherwise a pending STO, RCL or GTO takes it as an operand, and only
 * when none is pending does the keypad shift decide: plain entry appends the digit, g sets
 * payments to end of period, and f sets eight decimal places.
 */
namespace obroren
{
    public class Key08 : ICommand
    {
        private string _key = Keys.EIGHT;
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
                    KeyHelper.ProcessDigitKeyInProgramMode(data, _key);
                }
                else
                {
                    // A pending register operation wins over any f or g shift.
                    switch (data.RegisterOperationMode)
                    {
                        case RegisterOperationMode.STOMode:
                            KeyHelper.ProcessNumberKeySTO(data, _key);
                            break;
                        case RegisterOperationMode.RCLMode:
                            KeyHelper.ProcessNumberKeyRCL(data, _key);
                            break;
                        case RegisterOperationMode.GTOMode:
                            KeyHelper.HandleGTOMode(data, _key);
                            break;
                        default:
                            switch (data.KeypadMode)
                            {
                                case KeypadMode.Normal:
                                    data.ProcessNumberKeyNormal(_key);
                                    break;
                                case KeypadMode.gMode:
                                    data.PaymentMode = PaymentMode.End;
                                    break;
                                case KeypadMode.fMode:
                                    // The DecimalPlaces setter also ends scientific notation.
                                    data.DecimalPlaces = 8;
                                    break;
                            }
                            break;
                    }
                }
                KeyHelper.PostKeyProcess(data, _key);
            }
        }
    }
}
