/*
 * Implements the multiply, f prefix and R/S calculator keys as ICommand objects that act on a
 * CalculatorData passed as the command parameter. Each Execute ignores any other parameter and
 * wraps its work between KeyHelper.preKeyProcess and KeyHelper.PostKeyProcess. It then branches on
 * IsProgramMode, so a key is either recorded as a program step or acted on directly. The f key
 * sets the keypad mode that R/S reads to toggle program mode.
 */
using System.Windows.Input;
using System.Windows;
using System.Xml.Serialization;

namespace obroren
{
    public class Key20 : ICommand
    {
        string _key = Keys.MULTIPLY;
        public Key20()
        {

        }
        /// <summary>
        /// Always true, so a bound key stays enabled whatever the calculator state.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            CalculatorData _data = parameter as CalculatorData;

            if (_data != null)
            {
                KeyHelper.preKeyProcess(_data, _key);

                if (_data.IsProgramMode)
                {
                    KeyHelper.HandleOperatorKeyInProgramMode(_data, _key);
                }
                else
                {
                    // With STO pending, only the mode text changes; the stack is left untouched.
                    if (_data.RegisterOperationMode == RegisterOperationMode.STOMode)
                    {
                        _data.OperationModeString = "STO×";
                    }
                    else
                    {
                        // Pops X, calls SaveLastX, then pops the next stack value and multiplies;
                        // for example, X=3 above 4 leaves 12 in X.
                        double xRegValue = _data.PopXRegister();
                        _data.SaveLastX();
                        double value2 = _data.PopStack();
                        double result = xRegValue * value2;
                        _data.SetXRegister(result);
                    }
                }

                KeyHelper.PostKeyProcess(_data, _key);
            }
        }
    }

    public class Key42 : ICommand
    {
        string _key = Keys.f;
        public Key42()
        {

        }
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            CalculatorData _data = parameter as CalculatorData;

            if (_data != null)
            {
                KeyHelper.preKeyProcess(_data, _key);

                if (_data.IsProgramMode)
                {
                    // In program mode the f key starts a fresh input line before being added to
                    // it.
                    _data.ResetInputProgramLine();
                    KeyHelper.AddKeyToCurrentProgramLine(_data, _key, false);
                }

                // Set in both modes so that the next key, such as R/S, sees f mode.
                _data.KeypadMode = KeypadMode.fMode;
                _data.KeypadModeString = "f";

                KeyHelper.PostKeyProcess(_data, _key);
            }
        }
    }

    public class Key31 : ICommand
    {
        string _key = Keys.RDivByS;
        public Key31()
        {

        }
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            CalculatorData _data = parameter as CalculatorData;

            if (_data != null)
            {
                KeyHelper.preKeyProcess(_data, _key);

                // R/S is stored as a program step unless f is pending, so pressing f then R/S
                // toggles program mode even while programming.
                if (_data.IsProgramMode && _data.KeypadMode != KeypadMode.fMode)
                {
                    KeyHelper.AddKeyToCurrentProgramLine(_data, _key, true);
                }
                else
                {
                    // Only f mode has a case, so outside program mode R/S without f changes
                    // nothing here.
                    switch (_data.KeypadMode)
                    {
                        case KeypadMode.fMode: //toggle program mode when under f mode.
                            // Leaving program mode resets the line index, and entering it shows
                            // the current program line.
                            if (_data.IsProgramMode)
                            {
                                _data.ResetLineIndex();
                            }

                            _data.IsProgramMode = !_data.IsProgramMode;

                            if (_data.IsProgramMode)
                            {
                                _data.DisplayCurrentProgramLineInLine1();
                            }
                            break;
                    }
                }

                KeyHelper.PostKeyProcess(_data, _key);
            }
        }
    }
}
