/*
 * Command objects for single calculator keys, each taking the shared CalculatorData as its Execute
 * parameter and skipping its work for any other parameter. Every Execute wraps its work between
 * KeyHelper.preKeyProcess, which may end a pending STO, RCL or GTO and close digit entry, and
 * KeyHelper.PostKeyProcess, which sets the stack-lift flag and clears the f/g prefix. Between the
 * two, a key branches first on program mode, where it mostly records itself into the open program
 * line, and then on the prefix or the pending register operation. CanExecute always returns true,
 * so any gating is left to the caller.
 */
using System;
using System.Linq;

namespace obroren
{
  /// <summary>
  /// Roll-down key. With g it starts a GTO. With f it clears the program in program mode, or resets
  /// the line index otherwise.
  /// </summary>
  public class Key33 : ICommand
  {
    private String _key = Keys.RDown;
    public bool CanExecute(object parameter)
    {
      return true;
    }

    public void Execute(object parameter)
    {
      CalculatorData data = parameter as CalculatorData;
      if (data != null)
      {
        KeyHelper.preKeyProcess(data, _key);
        if (data.IsProgramMode)
        {
          // In program mode, g records the key without closing the line, so the line-number digits
          // that follow land on the same line. The "GTO" text here is only for display, because
          // program-mode digits go through ProcessDigitKeyInProgramMode rather than HandleGTOMode.
          if (data.KeypadMode == KeypadMode.gMode)
          {
            KeyHelper.AddKeyToCurrentProgramLine(data, _key, false);
            data.RegisterOperationMode = RegisterOperationMode.GTOMode;
            data.OperationModeString = "GTO";
          }
          else if (data.KeypadMode == KeypadMode.Normal)
          {
            KeyHelper.AddKeyToCurrentProgramLine(data, _key);
          }
          else if (data.KeypadMode == KeypadMode.fMode)
          {
            data.ClearProgram();
            data.ClearDisplayLine1Raw();
            data.DisplayLine1.Append("00-");
            data.SetDisplayLine2("Program cleared");
          }
        }
        else
        {
          switch (data.KeypadMode)
          {
            case KeypadMode.Normal:
              data.RollDownStack();
              break;
            case KeypadMode.gMode:
              data.RegisterOperationMode = RegisterOperationMode.GTOMode;
              // HandleGTOMode looks for exactly "GTO --" before it accepts the first of two
              // line-number digits.
              data.OperationModeString = "GTO --";
              break;
            case KeypadMode.fMode:
              data.ResetLineIndex();
              break;
            default:
              break;
          }
        }

        KeyHelper.PostKeyProcess(data, _key);
      }
    }
  }

  /// <summary>
  /// Zero key. Like the other digit keys, it is taken as a register or line-number digit whenever a
  /// STO, RCL or GTO is pending.
  /// </summary>
  public class Key00 : ICommand
  {
    private String _key = Keys.ZERO;
    public bool CanExecute(object parameter)
    {
      return true;
    }

    public void Execute(object parameter)
    {
      CalculatorData data = parameter as CalculatorData;
      if (data != null)
      {
        KeyHelper.preKeyProcess(data, _key);
        if (data.IsProgramMode)
        {
          KeyHelper.ProcessDigitKeyInProgramMode(data, _key);
        }
        else
        {
          // The pending register operation is checked before the f/g prefix. After STO, RCL or GTO
          // the digit is therefore an address, whatever prefix is set.
          switch (data.RegisterOperationMode)
          {
            case RegisterOperationMode.STOMode:
              KeyHelper.ProcessNumberKeySTO(data, _key);
              break;
            case RegisterOperationMode.RCLMode:
              KeyHelper.ProcessNumberKeyRCL(data, _key);
              break;
            case RegisterOperationMode.GTOMode:
              KeyHelper.HandleGTOMode(data, _key);
              break;
            case RegisterOperationMode.Normal:
              switch (data.KeypadMode)
              {
                case KeypadMode.Normal:
                  data.ProcessNumberKeyNormal(_key);
                  break;
                case KeypadMode.gMode:
                  // g sets X from register 4 over register 1, then from register 2 over register
                  // 1. If register 1 is zero this throws; if it is negative the stack is left
                  // unchanged. With registers 1, 2 and 4 at 4, 20 and 12, X is set to 3 and then
                  // to 5.
                  if (data._stoRegisters[1] == 0)
                  {
                    throw new CalculationException(ExceptionType.STATISTICS, "R1 = 0");
                  }
                  else if (data._stoRegisters[1] > 0)
                  {
                    data.SetXRegister(data._stoRegisters[4] / data._stoRegisters[1]);
                    data.SetXRegister(data._stoRegisters[2] / data._stoRegisters[1]);
                  }
                  break;
                case KeypadMode.fMode:
                  data.DecimalPlaces = 0;
                  break;
                default:
                  break;
              }
              break;
            default:
              break;
          }
        }

        KeyHelper.PostKeyProcess(data, _key);
      }
    }
  }

  /// <summary>
  /// Divide key. While a STO is pending it only marks the operation, so the next digit divides a
  /// register by X.
  /// </summary>
  public class Key10 : ICommand
  {
    private String _key = Keys.DIV;
    public bool CanExecute(object parameter)
    {
      return true;
    }

    public void Execute(object parameter)
    {
      CalculatorData data = parameter as CalculatorData;
      if (data != null)
      {
        KeyHelper.preKeyProcess(data, _key);
        if (data.IsProgramMode)
        {
          KeyHelper.ProcessDigitKeyInProgramMode(data, _key);
        }
        else if (data.RegisterOperationMode != RegisterOperationMode.STOMode)
        {
          // The zero test comes before any pop, so a failed division leaves the stack as it was.
          if (data.XRegisterValue == 0)
          {
            throw new CalculationException(ExceptionType.MATHEMATICS, "X = 0");
          }
          
          // X is popped first, then Y, and Y/X is set as X. With Y = 8 and X = 2, the new X is 4.
          double Xval = data.PopXRegister();
          data.SaveLastX();
          double Yval = data.PopStack();
          double Zval = Yval / Xval;
          data.SetXRegister(Zval);
        }
        else
        {
          // ProcessNumberKeySTO reads this text to choose division for the register digit that
          // follows.
          data.OperationModeString = "STO÷";
        }

        KeyHelper.PostKeyProcess(data, _key);
      }
    }
  }

  /// <summary>
  /// y^x key. g gives the square root of X, and f computes a price pair from two calendar values
  /// held in X and Y.
  /// </summary>
  public class Key21 : ICommand
  {
    private String _key = Keys.yx;

    public bool CanExecute(object parameter)
    {
      return true;
    }

    public void Execute(object parameter)
    {
      CalculatorData data = parameter as CalculatorData;
      if (data != null)
      {
        KeyHelper.preKeyProcess(data, _key);
        if (data.IsProgramMode)
        {
          KeyHelper.AddKeyToCurrentProgramLine(data, _key);
        }
        else
        {
          switch (data.KeypadMode)
          {
            case KeypadMode.Normal:
              String msg = String.Empty;
              // Both domain tests always run; if both fail, the second message is the one thrown.
              // Y = -8 with X = 0.5 throws "Y < 0 and X is noninteger", while Y = 2 with X = 3
              // gives 8.
              if (data.XRegisterValue <= 0 && data.YRegisterValue == 0)
              {
                msg = "Y = 0 and X <= 0";
              }
              if (data.PeekStack() < 0 && Math.Floor(data.XRegisterValue) != data.XRegisterValue)
              {
                msg = "Y < 0 and X is noninteger";
              }
              if (msg != String.Empty)
              {
                throw new CalculationException(ExceptionType.MATHEMATICS, msg);
              }

              double Xval = data.PopXRegister();
              data.SaveLastX();
              double Yval = data.PopStack();
              data.SetXRegister(Math.Pow(Yval, Xval));
              break;
            case KeypadMode.gMode:
              // A negative X throws before anything is popped, so the stack stays intact.
              if (data.XRegisterValue < 0)
              {
                throw new CalculationException(ExceptionType.MATHEMATICS, "X < 0");
              }
              double Xval2 = data.PopXRegister();
              data.SaveLastX();
              data.SetXRegister(Math.Sqrt(Xval2));
              break;
            case KeypadMode.fMode:
              if (data.Payment < 0)
              {
                throw new CalculationException(ExceptionType.COMPOUND_INTEREST, "Payment less than 0");
              }

              // The value from X is passed to CheckDatesConditions as the maturity date and the
              // value from Y as the settlement date. That check throws a calendar error when they
              // are out of order or too far apart.
              DateTime currentDate = data.GetCalendarFromDouble(data.XRegisterValue);
              DateTime settleDate = data.GetCalendarFromDouble(data.PeekStack());
              KeyHelper.CheckDatesConditions(currentDate, settleDate);
              double hpr, bondPrice;
              ProcessorHelper.CalculateBondPrice(data.InterestRate, data.Payment, settleDate, currentDate, out hpr, out bondPrice);
              // Two values are set in turn: the price first, then hpr, which is left in X.
              data.SetXRegister(bondPrice);
              data.SetXRegister(hpr);
              break;
            default:
              break;
          }
        }

        KeyHelper.PostKeyProcess(data, _key);
      }
    }
  }

  /// <summary>
  /// g prefix key. It only sets the g keypad mode, which the next key's command reads and then
  /// clears in its PostKeyProcess.
  /// </summary>
  public class Key43 : ICommand
  {
    private String _key = Keys.g;
    public bool CanExecute(object parameter)
    {
      return true;
    }

    public void Execute(object parameter)
    {
      // In trail mode the key shows a message box and returns before touching any calculator
      // state.
      if (UserAppSettings.Settings.TrailMode)
      {
        System.Windows.MessageBox.Show("This application is in trail mode!", "12C Financial Calculator", System.Windows.MessageBoxButton.OK);
        return;
      }

      CalculatorData data = parameter as CalculatorData;
      if (data != null)
      {
        KeyHelper.preKeyProcess(data, _key);
        if (data.IsProgramMode)
        {
          // g starts a new program line unless the open line holds only "45". That way a g after
          // RCL joins the RCL line instead of replacing it.
          if (data.GetCurrentInputLine().Trim() != "45")
          {
            data.ResetInputProgramLine();
          }
          KeyHelper.AddKeyToCurrentProgramLine(data, _key, false);
        }

        data.KeypadMode = KeypadMode.gMode;
        data.KeypadModeString = "g";
        
        KeyHelper.PostKeyProcess(data, _key);
      }
    }
  }

  /// <summary>
  /// SST key. In program mode it steps the line pointer forward, or back with g, and shows that
  /// line. SST with no prefix outside program mode is handled by Processor.ProcessSSTKey; if it
  /// reaches this class it falls to the default case and does nothing.
  /// </summary>
  public class Key32 : ICommand
  {
    private String _key = Keys.SST;
    public bool CanExecute(object parameter)
    {
      return true;
    }

    public void Execute(object parameter)
    {
      CalculatorData data = parameter as CalculatorData;
      if (data != null)
      {
        KeyHelper.preKeyProcess(data, _key);
        if (data.IsProgramMode)
        {
          switch (data.KeypadMode)
          {
            case KeypadMode.Normal:
              data.MoveCurrentProgramLine(1);
              data.DisplayCurrentProgramLineInLine1();
              break;
            case KeypadMode.gMode:
              data.MoveCurrentProgramLine(-1);
              data.DisplayCurrentProgramLineInLine1();
              break;
            case KeypadMode.fMode:
              KeyHelper.AddKeyToCurrentProgramLine(data, _key);
              break;
            default:
              break;
          }
        }
        else
        {
          switch (data.KeypadMode)
          {
            // f outside program mode clears the statistics registers display, the stack and X
            // together.
            case KeypadMode.fMode:
              data.ClearStatsRegistersDisplay();
              data.ClearStack();
              data.ClearDisplayAndXRegister();
              break;
            case KeypadMode.gMode:
              data.MoveCurrentProgramLine(-1);
              data.DisplayCurrentProgramLineInLine2();
              break;
            default:
              break;
          }
        }

        KeyHelper.PostKeyProcess(data, _key);
      }
    }
  }
}
