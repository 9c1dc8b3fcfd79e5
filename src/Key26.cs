/*
 * Handles the EEX key. Unshifted or under f, it starts the exponent of the number being typed.
 * Under g it computes the days between the start date in Y and the end date in X. STO EEX toggles
 * between compound and simple interest, even in program mode, where the key is otherwise only
 * recorded. Every press is wrapped in pre and post processing.
 */
using System;
using System.Windows.Input;

namespace obroren
{
    // https://stackoverflow.com/questions/35926413/what-happened-to-icommand
    public class Key26 : ICommand
    {
        /// <summary>
        /// Key code recorded in programs and passed to the KeyHelper routines.
        /// </summary>
        private string _key = Keys.EEX;
        #region ICommand

        // Define your execute/CanExecute methods etc etc
        public Key26()
        {
        }
        public bool CanExecute(object parameter)
        {
            return true;
        }

        // Execute method should do processing after a button is clicked
        // in this case the value is ENG
        public void Execute(object parameter)
        {
            CalculatorData calculator = parameter as CalculatorData;

            if (calculator != null)
            {
                KeyHelper.preKeyProcess(calculator, _key);
                if (calculator.IsProgramMode)
                {
                    // STO followed by EEX is carried out directly rather than recorded, so the
                    // pending STO and the program input line are reset here.
                    if (calculator.RegisterOperationMode == RegisterOperationMode.STOMode)
                    {
                        calculator.IsCompoundInterest = !calculator.IsCompoundInterest;
                        calculator.RegisterOperationMode = RegisterOperationMode.Normal;
                        calculator.OperationModeString = String.Empty;
                        calculator.ResetInputProgramLine();
                    }
                    else
                    {
                        KeyHelper.AddKeyToCurrentProgramLine(calculator, _key, true);
                    }
                }
                else
                {
                    // 26: p/r  INT  D.MY  M.DY  360  365  →ΔDYS ΔDYS  dy/dx
                    RegisterOperationMode operationMode = calculator.RegisterOperationMode;
                    switch (operationMode)
                    {
                        // 26 STO ENG
                        case RegisterOperationMode.STOMode:
                            calculator.TerminateDigitInput();
                            calculator.ClearDisplayLine2Raw();
                            calculator.IsDateValueInXRegister = false;
                            // Each STO EEX flips the interest mode, so pressing it twice restores
                            // the original mode.
                            calculator.IsCompoundInterest = !calculator.IsCompoundInterest;
                            calculator.RegisterOperationMode = RegisterOperationMode.Normal;
                            calculator.OperationModeString = String.Empty;
                            break;
                        default:
                            break;
                    }

                    // This uses the mode read before the switch, so the press that finished STO
                    // EEX goes no further.
                    if (operationMode == RegisterOperationMode.Normal)
                    {
                        switch (calculator.KeypadMode)
                        {
                            // 26 is ENG
                            case KeypadMode.Normal:
                            case KeypadMode.fMode:
                                // When no number is being typed, X is pushed and the display
                                // starts as "1E". This way, EEX pressed before any digit gives a
                                // mantissa of 1, so EEX 3 enters 1E3.
                                if (calculator.ResetInput)
                                {
                                    calculator.PushXRegisterIntoStack();
                                    calculator.ClearDisplayLine1Raw();
                                    calculator.DisplayLine1.Append("1E");
                                    calculator.ResetInput = false;
                                }
                                else if (!calculator.DisplayLine1.ToString().Contains("E"))
                                {
                                    // Adds an E only if the text has none yet, so a number has at
                                    // most one exponent.
                                    calculator.DisplayLine1.Append("E");
                                }
                                break;

                            // 26 is days between two dates
                            case KeypadMode.gMode:
                                // The end date comes from X and the start date from Y, read before
                                // either value is removed.
                                double endDate = calculator.XRegisterValue;
                                double startDate = calculator.PeekStack();
                                DateTime startDateCalendar = calculator.GetCalendarFromDouble(startDate);
                                DateTime endDateCalendar = calculator.GetCalendarFromDouble(endDate);
                                // Removes both dates, so the results take their place.
                                calculator.PopXRegister();
                                calculator.SaveLastX();
                                calculator.PopStack(); // pass from Start Date to top of result stack

                                double noOfCalendarDays = ProcessorHelper.CalcCalendarDays(startDateCalendar, endDateCalendar);
                                double noOfThirtyBaseDays = ProcessorHelper.Calc30BaseDays(startDateCalendar, endDateCalendar);
                                // The 30-day-basis count is set first and the calendar-day count
                                // last.
                                calculator.SetXRegister(noOfThirtyBaseDays);
                                calculator.SetXRegister(noOfCalendarDays);
                                break;
                            default:
                                break;
                        }
                    }
                }
                KeyHelper.PostKeyProcess(calculator, _key);
            }
        }
        #endregion

    }

}
