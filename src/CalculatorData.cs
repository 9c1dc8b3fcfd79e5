/*
 * Holds the complete state of a stack-based financial calculator and formats it for display: the
 * X, Y, Z and T registers, last X, five financial values, storage registers and statistics pairs,
 * a 100-line keystroke program, and the display text. Key commands change it directly, and the Get
 * methods turn the numeric state into display strings using the chosen decimal places, separators
 * and digit limit. Number entry works on text first: ProcessNumberKeyNormal builds DisplayLine1
 * while ResetInput is false, and TerminateDigitInput parses that text into X. Before the object is
 * written out, SaveStringBuildersString must copy the StringBuilder fields into their string
 * properties, and after reading, LoadStringBuildersString copies them back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;


namespace obroren
{
    public class CalculatorData
    {
        /// <summary>
        /// True when the next digit key starts a new number, so ProcessNumberKeyNormal lifts the
        /// stack and clears both display lines; false while a number is being typed, which makes
        /// GetDisplayLine1 show DisplayLine1's text instead of X.
        /// </summary>
        public bool ResetInput { get; set; }
        /// <summary>
        /// Gates PushXRegisterIntoStack: SetXRegister sets it so the next entry lifts the result
        /// onto the stack, while PopXRegister and the push itself clear it so X is not lifted twice
        /// or lifted after being consumed.
        /// </summary>
        public bool InsertXRegisterValueIntoStack { get; set; }
        public bool FinancialDataJustChanged { get; set; }
        /// <summary>
        /// Makes GetDisplayLine1 show X as a date; RollDownStack and ClearDisplayAndXRegister reset
        /// it.
        /// </summary>
        public bool IsDateValueInXRegister { get; set; }

        public KeypadMode KeypadMode { get; set; }
        public RegisterOperationMode RegisterOperationMode { get; set; }
        /// <summary>
        /// Shown at the front of GetStatusIndicators when non-empty; must not be null, since its
        /// Length is read there.
        /// </summary>
        public string KeypadModeString { get; set; }
        public string OperationModeString { get; set; }

        public PaymentMode PaymentMode { get; set; }
        public DateFormat DateFormat { get; set; }
        public bool IsCompoundInterest { get; set; }
        public bool IsProgramMode { get; set; }

        /// <summary>
        /// 0 selects a point for decimals and commas for groups; 1 swaps them, both in formatted
        /// numbers and in the typed-number and date displays.
        /// </summary>
        public int DigitSeparators { get; set; }
        /// <summary>
        /// Digit budget for DisplayStackValues: a formatted number with more digits, separators and
        /// sign not counted, is shortened or switched to scientific notation.
        /// </summary>
        public int MaxNumberOfDigits { get; set; }
        private int _decimalPlaces = 2;
        public int DecimalPlaces
        {
            get { return _decimalPlaces; }
            // Setting a fixed number of places empties ScientificFormatPattern, so FormatDouble
            // goes back to the N format.
            set
            {
                _decimalPlaces = value;
                ScientificFormatPattern = string.Empty;
            }
        }
        /// <summary>
        /// Empty means FormatDouble uses the N format; SetScientificNotation fills it.
        /// </summary>
        public string ScientificFormatPattern { get; set; }
        public double XRegisterValue { get; set; }
        public double YRegisterValue { get; set; }
        public double ZRegisterValue { get; set; }
        public double TRegisterValue { get; set; }
        public double SavedLastX { get; set; }

        public double NumberOfPeriod { get; set; }
        public double InterestRate { get; set; }
        public double Payment { get; set; }
        public double PresentValue { get; set; }
        public double FutureValue { get; set; }

        /// <summary>
        /// Display text lives in these builders; it is carried through serialization by the
        /// matching String properties.
        /// </summary>
        public StringBuilder StatusIndicator = new StringBuilder();
        public StringBuilder DisplayLine1 = new StringBuilder();
        public StringBuilder DisplayLine2 = new StringBuilder();
        /// <summary>
        /// Storage registers, 20 in _stoRegisters and 21 in _stoNRegisters; indexes 1 to 6 of
        /// _stoRegisters are cleared together with the statistics pairs.
        /// </summary>
        public double[] _stoRegisters = new double[20];
        public double[] _stoNRegisters = new double[21];
        /// <summary>
        /// Statistics pairs; ClearStatsRegistersDisplay and ClearStorageRegisters empty both lists.
        /// </summary>
        public List<double> _statXStack = new List<double>();
        public List<double> _statYStack = new List<double>();

        public bool NextProgramLine { get; set; }
        public string[] _program = new string[100];
        public int ProgramLineIndex { get; set; }
        public int LastProgramLineIndex { get; set; }
        public bool IsInOperationMode { get; set; }
        public ProgramStatus ProgramStatue { get; set; }
        /// <summary>
        /// Keystrokes of the program line being typed, joined by AddProgramKeystroke and stored by
        /// TerminateProgramLineInput.
        /// </summary>
        public StringBuilder InputProgramLine = new StringBuilder();

        /// <summary>
        /// Plain-string snapshots of the four builders, filled only by SaveStringBuildersString and
        /// read back by LoadStringBuildersString.
        /// </summary>
        public string StatusIndicatorString { get; set; }
        public string DisplayLine1String { get; set; }
        public string DisplayLine2String { get; set; }
        public string InputProgramLineString { get; set; }

        /// <summary>
        /// Starts with an empty stack and registers, two decimal places, end-of-period payments,
        /// month-day-year dates and a cleared program; ResetInput starts true so the first digit
        /// begins a fresh entry.
        /// </summary>
        public CalculatorData()
        {
            ResetInput = true;
            InsertXRegisterValueIntoStack = true;
            FinancialDataJustChanged = false;
            IsDateValueInXRegister = false;

            ScientificFormatPattern = string.Empty;
            KeypadMode = KeypadMode.Normal;
            RegisterOperationMode = RegisterOperationMode.Normal;
            KeypadModeString = string.Empty;
            OperationModeString = string.Empty;

            PaymentMode = PaymentMode.End;
            DateFormat = DateFormat.MDY;
            IsCompoundInterest = false;
            IsProgramMode = false;

            MaxNumberOfDigits = 10;
            DecimalPlaces = 2;
            
            XRegisterValue = 0;
            YRegisterValue = 0;
            TRegisterValue = 0;
            ZRegisterValue = 0;
            SavedLastX = 0;

            NumberOfPeriod = 0;
            InterestRate = 0;
            Payment = 0;
            PresentValue = 0;
            FutureValue = 0;

            // With ResetInput true, GetDisplayLine1 returns this text only in program mode;
            // otherwise it formats X.
            DisplayLine1.Append("0.00");
            // ClearProgram already zeroes both program indexes and resets the input line.
            ClearProgram();
            ProgramLineIndex = 0;
            LastProgramLineIndex = 0;
            NextProgramLine = true;
        }

        /// <summary>
        /// Truncates each builder before appending, so loading twice does not double the text; a
        /// null string property leaves its builder empty.
        /// </summary>
        public void LoadStringBuildersString()
        {
            StatusIndicator.Length = 0;
            StatusIndicator.Append(StatusIndicatorString);

            DisplayLine1.Length = 0;
            DisplayLine1.Append(DisplayLine1String);

            DisplayLine2.Length = 0;
            DisplayLine2.Append(DisplayLine2String);

            InputProgramLine.Length = 0;
            InputProgramLine.Append(InputProgramLineString);

        }

        /// <summary>
        /// Must run before the object is written, otherwise the saved copy would hold stale or
        /// missing display and program-line text.
        /// </summary>
        public void SaveStringBuildersString()
        {
            StatusIndicatorString = StatusIndicator.ToString();
            DisplayLine1String = DisplayLine1.ToString();
            DisplayLine2String = DisplayLine2.ToString();
            InputProgramLineString = InputProgramLine.ToString();
        }

        /// <summary>
        /// Remembers X as last X; the plus key calls it after reading X and before popping Y.
        /// </summary>
        public void SaveLastX()
        {
            SavedLastX = XRegisterValue;
        }

        public void ClearSavedLastX()
        {
            SavedLastX = 0;
        }
        
        public void ClearDisplayLine1Raw()
        {
            DisplayLine1.Length = 0;
        }

        public void ClearDisplayLine2Raw()
        {
            DisplayLine2.Length = 0;
        }

        /// <summary>
        /// Formats with DecimalPlaces digits and the chosen separators, e.g. 1234.5 at two places
        /// reads 1,234.50, or 1.234,50 when DigitSeparators is 1; a non-empty
        /// ScientificFormatPattern replaces the N format.
        /// </summary>
        private string FormatDouble(double v)
        {
            string pattern = "N";
            if (ScientificFormatPattern != string.Empty)
            {
                pattern = ScientificFormatPattern;
            }
            return v.ToString(pattern, GetDecimalFormatSymbols(_decimalPlaces));
        }

        /// <summary>
        /// Builds a new en-US NumberFormatInfo on each call, which is writable and not shared, so
        /// overriding its separators and digit count touches no other formatting.
        /// </summary>
        private NumberFormatInfo GetDecimalFormatSymbols(int decimalPlaces)
        {
            var format = new CultureInfo("en-US").NumberFormat;
            if (DigitSeparators == 0)
            {
                format.NumberDecimalSeparator = ".";
                format.NumberGroupSeparator = ",";
            }
            else
            {
                format.NumberDecimalSeparator = ",";
                format.NumberGroupSeparator = ".";
            }
            format.NumberDecimalDigits = decimalPlaces;
            return format;
        }

        public void RollDownStack()
        {
            double temp = XRegisterValue;
            XRegisterValue = YRegisterValue;
            YRegisterValue = ZRegisterValue;
            ZRegisterValue = TRegisterValue;
            TRegisterValue = temp;
            IsDateValueInXRegister = false;
            DisplayLine2.Length = 0;
        }

        /// <summary>
        /// Returns Y and drops Z and T down one, with T keeping its value: Y=2, Z=3, T=4 returns 2
        /// and leaves 3, 4, 4. A NaN Y returns 0 and leaves the stack as it was.
        /// </summary>
        public double PopStack()
        {
            double value = 0.0;
            if (!double.IsNaN(YRegisterValue))
            {
                value = YRegisterValue;
                YRegisterValue = ZRegisterValue;
                ZRegisterValue = TRegisterValue;
            }
            return value;
        }

        /// <summary>
        /// Lifts Y into Z and Z into T, discarding the old T; NaN is ignored.
        /// </summary>
        public void PushStack(double val)
        {
            if (!double.IsNaN(val))
            {
                TRegisterValue = ZRegisterValue;
                ZRegisterValue = YRegisterValue;
                YRegisterValue = val;
            }
        }
        /// <summary>
        /// Reads Y without moving the stack; NaN reads as 0.
        /// </summary>
        public double PeekStack()
        {
            double value = 0.0;
            if (!double.IsNaN(YRegisterValue))
            {
                value = YRegisterValue;
            }
            return value;
        }

        /// <summary>
        /// Overwrites only T with X; Y and Z keep their values.
        /// </summary>
        public void PushXRegisterIntoLastStack()
        {
            if (!double.IsNaN(XRegisterValue))
            {
                TRegisterValue = XRegisterValue;
            }
        }

        /// <summary>
        /// X is kept; ClearDisplayAndXRegister clears it.
        /// </summary>
        public void ClearStack()
        {
            YRegisterValue = 0;
            ZRegisterValue = 0;
            TRegisterValue = 0;
        }

        /// <summary>
        /// DecimalPlaces must be set first, because its setter empties ScientificFormatPattern; the
        /// opposite order would lose the pattern at once.
        /// </summary>
        public void SetScientificNotation()
        {
            DecimalPlaces = MaxNumberOfDigits;
            ScientificFormatPattern = Constants.SCIENTIFIC_FORMAT_PATTERN;
        }


        /// <summary>
        /// Checks in a fixed order: existing Error text, infinite X, a date in X, number or program
        /// entry, then formatted X. The infinite case also resets X to 0 while returning Error 1.
        /// </summary>
        public string GetDisplayLine1()
        {
            if (DisplayLine1.ToString().Contains("Error"))
            {
                return DisplayLine1.ToString();
            }
            if (double.IsInfinity(XRegisterValue))
            {
                XRegisterValue = 0.0;
                return "Error 1";
            }
            if (IsDateValueInXRegister)
            {
                // With six decimals the integer part is one date field, and the fraction holds two
                // digits for the other field followed by four for the year; DateFormat chooses
                // which field is the day.
                var str = XRegisterValue.ToString("0.000000", CultureInfo.InvariantCulture);
                var strarray = str.Split('.');
                string dateString = "";
                string separator = ",";
                string day;
                string month;
                string year;
                if (DigitSeparators == 1)
                {
                    separator = ".";
                }
                if (DateFormat == DateFormat.DMY)
                {
                    day = strarray[0];
                    month = strarray[1].Substring(0, 2);
                    year = strarray[1].Substring(2);
                    dateString = day + separator + month + separator + year;
                }
                else
                {
                    month = strarray[0];
                    day = strarray[1].Substring(0, 2);
                    year = strarray[1].Substring(2);
                    dateString = month+separator+day+separator+year;
                }

                // DayOfWeek gives Sunday as 0; it becomes 7 so the shown number runs from Monday 1
                // to Sunday 7. A day or month outside DateTime's range makes this constructor
                // throw.
                DateTime d = new DateTime(Convert.ToInt32(year), Convert.ToInt32(month), Convert.ToInt32(day));
                int dayOfWeek = (int)d.DayOfWeek;
                if(dayOfWeek == 0)
                {
                    dayOfWeek = 7;
                }
                return dateString + "   " + dayOfWeek; 
            }
            if ((!ResetInput) || (IsProgramMode))
            {
                var temp = DisplayLine1.ToString();
                if (!ResetInput)
                {
                    var groupSeparator = DigitSeparators == 0 ? "," : ".";
                    var decimalSeparator = DigitSeparators == 0 ? "." : ",";

                    string integerPart = "";
                    string decimalPart = "";
                    // Typed text always uses a point internally, so it is split on the point and
                    // the configured decimal separator is put in only for display.
                    if (temp.Contains("."))
                    {
                        var tempArray = temp.Split('.');
                        integerPart = tempArray[0];
                        decimalPart = decimalSeparator;
                        if (tempArray.Length > 1)
                        {
                            decimalPart += tempArray[1];
                        }
                    }
                    else if (temp.Contains("E"))
                    {
                        // Without a point, the exponent is kept apart so only the mantissa digits
                        // are grouped.
                        var tempArray = temp.Split('E');
                        integerPart = tempArray[0];
                        decimalPart = "E";
                        if (tempArray.Length > 1)
                        {
                            decimalPart += tempArray[1];
                        }
                    }
                    else
                    {
                        integerPart = temp;
                    }
                    // Puts the group separator after each digit that is followed by whole
                    // three-digit groups up to the end: integer text 1234567 becomes 1,234,567;
                    // the decimal or exponent part is appended ungrouped.
                    temp = Regex.Replace(integerPart, @"(\d)(?=(\d{3})+$)", "$1" + groupSeparator) + decimalPart;
                    return CheckScientificNotationFormat(temp);
                }
                return temp;
            }
            // A NaN X is shown as formatted zero.
            if (!double.IsNaN(XRegisterValue))
            {
                string res = DisplayStackValues(XRegisterValue);
                return CheckScientificNotationFormat(res);
            }
            return CheckScientificNotationFormat(FormatDouble(0));
        }

        /// <summary>
        /// Pads the exponent to two digits and replaces E with five spaces: 1.5E3 gives 1.5, five
        /// spaces, 03; a bare E gives 00; E- gives -00 and E-3 gives -03. Longer exponents pass
        /// unchanged.
        /// </summary>
        private string CheckScientificNotationFormat(string temp)
        {
            if (temp.Contains("E"))
            {
                var split = temp.Split('E');
                if (split[1].Contains("-"))
                {
                    if (split[1].Length == 1)
                        split[1] += "00";
                    else if (split[1].Length == 2)
                        split[1] = split[1].Replace("-", "-0");
                }
                else
                {
                    if (split[1].Length == 0)
                        split[1] += "00";
                    else if (split[1].Length == 1)
                        split[1] = "0" + split[1];
                }
                temp = split[0] + "     " + split[1];
            }
            return temp;
        }

        public string GetDisplayLine2()
        {
            return DisplayLine2.ToString();
        }

        public void SetDisplayLine2(string val)
        {
            DisplayLine2.Length = 0;
            DisplayLine2.Append(val);
        }

        /// <summary>
        /// Rebuilds the builder from scratch on each call, in the order keypad mode, operation
        /// mode, BEG, D.MY, C, PRGM, each followed by a space except PRGM.
        /// </summary>
        public string GetStatusIndicators()
        {
            StatusIndicator.Length = 0;
            if (KeypadModeString.Length > 0)
            {
                StatusIndicator.Append(KeypadModeString);
                StatusIndicator.Append(" ");
            }
            if (OperationModeString.Length > 0)
            {
                StatusIndicator.Append(OperationModeString);
                StatusIndicator.Append(" ");
            }
            if (PaymentMode == PaymentMode.Begin)
                StatusIndicator.Append("BEG ");
            if (DateFormat == DateFormat.DMY)
                StatusIndicator.Append("D.MY ");
            if(IsCompoundInterest)
                StatusIndicator.Append("C ");
            if (IsProgramMode)
                StatusIndicator.Append("PRGM");
            return StatusIndicator.ToString();
        }

        /// <summary>
        /// NaN in T reads as zero; Z and Y below work the same way.
        /// </summary>
        public string GetTString()
        {
            double value = 0.0;
            if (!double.IsNaN(TRegisterValue))
            {
                value = TRegisterValue;
            }
            return DisplayStackValues(value);
        }

        public string GetZString()
        {
            double value = 0.0;
            if (!double.IsNaN(ZRegisterValue))
            {
                value = ZRegisterValue;
            }
            return DisplayStackValues(value);
        }

        public string GetYString()
        {
            double value = 0.0;
            if (!double.IsNaN(YRegisterValue))
            {
                value = YRegisterValue;
            }
            return DisplayStackValues(value);
        }

        /// <summary>
        /// Zero and NaN give formatted zero. Otherwise the value is rounded to DecimalPlaces and
        /// formatted, then two repairs apply: a result showing no non-zero digit gets more
        /// decimals, and one with more than MaxNumberOfDigits digits is cut to fit or switched to
        /// scientific notation.
        /// </summary>
        public string DisplayStackValues(double val)
        {
            if (double.IsNaN(val) || val == 0)
                return FormatDouble(0);

            var integerSeparator = ".";
            var groupSeparator = ",";
            
            if(DigitSeparators == 1)
            {
                integerSeparator = ",";
                groupSeparator = ".";
            }

            var temp = FormatDouble(GetRoundedValue(val));
            // No non-zero digit survived rounding. Places are widened one at a time, at most
            // MaxNumberOfDigits minus DecimalPlaces minus 1 times: 0.001 at two places first reads
            // 0.00, then at three places 0.001, which is returned. If every try stays zero, the
            // scientific pattern is used.
            if (temp.Replace(groupSeparator, "").Replace(integerSeparator, "").Replace("0", "").Replace("-", "").Length == 0)
            {
                var decimalPlaces = _decimalPlaces;
                for (int i = 0; i < MaxNumberOfDigits - _decimalPlaces - 1; i++)
                {
                    decimalPlaces++;
                    decimal dec = Convert.ToDecimal(val);
                    dec = MathExt.Round(dec, decimalPlaces, MidpointRounding.AwayFromZero);
                    var d = Convert.ToDouble(dec);
                    temp = d.ToString("N", GetDecimalFormatSymbols(decimalPlaces));
                    if (temp.Replace(groupSeparator, "").Replace(integerSeparator, "").Replace("0", "").Replace("-", "").Length != 0)
                    {
                        return temp;
                    }
                }
                return val.ToString(Constants.SCIENTIFIC_FORMAT_PATTERN, GetDecimalFormatSymbols(_decimalPlaces));
            }
            // Too many digits: when the integer part fits, the decimals are cut to the remaining
            // budget. With DecimalPlaces 9 and a limit of 10, 12345.678901 formats with 14 digits;
            // the integer part has 5, so it is rounded to 5 places and reads 12,345.67890.
            if (temp.Replace(groupSeparator, "").Replace(integerSeparator, "").Replace("-", "").Length > MaxNumberOfDigits)
            {
                if (temp.Contains(integerSeparator))
                {
                    var integerPartIndex = temp.IndexOf(integerSeparator);
                    
                    var integerPart = temp.Substring(0, integerPartIndex);
                    var integerPartLength = integerPart.Replace(groupSeparator, "").Replace("-", "").Length;

                    if (integerPartLength <= MaxNumberOfDigits)
                    {
                        var decimalPlacesWanted = MaxNumberOfDigits - integerPartLength;
                        decimal dec = Convert.ToDecimal(val);
                        dec = MathExt.Round(dec, decimalPlacesWanted, MidpointRounding.AwayFromZero);
                        temp = Convert.ToDouble(dec).ToString("N", GetDecimalFormatSymbols(decimalPlacesWanted));
                        return temp;
                    }
                }
                // An integer part longer than the limit, or a result with no decimal separator,
                // falls back to the scientific pattern at DecimalPlaces.
                return val.ToString(Constants.SCIENTIFIC_FORMAT_PATTERN, GetDecimalFormatSymbols(_decimalPlaces));
            }
            return temp;
        }

        /// <summary>
        /// A single-character input is a digit and input 48 adds a decimal point; any other input
        /// gets only the stack lift, which runs before this check whenever ResetInput is true.
        /// </summary>
        public void ProcessNumberKeyNormal(string inputValue)
        {
            if (ResetInput)
            {
                PushXRegisterIntoStack();
            }
            if (inputValue.Length==1 || inputValue == "48")
            {
                if (ResetInput)
                {
                    // First key of a new number: both lines are cleared and ResetInput is dropped
                    // so later keys append.
                    DisplayLine1.Length = 0;
                    DisplayLine2.Length = 0;
                    ResetInput = false;
                }
                // Once E is present, digits go into the exponent, which keeps only its last two
                // digits: typing 3 after 1.5E12 gives 1.5E23, and after 1.5E-12 gives 1.5E-23. A
                // decimal point is ignored there.
                if (DisplayLine1.ToString().Contains("E"))
                {
                    if (!inputValue.Equals("48"))
                    {
                        DisplayLine1.Append(inputValue);
                        var split = DisplayLine1.ToString().Split('E');
                        if ((split[1].Contains("-") && split[1].Length > 3) || (!split[1].Contains("-") && split[1].Length > 2))
                        {
                            DisplayLine1.Length = 0;
                            DisplayLine1.Append(split[0]);
                            DisplayLine1.Append("E");
                            if (split[1].Contains("-"))
                            {
                                DisplayLine1.Append("-");
                            }
                            DisplayLine1.Append(split[1].Substring(split[1].Length - 2, 2));
                        }
                    }
                }
                else if (!inputValue.Equals("48") )
                {
                    // A second zero is not appended to a lone 0.
                    if (!(DisplayLine1.ToString() == "0" && inputValue == "0"))
                     {
                        DisplayLine1.Append(inputValue);
                    }
                }
                else if(!DisplayLine1.ToString().Contains(".") && inputValue == "48")
                {
                    // Only the first decimal point is taken, and on an empty line it is written as
                    // 0. so the text still parses.
                    if (DisplayLine1.Length == 0)
                    {
                        DisplayLine1.Append("0.");
                    }
                    else
                    {
                        DisplayLine1.Append(".");
                    }
                }
            }
        }

        /// <summary>
        /// Reads X for an operation and clears InsertXRegisterValueIntoStack, so the SetXRegister
        /// that stores the result replaces X instead of pushing the consumed operand; NaN reads as
        /// 0.
        /// </summary>
        public double PopXRegister()
        {
            InsertXRegisterValueIntoStack = false;
            if (!double.IsNaN(XRegisterValue))
            {
                return XRegisterValue;
            }
            return 0.0;
        }

        /// <summary>
        /// Acts only while a number is being typed. The text is parsed with the invariant culture,
        /// matching the point used during entry, and a mantissa with exponent is multiplied out:
        /// 1.5E-3 gives 1.5 × 10^-3 = 0.0015. Setting ResetInput makes the next digit start a new
        /// number.
        /// </summary>
        public void TerminateDigitInput()
        {
            if (!ResetInput)
            {
                double d = 0.0;
                if (DisplayLine1.ToString().Contains("E"))
                {
                    var split = DisplayLine1.ToString().Split('E');
                    double d1 = Convert.ToDouble(split[0], CultureInfo.InvariantCulture);
                    if (split.Length > 1)
                    {
                        // An exponent with no digits yet counts as 0.
                        int d2 = split[1].Trim('-').Length == 0 ? 0 : Convert.ToInt32(split[1]);
                        d = d1*Math.Pow(10, d2);
                    }                    
                }
                else
                {
                    d = Convert.ToDouble(DisplayLine1.ToString(), CultureInfo.InvariantCulture);
                }
                ResetInput = true;
                XRegisterValue = d;
                FinancialDataJustChanged = false;
            }
        }

        public void PushXRegisterIntoStack()
        {
            if (!double.IsNaN(XRegisterValue) && InsertXRegisterValueIntoStack)
            {
                // Clearing the flag after the push keeps a repeated call from lifting the same X
                // twice.
                PushStack(PopXRegister());
                InsertXRegisterValueIntoStack = false;
            }
        }

        public void ChangeXRegisterSign()
        {
            XRegisterValue *= -1;
        }

        /// <summary>
        /// Pushes the previous X only if it is still flagged, then re-arms the flag so the next
        /// entry lifts this result. In the plus key, X=3 over Y=2 is popped first, so no push
        /// happens and X becomes 5.
        /// </summary>
        public void SetXRegister(double val)
        {
            PushXRegisterIntoStack();
            XRegisterValue = val;
            InsertXRegisterValueIntoStack = true;
            FinancialDataJustChanged = false;
        }

        /// <summary>
        /// Y, Z and T stay; only the display, X and entry state are reset.
        /// </summary>
        public void ClearDisplayAndXRegister()
        {
            DisplayLine1.Length = 0;
            DisplayLine2.Length = 0;
            XRegisterValue = 0.0;
            ResetInput = true;
            IsDateValueInXRegister = false;
        }

        /// <summary>
        /// Zeroes storage registers 1 to 6 and empties both statistics lists; other registers stay.
        /// </summary>
        public void ClearStatsRegistersDisplay()
        {
            for (int i = 1; i <= 6; i++)
	        {
                _stoRegisters[i] = 0.0;
	        }
            _statXStack.Clear();
            _statYStack.Clear();
        }

        /// <summary>
        /// Clears storage, financial values, stack, last X, display and X; program memory and the
        /// mode settings are kept.
        /// </summary>
        public void Clear()
        {
            ClearStorageRegisters();
            ClearFinancialRegisters();
            ClearStack();
            SavedLastX = 0.0;
            ClearDisplayAndXRegister();
            ResetInput = true;
            IsDateValueInXRegister = false;
        }

        public void ClearAll()
        {
            Clear();
            ClearStatsRegistersDisplay();
        }

        public void ClearStorageRegisters()
        {
            // Clears indexes 0 to 19 in both arrays.
            for (int i = 0; i < 20; i++)
            {
                _stoRegisters[i] = 0.0;
                _stoNRegisters[i] = 0.0;
            }
            // R1 to R6 hold the statistics sums, so the pairs behind them go too.
            _statXStack.Clear();
            _statYStack.Clear();
        }

        public void ClearFinancialRegisters()
        {
            InterestRate = 0.0;
            NumberOfPeriod = 0.0;
            Payment = 0.0;
            PresentValue = 0.0;
            FutureValue = 0.0;
            FinancialDataJustChanged = false;
            DisplayLine2.Length = 0;
        }

        /// <summary>
        /// Decodes X like the date display: six decimals, integer part as the first field, then two
        /// digits and a four-digit year, with DateFormat deciding whether day or month comes first.
        /// A zero day, month or year throws CalculationException CALENDAR.
        /// </summary>
        public DateTime GetCalendarFromDouble(double x)
        {
            var str = x.ToString("0.000000", CultureInfo.InvariantCulture);
            string [] strSplitted = str.Split('.');
            int day;
            int month;
            int year;
            if (DateFormat == DateFormat.DMY)
            {
                day = Convert.ToInt32(strSplitted[0]);
                month = Convert.ToInt32(strSplitted[1].Substring(0, 2));
                year = Convert.ToInt32(strSplitted[1].Substring(2));
            }
            else
            {
                month = Convert.ToInt32(strSplitted[0]);
                day = Convert.ToInt32(strSplitted[1].Substring(0, 2));
                year = Convert.ToInt32(strSplitted[1].Substring(2));
            }
            if (day == 0 || month == 0 || year == 0)
            {
                throw new CalculationException(ExceptionType.CALENDAR, "Invalid date");
            }
            // Out-of-range parts such as month 13 make this constructor throw
            // ArgumentOutOfRangeException, not CalculationException.
            var date = new DateTime(year, month, day);
            if (day != date.Day || month != date.Month || year != date.Year)
            {
                throw new CalculationException(ExceptionType.CALENDAR, "Invalid date");
            }
            return date;
        }

        public double GetRoundedValue(double val)
        {
            // A value beyond the decimal range has no decimals left to round.
            if (double.IsInfinity(val) || double.IsNaN(val) || Math.Abs(val) >= (double)decimal.MaxValue)
            {
                return val;
            }
            // Convert.ToDecimal keeps at most 15 significant digits of the double, so 2.345
            // arrives as exactly 2.345 instead of its binary neighbour before MathExt.Round is
            // given MidpointRounding.AwayFromZero.
            decimal decimalVal = Convert.ToDecimal(val);
            decimalVal = MathExt.Round(decimalVal, DecimalPlaces, MidpointRounding.AwayFromZero);
            return Convert.ToDouble(decimalVal);
        }

        public void ClearProgram()
        {
            _program[0] = "";
            for (int i = 1; i < 100; i++)
            {
                _program[i] = Constants.PROG_DEFAULT_LINE;
            }
            ProgramLineIndex = 0;
            LastProgramLineIndex = 0;
            ResetInputProgramLine();
        }

        public void ResetLineIndex()
        {
            ProgramLineIndex = 0;
            ResetInputProgramLine();
        }

        public void ResetInputProgramLine()
        {
            NextProgramLine = true;
            InputProgramLine.Length = 0;
        }
        /// <summary>
        /// Joins keystrokes with spaces, with no space before the first. Once the line contains 43
        /// 33 followed by a space, further keys are appended directly: 43, 33, 0, 1 gives 43 33 01.
        /// </summary>
        public void AddProgramKeystroke(string key)
        {
            if (NextProgramLine)
            {
                NextProgramLine = false;
                InputProgramLine.Append(key);
            }
            else
            {
                if (InputProgramLine.ToString().Contains("43 33 "))
                {
                    InputProgramLine.Append(key);
                }
                else
                {
                    InputProgramLine.Append(" "+key);
                }
            }
        }

        public void TerminateProgramLineInput()
        {
            if (ProgramLineIndex >= 0 && ProgramLineIndex < 99)
            {
                ProgramLineIndex++;
                if (ProgramLineIndex > LastProgramLineIndex)
                {
                    LastProgramLineIndex = ProgramLineIndex;
                }
                _program[ProgramLineIndex] = InputProgramLine.ToString();
                DisplayCurrentProgramLineInLine1();
                ResetInputProgramLine();
            }
            else
            {
                ProgramLineIndex = 0;
                throw new CalculationException(ExceptionType.MEMORY, "Index out of bound");
            }
        }

        public void DisplayCurrentProgramLineInLine1()
        {
            string st = _program[ProgramLineIndex];
            DisplayLine1.Length = 0;
            string lineNumber = ProgramLineIndex.ToString();
            if (lineNumber.Length == 1)
            {
                lineNumber = "0" + lineNumber;
            }
            DisplayLine1.Append(lineNumber + "-    ");
            DisplayLine1.Append(st);
        }

        public void DisplayCurrentProgramLineInLine2()
        {
            string st = _program[ProgramLineIndex];
            DisplayLine2.Length = 0;
            string lineNumber = ProgramLineIndex.ToString();
            if (lineNumber.Length == 1)
            {
                lineNumber = "0" + lineNumber;
            }
            DisplayLine2.Append(lineNumber + "-    ");
            DisplayLine2.Append(st);
        }

        public void MoveCurrentProgramLine(int n)
        {
            int index = ProgramLineIndex + n;
            // Moving past the line after the last used one, or past line 99, goes back to line 0,
            // and moving below 0 goes to the last line.
            if (index > LastProgramLineIndex + 1 || index > 99)
            {
                index = 0;
            }
            if (index < 0)
            {
                index = LastProgramLineIndex;
            }
            ProgramLineIndex = index;
            ResetInputProgramLine();
        }

        public void SetCurrentProgramLine(int n)
        {
            if(n > LastProgramLineIndex || n < 0)
            {
                throw new CalculationException(ExceptionType.MEMORY, "Index out of bound");
            }

            ProgramLineIndex = n;
            ResetInputProgramLine();
        }

        public string GetCurrentInputLine()
        {
            return InputProgramLine.ToString();
        }

        public string GetCurrentProgramLine()
        {
            return _program[ProgramLineIndex];
        }

        /// <summary>
        /// Keeps a reference to the given array, which needs at least 100 non-null entries.
        /// LastProgramLineIndex becomes the highest index whose trimmed text differs from the
        /// default line, or 0 when none does.
        /// </summary>
        public void SetProgramArray(string[] program)
        {
            _program = program;
            LastProgramLineIndex = 0;
            for (int i = 99; i >= 0; i--)
            {
                if (_program[i].Trim() != Constants.PROG_DEFAULT_LINE)
                {
                    LastProgramLineIndex = i;
                    break;
                }
            }
            ProgramLineIndex = 0;
            ResetInputProgramLine();
        }

        /// <summary>
        /// Removing the only remaining character ends entry and sets X to 0; on an empty line
        /// nothing happens.
        /// </summary>
        public void BackSpaceInput()
        {
            if (DisplayLine1.Length == 1)
            {
                DisplayLine1.Length = 0;
                XRegisterValue = 0.0;
                ResetInput = true;
            }
            else if(DisplayLine1.Length > 1)
            {
                DisplayLine1.Remove(DisplayLine1.Length - 1, 1);
            }
        }
    }
}
