/*
 * Handles the % key. Unshifted, it gives X percent of Y. Under g it keeps only the integer part of
 * X. Under f it steps through the payment periods and leaves the interest amount in X. Each press
 * is wrapped in pre and post processing, and in program mode the key is only recorded.
 */
using System.Windows.Input;

namespace obroren
{
    // https://stackoverflow.com/questions/35926413/what-happened-to-icommand
    public class Key25 : ICommand
    {
        /// <summary>
        /// Key code recorded in programs and passed to the KeyHelper routines.
        /// </summary>
        private string _key = Keys.Perct;
        #region ICommand

        // Define your execute/CanExecute methods etc etc
        public Key25()
        {
        }
        public bool CanExecute(object parameter)
        {
            return true;
        }

        // Execute method should do processing after a button is clicked
        // in this case processes does decimal portion of integer portion
        // and percentage of y in terms of x 
        public void Execute(object parameter)
        {
            CalculatorData calculator = parameter as CalculatorData;

            if (calculator != null)
            {
                KeyHelper.preKeyProcess(calculator, _key);
                if (calculator.IsProgramMode)
                {
                    KeyHelper.AddKeyToCurrentProgramLine(calculator, _key, true);
                }
                else
                {
                    // 25: ?   %  Int   Δ%  Prt  Frc    %T  INTG
                    switch (calculator.KeypadMode)
                    {
                        // 25 Percentage of y in terms of x
                        case KeypadMode.Normal:
                            // Y is only read, not removed, so with Y 200 and X 15 the result is
                            // 0.15 × 200 = 30, and 200 stays on the stack for further use.
                            double value1 = calculator.PopXRegister() / 100;
                            calculator.SaveLastX();
                            double topStackValue = calculator.PeekStack();
                            calculator.SetXRegister(value1 * topStackValue);
                            break;
                        // 25 INTG
                        case KeypadMode.gMode:
                            calculator.SaveLastX();
                            // The cast to long cuts toward zero, so 2.7 gives 2 and -2.7 gives -2.
                            calculator.SetXRegister((long)calculator.PopXRegister());
                            break;
                        // 25 shows the interest portion of the payment and current present value in bottom display
                        case KeypadMode.fMode:
                            // The compound-interest checks run before any period is processed.
                            KeyHelper.CompoundInterestConditionsCheck(calculator);

                            double pv = calculator.PresentValue;
                            double interestValue = 0;
                            double numberOfPeriod = calculator.XRegisterValue;
                            // X gives the number of periods to step through. In each period the
                            // interest is pv × rate / n, and that amount is taken off pv. For
                            // example, pv 1000, rate 0.12 and n 12 give an interest of 10 and a pv
                            // of 990 after one period.
                            for (int i = 1; i <= numberOfPeriod; ++i)
                            {
                                // In period n, the interest is set to whatever pv remains above
                                // the future value, and pv drops to 0.
                                if (i == calculator.NumberOfPeriod)
                                {
                                    interestValue = pv - calculator.FutureValue;
                                    pv = 0;
                                }
                                else
                                {
                                    interestValue = pv * calculator.InterestRate / calculator.NumberOfPeriod;
                                    pv = pv - interestValue;
                                }
                            }
                            // The remaining value above the future value is set first, and then
                            // the interest is set last with the call below.
                            if (pv > calculator.FutureValue)
                            {
                                calculator.SetXRegister(pv - calculator.FutureValue);
                            }
                            else
                            {
                                calculator.SetXRegister(pv);
                            }
                            calculator.SetXRegister(interestValue);
                            break;                        
                        default:
                            break;
                    }
                }
                KeyHelper.PostKeyProcess(calculator, _key);
            }
        }
        #endregion

    }

}
