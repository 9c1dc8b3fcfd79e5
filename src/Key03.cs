/*
 * Handles the digit 3 key. It enters the digit, completes a pending STO, RCL or GTO, sets three
 * decimal places under f, and computes the factorial of X under g. In program mode the digit is
 * recorded instead. preKeyProcess and PostKeyProcess wrap every press except one that throws.
 */
namespace obroren
{
    using System;
    using System.Windows.Input;

    public class Key03 : ICommand
    {
        private string _key = Keys.THREE;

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
                    // A pending STO, RCL or GTO takes the digit as its register or line number.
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
                                    string exMessage = string.Empty;
                                    // Both checks run and the noninteger one comes second, so X =
                                    // −2.5 fails with "X is noninteger" rather than "X < 0".
                                    if (calculatorData.XRegisterValue < 0)
                                    {
                                        exMessage = "X < 0";
                                    }

                                    if (Math.Floor(calculatorData.XRegisterValue) != calculatorData.XRegisterValue)
                                    {
                                        exMessage = "X is noninteger";
                                    }

                                    if (exMessage != string.Empty)
                                    {
                                        // The exception is thrown before SaveLastX or any pop, so
                                        // a failing press changes neither last X nor the stack in
                                        // this branch.
                                        throw new CalculationException(ExceptionType.MATHEMATICS, exMessage);
                                    }

                                    calculatorData.SaveLastX();
                                    // X has passed the integer test, so the cast to long drops no
                                    // fraction. PopXRegister removes X and SetXRegister puts the
                                    // result in its place.
                                    calculatorData.SetXRegister(ProcessorHelper.Factorial((long)calculatorData.PopXRegister()));
                                    break;
                                case KeypadMode.fMode:
                                    // Under f the digit sets three decimal places.
                                    calculatorData.DecimalPlaces = 3;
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
