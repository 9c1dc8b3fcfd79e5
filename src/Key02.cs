/*
 * Handles the key that enters the digit 2. In shifted modes it either sets two decimal places or
 * estimates y from a linear fit of the statistics registers. The dispatch matches the other digit
 * keys: preKeyProcess runs first, then program recording, a pending STO, RCL or GTO, or the keypad
 * mode, and PostKeyProcess runs last unless a CalculationException skips it.
 */
namespace obroren
{
    using System.Windows.Input;

    public class Key02 : ICommand
    {
        private string _key = Keys.TWO;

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
                    KeyHelper.ProcessDigitKeyInProgramMode(calculatorData, this._key);
                }
                else
                {
                    switch (calculatorData.RegisterOperationMode)
                    {
                        case RegisterOperationMode.STOMode:
                            KeyHelper.ProcessNumberKeySTO(calculatorData, this._key);
                            break;
                        case RegisterOperationMode.RCLMode:
                            KeyHelper.ProcessNumberKeyRCL(calculatorData, this._key);
                            break;
                        case RegisterOperationMode.GTOMode:
                            KeyHelper.HandleGTOMode(calculatorData, this._key);
                            break;
                        case RegisterOperationMode.Normal:
                            switch (calculatorData.KeypadMode)
                            {
                                case KeypadMode.Normal:
                                    calculatorData.ProcessNumberKeyNormal(this._key);
                                    break;
                                case KeypadMode.gMode:
                                    // The precondition matches the x estimate: R1 and R1·R3 −
                                    // R2·R2 must both be nonzero, and when both fail the later
                                    // message wins.
                                    double sumXsquaredN = calculatorData._stoRegisters[1] * calculatorData._stoRegisters[3] - calculatorData._stoRegisters[2] * calculatorData._stoRegisters[2];
                                    string exMessage = string.Empty;
                                    if (calculatorData._stoRegisters[1] == 0)
                                    {
                                        exMessage = "R1 = 0";
                                    }

                                    if (sumXsquaredN == 0)
                                    {
                                        exMessage = "Condition test failed";
                                    }

                                    if (exMessage != string.Empty)
                                    {
                                        throw new CalculationException(ExceptionType.STATISTICS, exMessage);
                                    }

                                    // The slope only multiplies here, so unlike the x estimate a
                                    // zero slope needs no check.
                                    double slope, intercept, corrCoeff;
                                    ProcessorHelper.LinearRegression(calculatorData, out slope, out intercept, out corrCoeff);
                                    // The popped X is the x value at which the fit is evaluated.
                                    double pop = calculatorData.PopXRegister();
                                    calculatorData.SaveLastX();
                                    // r is set before the estimate, so the estimate is what X
                                    // holds at the end.
                                    calculatorData.SetXRegister(corrCoeff);

                                    // Example: intercept 2, slope 3 and x 4 give ŷ = 2 + 3·4 = 14.
                                    double yhat = intercept + slope * pop;
                                    calculatorData.SetXRegister(yhat);
                                    break;
                                case KeypadMode.fMode:
                                    // Under f the digit sets two decimal places.
                                    calculatorData.DecimalPlaces = 2;
                                    break;
                            }

                            break;
                    }
                }

                KeyHelper.PostKeyProcess(calculatorData, this._key);
            }
        }
    }
}
