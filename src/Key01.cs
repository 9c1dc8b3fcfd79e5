/*
 * Handles the key that enters the digit 1. In shifted modes it either sets one decimal place or
 * estimates x from a linear fit of the statistics registers. Every press runs preKeyProcess first
 * and PostKeyProcess last. In between, program mode records the digit, a pending STO, RCL or GTO
 * uses it as a register or line number, and otherwise the keypad mode picks the action. A thrown
 * CalculationException leaves Execute before PostKeyProcess runs.
 */
namespace obroren
{
    using System.Windows.Input;

    public class Key01 : ICommand
    {
        private string _key = Keys.ONE;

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
                    // The register operation mode is set by a preceding STO, RCL or GTO key, and
                    // this digit completes that operation.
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
                                    // This is R1·R3 − R2·R2 from storage registers 1 to 3. A zero
                                    // result, or a zero R1, stops the estimate before
                                    // LinearRegression is called.
                                    double sumXsquaredN = calculatorData._stoRegisters[1] * calculatorData._stoRegisters[3] - calculatorData._stoRegisters[2] * calculatorData._stoRegisters[2];
                                    string exMessage = string.Empty;
                                    if (calculatorData._stoRegisters[1] == 0)
                                    {
                                        exMessage = "R1 = 0";
                                    }

                                    // This test runs second, so when R1 and the product difference
                                    // are both zero the reported message is "Condition test
                                    // failed".
                                    if (sumXsquaredN == 0)
                                    {
                                        exMessage = "Condition test failed";
                                    }

                                    if (exMessage != string.Empty)
                                    {
                                        throw new CalculationException(ExceptionType.STATISTICS, exMessage);
                                    }

                                    double slope, intercept, corrCoeff;
                                    ProcessorHelper.LinearRegression(calculatorData, out slope, out intercept, out corrCoeff);
                                    // With equal y values the slope is 0 and no x can be estimated.
                                    if (slope == 0)
                                    {
                                        throw new CalculationException(ExceptionType.STATISTICS, "Slope = 0");
                                    }
                                    // The popped X is the y value that the fit is solved for.
                                    double pop = calculatorData.PopXRegister();
                                    calculatorData.SaveLastX();
                                    // The correlation coefficient is set first and the estimate
                                    // last, so X holds the estimate when the key ends.
                                    calculatorData.SetXRegister(corrCoeff);

                                    // Example: y = 14, intercept 2, slope 3 gives x̂ = 4.
                                    double xhat = (pop - intercept) / slope;
                                    calculatorData.SetXRegister(xhat);
                                    break;
                                case KeypadMode.fMode:
                                    // Under f the digit sets the number of decimal places shown.
                                    calculatorData.DecimalPlaces = 1;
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
