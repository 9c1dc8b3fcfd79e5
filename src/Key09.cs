namespace obroren
{
    public class Key09 : ICommand
    {
        private string _key = Keys.NINE;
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
                                    // With LastProgramLineIndex 12 this reads 99 program lines, 12
                                    // used.
                                    data.SetDisplayLine2("99 program lines, " + data.LastProgramLineIndex + " used.");
                                    break;
                                case KeypadMode.fMode:
                                    data.DecimalPlaces = 9;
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
