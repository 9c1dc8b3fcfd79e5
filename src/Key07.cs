/*
 * Handles a press of the key whose code is Keys.SEVEN, acting on the CalculatorData passed in as
 * the command parameter. Each press first runs the shared pre-key step, then dispatches on state:
 * program mode hands the digit to the program-mode handler; a pending STO, RCL or GTO uses it as
 * an operand; otherwise the keypad mode picks between ordinary digit entry, setting payments to
 * Begin, or setting seven decimal places. The shared post-key step runs last.
 */
using System;
using System.Windows;
using obroren;
using System.Resources;

namespace obroren
{
    public class Key07 : ICommand
    {

        string _key = Keys.SEVEN;

        public Key07()
        { }

        #region ICommand Members

        public bool CanExecute(Object parameter)
        {
            return true;
        }

        public void Execute(Object parameter)
        {

            // A parameter of any other type, or null, makes the press do nothing, not even the
            // pre-key and post-key steps.
            CalculatorData calculatorData = parameter as CalculatorData;

            if (calculatorData != null)
            {

                // logic for pre-key operations
                KeyHelper.preKeyProcess(calculatorData, _key);

                // Program mode takes precedence, so register and keypad modes are not consulted
                // here while it is on.
                if (calculatorData.IsProgramMode)
                {
                    KeyHelper.ProcessDigitKeyInProgramMode(calculatorData, _key);
                }
                else
                {

                    switch (calculatorData.RegisterOperationMode)
                    {
                        case RegisterOperationMode.STOMode:
                            KeyHelper.ProcessNumberKeySTO(calculatorData, _key);

                            break;
                        case RegisterOperationMode.RCLMode:
                            KeyHelper.ProcessNumberKeyRCL(calculatorData, _key);

                            break;
                        case RegisterOperationMode.GTOMode:
                            KeyHelper.HandleGTOMode(calculatorData, _key);
                            break;
                        default:  // normal (interactive the keypad) operation

                            switch (calculatorData.KeypadMode)
                            {
                                case KeypadMode.Normal:
                                    calculatorData.ProcessNumberKeyNormal(_key);
                                    break;
                                case KeypadMode.gMode:
                                    calculatorData.PaymentMode = PaymentMode.Begin;
                                    break;
                                case KeypadMode.fMode:
                                    // With the f prefix, this key sets the decimal-places value to
                                    // 7 instead of entering a digit.
                                    calculatorData.DecimalPlaces = 7;
                                    break;
                            }
                            break;
                    }

                }

                // logic for post-key operations
                KeyHelper.PostKeyProcess(calculatorData, _key);

            }
        }

        #endregion

    }
}
