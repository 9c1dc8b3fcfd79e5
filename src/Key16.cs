/*
 * Handles the CHS key. Without the g shift, it flips the sign of the number being typed by editing
 * the display text, or changes the sign of X when no number is being typed. With g it adds X days
 * to the date in Y and leaves the new date in X, coded as a number in the current date format.
 * Every press is wrapped in pre and post processing, and in program mode the key is only recorded.
 */
using System;
using System.Globalization;
using System.Windows.Input;

namespace obroren
{
    // https://stackoverflow.com/questions/35926413/what-happened-to-icommand
    public class Key16 : ICommand
    {
        /// <summary>
        /// Key code recorded in programs and passed to the KeyHelper routines.
        /// </summary>
        private string _key = Keys.CHS;
        #region ICommand

        // Define your execute/CanExecute methods etc etc
        public Key16()
        {
        }
        public bool CanExecute(object parameter)
        {
            return true;
        }

        // Execute method should do processing after a button is clicked
        // in this case is processes the values of the dates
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
                    // 16: g   z  %T   A  MR  YR  Δ%   x̄  Δ%
                    switch (calculator.KeypadMode)
                    {
                        // 16 is exchange sign
                        case KeypadMode.Normal:
                        case KeypadMode.fMode:
                            // ResetInput is false while a number is being typed, so the sign is
                            // changed in the display text and not in X.
                            if (!calculator.ResetInput)
                            {
                                string tempValue = calculator.DisplayLine1.ToString();
                                calculator.DisplayLine1.Length = 0; // clear strings
                                // With an exponent present, the exponent sign flips and the
                                // mantissa is left as it is. For example, "1.5E3" becomes
                                // "1.5E-3", and "1.5E-3" becomes "1.5E3".
                                if (tempValue.Contains("E"))
                                {
                                    string[] tempSplitValue = tempValue.Split('E');
                                    // Used when the text has no part after E.
                                    string exponent = "00";
                                    // prevent crash: cannot rely on E splitted item have always more than 1 element
                                    if (tempSplitValue.Length > 1)
                                        exponent = tempSplitValue[1];
                                    if (!exponent.Contains("-"))
                                    {
                                        calculator.DisplayLine1.Append(tempSplitValue[0] + "E-" + exponent);
                                    }
                                    else
                                    {
                                        calculator.DisplayLine1.Append(tempSplitValue[0] + "E" + exponent.Replace("-", ""));
                                    }
                                }
                                else
                                {
                                    // Without an exponent, an existing minus sign is removed and
                                    // otherwise one is put in front, so "-12" becomes "12" and
                                    // "12" becomes "-12".
                                    if (tempValue.Contains("-"))
                                    {
                                        calculator.DisplayLine1.Append(tempValue.Replace("-", ""));
                                    }
                                    else
                                    {
                                        calculator.DisplayLine1.Append("-" + tempValue);
                                    }
                                }
                            }
                            else
                            {
                                // is Change ' While not already in the middle of entering a number
                                calculator.ChangeXRegisterSign();
                            }
                            break;

                        // 16 is Date calculation
                        case KeypadMode.gMode:
                            //Go From date before to after 07.24.2011 12
                            double fromDate = calculator.PeekStack();
                            // The start date is read from Y without removing it, and the day count
                            // is then popped from X.
                            DateTime calculatedDate = calculator.GetCalendarFromDouble(fromDate);
                            double noOfDays = calculator.PopXRegister();
                            calculator.SaveLastX();
                            // Removes the start date, so the computed date takes its place in X.
                            calculator.PopStack(); //go from date before

                            //Calculate Date with number of day before or after and store it in the calculatedDate var
                            calculatedDate = calculatedDate.AddDays((int)noOfDays);

                            //Put that date into display
                            string displayDateValue = "";
                            // DMY builds the day, a point, a two-digit month and the year, so 24
                            // July 2011 becomes "24.072011", read as 24.072011. Only the month
                            // gets a leading zero here.
                            if (calculator.DateFormat == DateFormat.DMY)
                            {
                                if (calculatedDate.Month <= 9)
                                {
                                    displayDateValue = calculatedDate.Day + "." + "0" + calculatedDate.Month + calculatedDate.Year;
                                }
                                else
                                {
                                    displayDateValue = calculatedDate.Day + "." + calculatedDate.Month + calculatedDate.Year;
                                }
                            }
                            else
                            {
                                // MDY builds the month, a point, a two-digit day and the year, so
                                // 24 July 2011 becomes "7.242011".
                                if (calculatedDate.Day <= 9)
                                {
                                    displayDateValue = calculatedDate.Month + "." + "0" + calculatedDate.Day + calculatedDate.Year;
                                }
                                else
                                {
                                    displayDateValue = calculatedDate.Month + "." + calculatedDate.Day + calculatedDate.Year;
                                }
                            }

                            // The text always uses '.', whatever the culture's decimal separator.
                            calculator.SetXRegister(Convert.ToDouble(displayDateValue, CultureInfo.InvariantCulture));
                            // Marks X as holding a date, which other keys reset when they
                            // overwrite X.
                            calculator.IsDateValueInXRegister = true;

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
