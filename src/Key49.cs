using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace obroren
{
    // https://stackoverflow.com/questions/35926413/what-happened-to-icommand
    public class Key49 : ICommand
    {
        private string _key = Keys.SIGMA;
        #region ICommand

        // Define your execute/CanExecute methods etc etc
        public Key49()
        {
        }
        public bool CanExecute(object parameter)
        {
            return true;
        }

        // Execute method should do processing after a button is clicked
        // in this case accumulates the value to the statistical registers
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
                    double x;
                    double y;

                    // 49: x<>y  x̅w  Σ-  L.R. x̂,r    ŷ
                    switch (calculator.KeypadMode)
                    {
                        //  49 adds a pair of data points to the statistical registers
                        case KeypadMode.Normal:
                        case KeypadMode.fMode:
                            // X is popped and Y only peeked, so Y stays on the stack for the next
                            // entry.
                            x = calculator.PopXRegister();
                            calculator.SaveLastX();
                            y = calculator.PeekStack();

                            // R1 to R6 hold n, Σx, Σx², Σy, Σy² and Σxy. Other keys read them, so
                            // the order must not change.
                            calculator._stoRegisters[1] += 1;    // n
                            calculator._stoRegisters[2] += x;  // ∑x
                            calculator._stoRegisters[3] += x * x;    // ∑x* x
                            calculator._stoRegisters[4] += y;   // ∑y
                            calculator._stoRegisters[5] += y * y;  // ∑y* y
                            calculator._stoRegisters[6] += x * y;  // ∑xy

                            // The raw pairs are kept as well as the sums.
                            calculator._statXStack.Add(x);
                            calculator._statYStack.Add(y);

                            calculator.SetXRegister(calculator._stoRegisters[1]);    // n
                            break;

                        // 49 is subtracts a pair of data points from the statistical registers
                        case KeypadMode.gMode:
                            // Σ- undoes a Σ+ with the same pair; n can go negative if the pair was
                            // never added.
                            x = calculator.PopXRegister();
                            calculator.SaveLastX();
                            y = calculator.PeekStack();

                            calculator._stoRegisters[1] -= 1;    // n
                            calculator._stoRegisters[2] -= x;  // ∑x
                            calculator._stoRegisters[3] -= x * x;    // ∑x* x
                            calculator._stoRegisters[4] -= y;   // ∑y
                            calculator._stoRegisters[5] -= y * y;  // ∑y* y
                            calculator._stoRegisters[6] -= x * y;  // ∑xy

                            // Removes the first entry whose x and y both match, so the pairs stay
                            // together.
                            for (int i = 0; i < calculator._statXStack.Count; i++)
                            {
                                if (calculator._statXStack[i] == x && calculator._statYStack[i] == y)
                                {
                                    calculator._statXStack.RemoveAt(i);
                                    calculator._statYStack.RemoveAt(i);
                                    break;
                                }
                            }

                            calculator.SetXRegister(calculator._stoRegisters[1]);    // n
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
