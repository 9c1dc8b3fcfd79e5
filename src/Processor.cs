/*
 * Turns key code strings into calls on a table of key command objects, and runs stored programs on
 * a BackgroundWorker. ProcessKey is the entry point: it clears a shown error, cancels a paused
 * program, routes SST and R/S to their own handlers, and otherwise passes the key to the command
 * at its numeric index, all against the shared App.AppData. Program lines are space-separated key
 * codes. SST and the worker both advance the line pointer before acting on a line, then replay
 * ordinary lines key by key through the same table, while R/S, pause and GTO lines are handled
 * directly. ProgramStatue, set by the worker and its completion handler, decides which keys
 * ProcessKey accepts.
 */
using System;
using System.Linq;
using System.Threading;
using System.ComponentModel;

namespace obroren
{
    public class Processor
    {
        private BackgroundWorker bw = new BackgroundWorker();
        private ICommand[] _commands;
        private MainPage _mainPage;

        public Processor()
        {
            bw.WorkerReportsProgress = true;
            bw.WorkerSupportsCancellation = true;
            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            bw.ProgressChanged += new ProgressChangedEventHandler(bw_ProgressChanged);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);

            // The table is indexed by key code; codes 17 to 19, 27 to 29, 37 to 39, 46 and 47 have
            // no command.
            _commands = new ICommand[50];
            _commands[0] = new Key00();
            _commands[1] = new Key01();
            _commands[2] = new Key02();
            _commands[3] = new Key03();
            _commands[4] = new Key04();
            _commands[5] = new Key05();
            _commands[6] = new Key06();
            _commands[7] = new Key07();
            _commands[8] = new Key08();
            _commands[9] = new Key09();
            _commands[10] = new Key10();
            _commands[11] = new Key11();
            _commands[12] = new Key12();
            _commands[13] = new Key13();
            _commands[14] = new Key14();
            _commands[15] = new Key15();
            _commands[16] = new Key16();
            _commands[20] = new Key20();
            _commands[21] = new Key21();
            _commands[22] = new Key22();
            _commands[23] = new Key23();
            _commands[24] = new Key24();
            _commands[25] = new Key25();
            _commands[26] = new Key26();
            _commands[30] = new Key30();
            _commands[31] = new Key31();
            _commands[32] = new Key32();
            _commands[33] = new Key33();
            _commands[34] = new Key34();
            _commands[35] = new Key35();
            _commands[36] = new Key36();
            _commands[40] = new Key40();
            _commands[41] = new Key41();
            _commands[42] = new Key42();
            _commands[43] = new Key43();
            _commands[44] = new Key44();
            _commands[45] = new Key45();
            _commands[48] = new Key48();
            _commands[49] = new Key49();
        }

        private MainPage MainPage
        {
            get
            {
                // The page is found on first use from the root frame's content, then cached.
                if (_mainPage == null)
                {
                    Microsoft.Phone.Controls.PhoneApplicationFrame root = App.Current.RootVisual as Microsoft.Phone.Controls.PhoneApplicationFrame;
                    _mainPage = root.Content as MainPage;
                }
                return _mainPage;
            }
        }

        public void ProcessKey(String key)
        {
            try
            {
                // While an error is shown, the next key only clears it and does nothing else.
                if (MainPage.DisplayLine1.Contains("Error"))
                {
                    App.AppData.ClearDisplayLine1Raw();
                    App.AppData.ClearDisplayLine2Raw();
                    UpdateDisplay();

                    return;
                }

                // A key pressed during a pause cancels the worker, which checks for cancellation
                // after its pause delay and stops.
                if (App.AppData.ProgramStatue == ProgramStatus.PAUSED)
                {
                    bw.CancelAsync();
                    return;
                }
                // SST (key 32 with no prefix, outside program mode) steps only while no program
                // runs, so it never moves the line pointer under a running program.
                if (key == "32" && App.AppData.KeypadMode == KeypadMode.Normal && !App.AppData.IsProgramMode && App.AppData.ProgramStatue == ProgramStatus.STOPPED)//SST
                {
                    ProcessSSTKey();
                }
                else if (App.AppData.ProgramStatue == ProgramStatus.STOPPED)
                {
                    if (key == "31" && App.AppData.KeypadMode == KeypadMode.Normal && !App.AppData.IsProgramMode)//R/S
                    {
                        ProcessRDivBySKey();
                        return;
                    }
                    ProcessKeyEx(key);
                }
            }
            catch (CalculationException ex)
            {
                App.AppData.ClearDisplayLine1Raw();
                App.AppData.DisplayLine1.Append("Error " + ex.getCode().ToString());
                App.AppData.ClearDisplayLine2Raw();
                App.AppData.DisplayLine2.Append(ex.getMessage());

                App.AppData.RegisterOperationMode = RegisterOperationMode.Normal;
                App.AppData.OperationModeString = String.Empty;
                App.AppData.KeypadMode = KeypadMode.Normal;
                App.AppData.KeypadModeString = String.Empty;
            }
            catch
            {
                App.AppData.ClearDisplayLine1Raw();
                App.AppData.DisplayLine1.Append("Error");
                App.AppData.ClearDisplayLine2Raw();
                App.AppData.RegisterOperationMode = RegisterOperationMode.Normal;
                App.AppData.OperationModeString = String.Empty;
                App.AppData.KeypadMode = KeypadMode.Normal;
                App.AppData.KeypadModeString = String.Empty;
            }
        }

        private void ProcessKeyEx(String key)
        {
            int keycode;
            // Codes that do not parse, or that fall outside 0 to 49, are ignored.
            if (Int32.TryParse(key, out keycode) && keycode >= 0 && keycode < 50)
            {
                _commands[keycode].Execute(App.AppData);
            }
        }

        /// <summary>
        /// R/S runs the program from the current line pointer; if the worker is still busy, the
        /// start is skipped.
        /// </summary>
        private void ProcessRDivBySKey()
        {
            App.AppData.RegisterOperationMode = RegisterOperationMode.Normal;
            App.AppData.OperationModeString = String.Empty;
            App.AppData.TerminateDigitInput();

            if (!bw.IsBusy)
            {
                bw.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Carries out one program line, using the same line rules as the run loop, then shows the
        /// line number and keys on display line 2, which the keypad refresh keeps.
        /// </summary>
        private void ProcessSSTKey()
        {
            App.AppData.RegisterOperationMode = RegisterOperationMode.Normal;
            App.AppData.OperationModeString = String.Empty;

            if (App.AppData.ProgramLineIndex == 0)
            {
                App.AppData.MoveCurrentProgramLine(1);
            }
            String currentProgramLine = App.AppData.GetCurrentProgramLine();
            String currentProgramLineIndex = App.AppData.ProgramLineIndex.ToString();
            // The line label gets two digits, so index 7 becomes "07".
            if (currentProgramLineIndex.Length == 1)
            {
                currentProgramLineIndex = "0" + currentProgramLineIndex;
            }
            // The pointer moves on before the line runs, so a GTO line below can still overwrite
            // it.
            App.AppData.MoveCurrentProgramLine(1);
            
            // Stop and pause lines halt nothing when stepping; they only end digit entry and clear
            // the prefix.
            if (currentProgramLine.Trim() == "45 43 31")
            {
                App.AppData.TerminateDigitInput();
                App.AppData.InsertXRegisterValueIntoStack = true;
                KeyHelper.ResetKeypadMode(App.AppData, "31");//'R / S'
            }
            else if (currentProgramLine.Trim() == "43 31")
            {
                App.AppData.TerminateDigitInput();

                KeyHelper.ResetKeypadMode(App.AppData, "31");//'R / S'
            }
            else if (currentProgramLine.Trim() == "31")//R/S
            {
                App.AppData.TerminateDigitInput();
                KeyHelper.ResetKeypadMode(App.AppData, "31");//'R / S'
            }
            else if (currentProgramLine.Contains("43 33 "))
            {
                // A GTO line holds "43 33 " followed by the target line number, which becomes the
                // pointer.
                App.AppData.TerminateDigitInput();
                int lineIndex = Convert.ToInt32(currentProgramLine.Replace("43 33 ", ""));
                App.AppData.SetCurrentProgramLine(lineIndex);
            }
            else
            {
                // Any other line is replayed one key code at a time through the command table.
                String[] lines = currentProgramLine.Split(new char[] { ' ' });
                for (int i = 0; i < lines.Length; i++)
                {
                    ProcessKeyEx(lines[i]);
                }

                UpdateDisplay();
            }

            App.AppData.SetDisplayLine2(currentProgramLineIndex + "-    " + currentProgramLine);
        }

        private void displayErrorMessages(string code, string msg)
        {
            App.AppData.ClearDisplayLine1Raw();
            App.AppData.DisplayLine1.Append(code);
            App.AppData.ClearDisplayLine2Raw();
            App.AppData.DisplayLine2.Append(msg);
        }

        /// <summary>
        /// Runs the stored program line by line. It stops on R/S, on a GTO to line 0, on
        /// cancellation, or when the line index goes back to 0 after line 99.
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            try
            {
                worker.ReportProgress(0, "Running");
                App.AppData.ProgramStatue = ProgramStatus.RUNNING;
                System.Threading.Thread.Sleep(300);
                Boolean isReturned = false;
                do
                {
                    if (worker.CancellationPending)
                    {
                        break;
                    }

                    if (App.AppData.ProgramLineIndex == 0)
                    {
                        App.AppData.MoveCurrentProgramLine(1);
                    }
                    String currentProgramLine = App.AppData.GetCurrentProgramLine();
                    App.AppData.MoveCurrentProgramLine(1);

                    if (currentProgramLine.Trim() == "45 43 31")
                    {
                        App.AppData.TerminateDigitInput();
                        App.AppData.InsertXRegisterValueIntoStack = true;
                        KeyHelper.ResetKeypadMode(App.AppData, "31");//'R / S'
                    }
                    else if (currentProgramLine.Trim() == "43 31")
                    {
                        App.AppData.TerminateDigitInput();
                        App.AppData.ProgramStatue = ProgramStatus.PAUSED;

                        worker.ReportProgress(0, App.AppData.GetDisplayLine1());
                        KeyHelper.ResetKeypadMode(App.AppData, "31");
                        System.Threading.Thread.Sleep(1200);

                        if (worker.CancellationPending)
                        {
                            isReturned = true;
                            break;
                        }
                        worker.ReportProgress(0, "Running");
                        App.AppData.ProgramStatue = ProgramStatus.RUNNING;
                    }
                    else if (currentProgramLine.Trim() == "31")//R/S
                    {
                        App.AppData.TerminateDigitInput();
                        KeyHelper.ResetKeypadMode(App.AppData, "31");
                        break;
                    }
                    else if (currentProgramLine.Contains("43 33 "))
                    {
                        App.AppData.TerminateDigitInput();
                        int lineIndex = Convert.ToInt32(currentProgramLine.Replace("43 33 ", ""));
                        App.AppData.SetCurrentProgramLine(lineIndex);
                        if (lineIndex == 0)
                        {
                            break;
                        }
                    }
                    else
                    {
                        // Each code is trimmed before replay, so extra spaces in a stored line do
                        // not block parsing.
                        String[] lines = currentProgramLine.Split(new char[] { ' ' });
                        for (int i = 0; i < lines.Length; i++)
                        {
                            ProcessKeyEx(lines[i].Trim());
                        }

                        if (isReturned)
                        {
                            break;
                        }
                    }
                } while (App.AppData.ProgramLineIndex != 0);

                // The closing delay is skipped when the run was cancelled.
                if (!worker.CancellationPending)
                {
                    System.Threading.Thread.Sleep(300);
                }
            }
            catch
            {
                // Errors from any replayed key end the run here with a bare "Error", instead of
                // going through ProcessKey's handler.
                App.AppData.ClearDisplayAndXRegister();
                App.AppData.ClearDisplayLine1Raw();
                App.AppData.DisplayLine1.Append("Error");
                App.AppData.SetDisplayLine2("");
                App.AppData.RegisterOperationMode = RegisterOperationMode.Normal;
                App.AppData.OperationModeString = String.Empty;
                App.AppData.KeypadMode = KeypadMode.Normal;
                App.AppData.KeypadModeString = String.Empty;
            }
        }

        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Refreshes the page and sets STOPPED, after which ProcessKey accepts keys again.
            UpdateDisplay();
            App.AppData.ProgramStatue = ProgramStatus.STOPPED;
        }

        private void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            UpdateDisplayLine1((String)e.UserState);
        }

        private void UpdateDisplay()
        {
            MainPage.RefreshControlValues();
        }

        private void UpdateDisplayLine1(String str)
        {
            MainPage.DisplayLine1 = str;
        }

        private void UpdateDisplayLine2(String str)
        {
            MainPage.DisplayLine2 = str;
        }
    }
}
