/*
 * Holds the rules shared by every key command: preKeyProcess runs before a key and PostKeyProcess
 * after it, alongside helpers for register, GTO and program-line entry and for input checks. Keys
 * arrive as code strings. Multi-key operations are tracked through RegisterOperationMode together
 * with OperationModeString in run mode, or the open program input line in program mode; the
 * helpers both write that text and later test it with Contains or Equals. preKeyProcess decides
 * whether a new key continues or cancels a pending STO, RCL or GTO and whether digit entry ends.
 * The check helpers build a single message and throw a CalculationException of the matching type.
 */
using System;

namespace obroren
{
    public static class KeyHelper
    {
        /// <summary>
        /// Order matters here. The GTO, RCL and STO blocks may reset RegisterOperationMode to
        /// Normal, and the digit-entry and operation-mode checks further down then see the reset
        /// value.
        /// </summary>
        public static void preKeyProcess(CalculatorData _data, string key)
        {
            // During a GTO, any key other than a digit ends the GTO and discards the open program
            // line. The one exception is 48 in program mode.
            if (_data.RegisterOperationMode == RegisterOperationMode.GTOMode &&
                !key.Equals("1") && !key.Equals("2") && !key.Equals("3") &&
                !key.Equals("4") && !key.Equals("5") && !key.Equals("6") &&
                !key.Equals("7") && !key.Equals("8") && !key.Equals("9") && !key.Equals("0"))
            {
                if (!_data.IsProgramMode || !key.Equals("48"))
                {
                    _data.RegisterOperationMode = RegisterOperationMode.Normal;
                    _data.OperationModeString = "";
                    _data.ResetInputProgramLine();
                }
            }

            if (_data.RegisterOperationMode == RegisterOperationMode.RCLMode)
            {
                // With no prefix, RCL stays pending only for a digit, 48, 11 to 15, or 43; any
                // other key cancels it.
                if (_data.KeypadMode == KeypadMode.Normal && !key.Equals("1") && !key.Equals("2") && !key.Equals("3") &&
                    !key.Equals("4") && !key.Equals("5") && !key.Equals("6") &&
                    !key.Equals("7") && !key.Equals("8") && !key.Equals("9") && !key.Equals("0") &&
                    !key.Equals("48") && !key.Equals("11") &&
                    !key.Equals("12") && !key.Equals("13") && !key.Equals("14") && !key.Equals("15") && !key.Equals("43"))
                {
                    _data.RegisterOperationMode = RegisterOperationMode.Normal;
                    _data.OperationModeString = "";
                    _data.ResetInputProgramLine();
                }

                // With g set, only 11, 12, 14, 15 and 31 keep RCL pending; any other key cancels
                // both the RCL and the g prefix.
                if (_data.KeypadMode == KeypadMode.gMode && !key.Equals("11") && !key.Equals("12") &&
                    !key.Equals("14") && !key.Equals("15") && !key.Equals("31"))
                {
                    _data.KeypadMode = KeypadMode.Normal;
                    _data.KeypadModeString = "";
                    _data.RegisterOperationMode = RegisterOperationMode.Normal;
                    _data.OperationModeString = "";
                    _data.ResetInputProgramLine();
                }


                // Keys 11 to 15 keep RCL only when they follow it directly. Outside program mode
                // the mode text must still be exactly "RCL"; in program mode the open line must be
                // exactly "45". Because && binds tighter than ||, each side of the || is one of
                // these two cases, so after "RCL 1-" a 12 ends the RCL.
                if (_data.KeypadMode == KeypadMode.Normal && (key.Equals("11") || key.Equals("12") || key.Equals("13") || key.Equals("14") || key.Equals("15")))
                {
                    if (!_data.IsProgramMode && !_data.OperationModeString.Trim().Equals("RCL") || _data.IsProgramMode && !_data.GetCurrentInputLine().Trim().Equals("45"))
                    {
                        _data.RegisterOperationMode = RegisterOperationMode.Normal;
                        _data.OperationModeString = "";
                        _data.ResetInputProgramLine();
                    }
                }

                // The same rule applies to 48, so a 48 after "RCL 1-" cancels the RCL.
                if (_data.KeypadMode == KeypadMode.Normal && key.Equals("48"))
                {
                    if (!_data.IsProgramMode && !_data.OperationModeString.Trim().Equals("RCL") || _data.IsProgramMode && !_data.GetCurrentInputLine().Trim().Equals("45"))
                    {
                        _data.RegisterOperationMode = RegisterOperationMode.Normal;
                        _data.OperationModeString = "";
                        _data.ResetInputProgramLine();
                    }
                }
            }

            if (_data.RegisterOperationMode == RegisterOperationMode.STOMode)
            {
                // STO stays pending for a digit, 48, 10, 20, 30, 40, 11 to 15, or 26; any other
                // key cancels it.
                if (!key.Equals("1") && !key.Equals("2") && !key.Equals("3") &&
                    !key.Equals("4") && !key.Equals("5") && !key.Equals("6") &&
                    !key.Equals("7") && !key.Equals("8") && !key.Equals("9") && !key.Equals("0") &&
                    !key.Equals("48") && !key.Equals("10") && !key.Equals("20") &&
                    !key.Equals("30") && !key.Equals("40") &&
                    !key.Equals("11") && !key.Equals("12") && !key.Equals("13") && !key.Equals("14") && !key.Equals("15") && !key.Equals("26"))
                {
                    _data.RegisterOperationMode = RegisterOperationMode.Normal;
                    _data.OperationModeString = "";
                    _data.ResetInputProgramLine();
                }

                // Keys 11 to 15 keep STO only when they come straight after it, with the mode text
                // still "STO" or the open program line still "44".
                if (key.Equals("11") || key.Equals("12") || key.Equals("13") || key.Equals("14") || key.Equals("15"))
                {
                    if (!_data.IsProgramMode && !_data.OperationModeString.Trim().Equals("STO") || _data.IsProgramMode && !_data.GetCurrentInputLine().Trim().Equals("44"))
                    {
                        _data.RegisterOperationMode = RegisterOperationMode.Normal;
                        _data.OperationModeString = "";
                        _data.ResetInputProgramLine();
                    }
                }

                if (key.Equals("48"))
                {
                    // A second 48 cancels the STO. A first 48 has already been given when "1-" is
                    // in the mode text, or 48 is in the program line.
                    if (!_data.IsProgramMode && _data.OperationModeString.Contains("1-") || _data.IsProgramMode && _data.GetCurrentInputLine().Contains("48"))
                    {
                        _data.RegisterOperationMode = RegisterOperationMode.Normal;
                        _data.OperationModeString = "";
                        _data.ResetInputProgramLine();
                    }
                }

                if (key.Equals("10") || key.Equals("20") || key.Equals("30") || key.Equals("40"))
                {
                    // The four operator keys likewise keep STO only straight after it. STO, divide
                    // and then another operator sees "STO÷" rather than "STO" and cancels the
                    // whole operation.
                    if (!_data.IsProgramMode && !_data.OperationModeString.Trim().Equals("STO") || _data.IsProgramMode && !_data.GetCurrentInputLine().Trim().Equals("44"))
                    {
                        _data.RegisterOperationMode = RegisterOperationMode.Normal;
                        _data.OperationModeString = "";
                        _data.ResetInputProgramLine();
                    }
                }
            }

			// Digit entry ends by default; the checks below keep it open for keys that extend the
			// number being typed.
			bool allowTerminateDigitInput = true;

            // With no prefix and nothing pending, digits, 48, 16, 26 and 35 leave digit entry
            // open.
            if ((_data.KeypadMode == KeypadMode.Normal && _data.RegisterOperationMode == RegisterOperationMode.Normal) &&
                (key.Equals("1") || key.Equals("2") || key.Equals("3") || key.Equals("4") || key.Equals("5") || key.Equals("6")
                || key.Equals("7") || key.Equals("8") || key.Equals("9") || key.Equals("0") || key.Equals("48")
                || key.Equals("16") || key.Equals("26") || key.Equals("35")))
            {
                allowTerminateDigitInput = false;
            }

            if (_data.KeypadMode == KeypadMode.fMode)
            {
                if (key.Equals("16") || key.Equals("26"))
                {
                    allowTerminateDigitInput = false;
                }
            }

            if (key.Equals("42") || key.Equals("43")
                || key.Equals("44") || key.Equals("45")
                || key.Equals("33") && _data.KeypadMode == KeypadMode.gMode
                || _data.RegisterOperationMode != RegisterOperationMode.Normal)
            {
                allowTerminateDigitInput = false;
            }
            else
            {
                //clear display line 2
                _data.DisplayLine2.Length = 0;
                _data.IsDateValueInXRegister = false;
            }

            if (allowTerminateDigitInput)
            {
                _data.TerminateDigitInput();
            }

            // This records whether an operation is still pending after the checks above, before
            // the command runs. PostKeyProcess reads this saved value, not the mode the command
            // leaves behind.
            _data.IsInOperationMode = _data.RegisterOperationMode != RegisterOperationMode.Normal ? true : false;
        }

        /// <summary>
        /// Sets InsertXRegisterValueIntoStack after a key. This is skipped in program mode, when an
        /// operation was pending as the key began, and for keys 42 to 45. ResetKeypadMode runs in
        /// every case.
        /// </summary>
        public static void PostKeyProcess(CalculatorData _data, string key)
        {
            if (!_data.IsProgramMode && !_data.IsInOperationMode && !key.Equals("42") && !key.Equals("43") && !key.Equals("44") && !key.Equals("45"))
            {
                // Inside this block IsInOperationMode is false, so the test passes unless g is set
                // and the key is 4, 5, 7, 8, 9, or 31 to 35.
                if ((!_data.IsInOperationMode && _data.KeypadMode != KeypadMode.gMode) || (!key.Equals("7") && !key.Equals("8") &&
                    !key.Equals("9") && !key.Equals("4") && !key.Equals("5") && !key.Equals("31") &&
                    !key.Equals("32") && !key.Equals("33") &&
                    !key.Equals("34") && !key.Equals("35")))
                {
                    // Likewise, this passes unless f is set and the key is 31 to 36.
                    if ((!_data.IsInOperationMode && _data.KeypadMode != KeypadMode.fMode)
                        || (!key.Equals("31") && !key.Equals("32") &&
                         !key.Equals("33") && !key.Equals("34")
                         && !key.Equals("35") && !key.Equals("36")))
                    {
                        // The flag is cleared for 35 or 36 with no prefix, for 49, and for 11 or
                        // 12 after g.
                        if ((_data.KeypadMode == KeypadMode.Normal && (key.Equals("36") || key.Equals("35"))) ||
                            (key.Equals("49") || (_data.KeypadMode == KeypadMode.gMode && (key.Equals("11") || key.Equals("12")))))
                        {
                            _data.InsertXRegisterValueIntoStack = false;
                        }
                        else if (!key.Equals("11") && !key.Equals("12") &&
                            !key.Equals("13") && !key.Equals("14") && !key.Equals("15") || (_data.KeypadMode != KeypadMode.Normal || !_data.ResetInput))
                        {
                            _data.InsertXRegisterValueIntoStack = true;
                        }
                    }
                }
            }

            ResetKeypadMode(_data, key);
        }

        /// <summary>
        /// Any key except 42 and 43 clears the f/g prefix, so a prefix lasts for one following key
        /// only.
        /// </summary>
        public static void ResetKeypadMode(CalculatorData _data, string key)
        {
            if (!key.Equals("42") && !key.Equals("43"))
            {
                _data.KeypadMode = KeypadMode.Normal;
                _data.KeypadModeString = "";
            }
        }

        /// <summary>
        /// Throws a calendar CalculationException in five cases: maturityDate is before
        /// settlementDate; the year numbers differ by more than 500 (years 501 apart fail, 500
        /// pass, whatever the months); maturityDate is day 31 of month 3, 5, 8, 10 or 12; it is day
        /// 30 of month 8; or it is day 29 of month 8 in a year whose February has 28 days. The
        /// tests are else-if, so the first one that fails sets the message.
        /// </summary>
        public static void CheckDatesConditions(DateTime maturityDate, DateTime settlementDate)
        {
            string exceptionMessage = string.Empty;

            if (maturityDate < settlementDate)
            {
                exceptionMessage = "Dates are in wrong order";
            }
            else if ((maturityDate.Year - settlementDate.Year) > 500)
            {
                exceptionMessage = "More than 500 years";
            }
            else if (maturityDate.Day == 31 && (maturityDate.Month == 3 || maturityDate.Month == 5 || maturityDate.Month == 8 || maturityDate.Month == 10 || maturityDate.Month == 12))
            {
                exceptionMessage = "No coupon date";
            }
            else if (maturityDate.Day == 29 && maturityDate.Month == 8)
            {
                if (DateTime.DaysInMonth(maturityDate.Year, 2) == 28)
                {
                    exceptionMessage = "No coupon date";
                }
            }
            else if (maturityDate.Day == 30 && maturityDate.Month == 8)
            {
                exceptionMessage = "No coupon date";
            }

            if (exceptionMessage != string.Empty)
            {
                throw new CalculationException(ExceptionType.CALENDAR, exceptionMessage);
            }
        }

        /// <summary>
        /// Places a digit key, or 48, in program mode according to what the open line already
        /// holds.
        /// </summary>
        public static void ProcessDigitKeyInProgramMode(CalculatorData _data, string key)
        {
            // After a STO or RCL prefix in the line, a digit completes the line and ends the
            // operation, while a single 48 is added without completing it.
            if (_data.GetCurrentInputLine().Contains("44") || _data.GetCurrentInputLine().Contains("45"))
            {
                if (key != "48")
                {
                    AddKeyToCurrentProgramLine(_data, key, true);
                    _data.RegisterOperationMode = RegisterOperationMode.Normal;
                    _data.OperationModeString = string.Empty;
                }
                else if (!_data.GetCurrentInputLine().Contains("48"))
                {
                    AddKeyToCurrentProgramLine(_data, key, false);
                }
            }
            else if (_data.GetCurrentInputLine().Contains("43 33 48"))
            {
                if (_data.GetCurrentInputLine().Length < 9)
                {
                    AddKeyToCurrentProgramLine(_data, key, false);
                }
                else
                {
                    string GTOOrGSBlinePart = _data.GetCurrentInputLine();
                    int nextProgramLineNumber = Convert.ToInt32(GTOOrGSBlinePart.Replace("43 33 48", "") + key);
                    _data.SetCurrentProgramLine(nextProgramLineNumber);
                    _data.DisplayCurrentProgramLineInLine1();
                    _data.RegisterOperationMode = RegisterOperationMode.Normal;
                    _data.OperationModeString = string.Empty;
                }
            }
            else if (_data.GetCurrentInputLine().Contains("43 33") && _data.GetCurrentInputLine().Length < 7)
            {
                AddKeyToCurrentProgramLine(_data, key, false);
            }
            else
            {
                AddKeyToCurrentProgramLine(_data, key, true);
                _data.RegisterOperationMode = RegisterOperationMode.Normal;
                _data.OperationModeString = string.Empty;
            }
        }

        public static void ProcessNumberKeySTO(CalculatorData _data, string inputValue)
        {
            if (inputValue != "48")
            {
                _data.TerminateDigitInput();
                _data.IsDateValueInXRegister = false;
                int memoryAddress = Convert.ToInt32(inputValue);

                if (_data.OperationModeString.Contains("1-"))
                {
                    memoryAddress = 10 + memoryAddress;
                }

                double valueInMemory = _data._stoRegisters[memoryAddress];

                // The operator comes from the text the operator key wrote, such as "STO÷" from the
                // divide key.
                if (_data.OperationModeString.Contains("STO+"))
                {
                    _data._stoRegisters[memoryAddress] = valueInMemory + _data.XRegisterValue;
                }
                else if (_data.OperationModeString.Contains("STO-"))
                {
                    _data._stoRegisters[memoryAddress] = valueInMemory - _data.XRegisterValue;
                }
                else if (_data.OperationModeString.Contains("STO×"))
                {
                    _data._stoRegisters[memoryAddress] = valueInMemory * _data.XRegisterValue;
                }
                else if (_data.OperationModeString.Contains("STO÷"))
                {
                    // Division by zero throws before the register changes.
                    if (_data.XRegisterValue == 0)
                    {
                        throw new CalculationException(ExceptionType.MATHEMATICS, "X = 0");
                    }

                    _data._stoRegisters[memoryAddress] = valueInMemory / _data.XRegisterValue;
                }
                else
                {
                    _data._stoRegisters[memoryAddress] = _data.XRegisterValue;
                }

                _data.SetDisplayLine2("Memory " + memoryAddress + " = " + _data.DisplayStackValues(_data._stoRegisters[memoryAddress]));

                _data.RegisterOperationMode = RegisterOperationMode.Normal;
                _data.OperationModeString = string.Empty;
                _data.InsertXRegisterValueIntoStack = true;
            }
            else
            {
                if (_data.OperationModeString.Contains("STO+"))
                {
                    _data.OperationModeString = "STO+ 1-";
                    return;
                }

                if (_data.OperationModeString.Contains("STO-"))
                {
                    _data.OperationModeString = "STO- 1-";
                    return;
                }

                if (_data.OperationModeString.Contains("STO×"))
                {
                    _data.OperationModeString = "STO× 1-";
                    return;
                }

                if (_data.OperationModeString.Contains("STO÷"))
                {
                    _data.OperationModeString = "STO÷ 1-";
                    return;
                }

                _data.OperationModeString = "STO 1-";
            }
        }

        /// <summary>
        /// Recalls register N into X, or register 10 + N once a 48 has set "RCL 1-". "RCL 1-"
        /// followed by 3 recalls register 13.
        /// </summary>
        public static void ProcessNumberKeyRCL(CalculatorData _data, string inputValue)
        {
            if (inputValue != "48")
            {
                _data.TerminateDigitInput();
                _data.IsDateValueInXRegister = false;
                int memoryAddress = Convert.ToInt32(inputValue);

                if (_data.OperationModeString.Contains("RCL 1-"))
                {
                    memoryAddress = 10 + memoryAddress;
                }

                _data.SetXRegister(_data._stoRegisters[memoryAddress]);

                _data.SetDisplayLine2("Memory " + memoryAddress + " has " + _data.DisplayStackValues(_data._stoRegisters[memoryAddress]));

                _data.RegisterOperationMode = RegisterOperationMode.Normal;
                _data.OperationModeString = string.Empty;
                _data.InsertXRegisterValueIntoStack = true;
            }
            else
            {
                _data.OperationModeString = "RCL 1-";
            }
        }

        public static void HandleGTOMode(CalculatorData _data, string inputValue)
        {
            if (_data.OperationModeString.Contains("GTO --"))
            {
                _data.OperationModeString = "GTO " + inputValue + "-";
            }
            else if (_data.OperationModeString.Contains("GTO ") && _data.OperationModeString.Contains("-"))
            {
                _data.TerminateDigitInput();
                _data.IsDateValueInXRegister = false;
                _data.OperationModeString = _data.OperationModeString.Replace("-", inputValue);
                int lineNumber = Convert.ToInt32(_data.OperationModeString.Replace("GTO ", ""));
                _data.SetCurrentProgramLine(lineNumber);
                _data.RegisterOperationMode = RegisterOperationMode.Normal;
                _data.OperationModeString = string.Empty;
            }
        }

        /// <summary>
        /// Records the key in the open program line. Pass false while more keys of the same
        /// instruction are expected, so the line stays open.
        /// </summary>
        public static void AddKeyToCurrentProgramLine(CalculatorData _data, string key, bool moveToNextLine = true)
        {
            _data.AddProgramKeystroke(key);

            if (moveToNextLine)
            {
                _data.TerminateProgramLineInput();
                // A complete line also completes the STO, RCL or GTO prefix it began with.
                _data.RegisterOperationMode = RegisterOperationMode.Normal;
                _data.OperationModeString = string.Empty;
            }
        }

        /// <summary>
        /// Checks n and X and throws a compound-interest CalculationException. The tests run in
        /// sequence without else, so the last failing test sets the message. With n = 0 and X =
        /// 2.5, both n &lt;= 0 and noninteger X fail, and the message is "X is noninteger".
        /// </summary>
        public static void CompoundInterestConditionsCheck(CalculatorData _data)
        {
            double NoP = _data.NumberOfPeriod;
            double x = _data.XRegisterValue;
            string exceptionMessage = string.Empty;

            if (NoP <= 0)
            {
                exceptionMessage = "n <= 0";
            }

            if (NoP > Math.Pow(10, 10))
            {
                exceptionMessage = "n > 10 pow of 10";
            }

            if (x <= 0)
            {
                exceptionMessage = "X <= 0";
            }

            if (Math.Floor(x) != x)
            {
                exceptionMessage = "X is noninteger";
            }

            if (exceptionMessage != string.Empty)
            {
                throw new CalculationException(ExceptionType.COMPOUND_INTEREST, exceptionMessage);
            }
        }

        /// <summary>
        /// Requires n to be a whole number from 0 to 20. n = 25.5 fails both the &gt; 20 test and
        /// the noninteger test, and the message reported is "n is noninteger".
        /// </summary>
        public static void StorageRegisterConditionsCheck(CalculatorData _data)
        {
            double NoP = _data.NumberOfPeriod;

            string exceptionMessage = string.Empty;
            if (NoP > 20)
            {
                exceptionMessage = "n > 20";
            }

            if (NoP < 0)
            {
                exceptionMessage = "n < 0";
            }

            if (Math.Floor(NoP) != NoP)
            {
                exceptionMessage = "n is noninteger";
            }

            if (exceptionMessage != string.Empty)
            {
                throw new CalculationException(ExceptionType.STORAGE_REGISTERS, exceptionMessage);
            }
        }

        /// <summary>
        /// Records an operator key in program mode. After STO or RCL it joins the open line as part
        /// of that instruction; with nothing pending it completes its own line. In any other mode,
        /// such as GTO, nothing is recorded.
        /// </summary>
        public static void HandleOperatorKeyInProgramMode(CalculatorData data, string key)
        {
            switch (data.RegisterOperationMode)
            {
                case RegisterOperationMode.RCLMode:
                case RegisterOperationMode.STOMode:
                    AddKeyToCurrentProgramLine(data, key, false);
                    break;
                case RegisterOperationMode.Normal:
                    AddKeyToCurrentProgramLine(data, key, true);
                    break;
            }
        }
    }
}
