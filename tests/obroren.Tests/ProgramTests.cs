/*
 * Tests keystroke programs end to end through the calculator's keypad: recording lines, running,
 * single-stepping, pausing, conditions and errors, plus saving and loading through their pages.
 * Each test drives a Phone with key codes and then asserts on the display text. Keys opens program
 * mode and clears the program before recording, so every test starts from an empty program. Timing
 * tests use Tap and Idle, which let them act while a run is still going.
 */
using System.IO.IsolatedStorage;
using System.Linq;
using PhoneHost;
using Xunit;

namespace obroren.Tests
{
    /// <summary>
    /// Keystroke programs, recorded and run through MainPage's keypad (f P/R needs the licence
    /// paid), and saved and loaded through their pages.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// Records the keys into a cleared program.
        /// </summary>
        private static Phone Keys(string keys)
        {
            return Calculator.Keys("42 31 42 33 " + keys);
        }

        [Fact]
        public void RecordingStoresEachKeyOnItsLine()
        {
            Phone phone = Keys("36");
            Assert.Equal("01-    36", phone.Display().textInput.Text);
            Assert.Contains("PRGM", phone.Display().textStatus.Text);
            phone.Do("44 1 45 48 3 43 33 0 5");
            Assert.Equal("04-    43 33 05", phone.Display().textInput.Text);
            phone.Do("43 32");
            Assert.Equal("03-    45 48 3", phone.Display().textInput.Text);
            // Leaving program mode removes PRGM from the status; the 4 used in the memory message
            // counts the recorded lines.
            phone.Do("42 31");
            Assert.DoesNotContain("PRGM", phone.Display().textStatus.Text);
            phone.Do("43 9");
            Assert.Equal("99 program lines, 4 used.", phone.Display().textInfo.Text);
            phone.Do("42 31 42 33");
            Assert.Equal("Program cleared", phone.Display().textInfo.Text);
        }

        [Fact]
        public void RunStopsAtTheEndOfTheProgram()
        {
            // The two-line program is run on 3 and stops after its last line with 9.00, with no
            // further keys needed.
            Phone phone = Keys("36 20 42 31 3 31");
            Assert.Equal("9.00", phone.Display().textInput.Text);
        }

        [Fact]
        public void SingleStepCarriesOutOneLine()
        {
            // Single step shows the line just carried out in textInfo, and the entered 3 is still
            // in Y.
            Phone phone = Keys("36 20 42 31 3 32");
            Assert.Equal("01-    36", phone.Display().textInfo.Text);
            Assert.Equal("Y: 3.00", phone.Display().textYValue.Text);
            phone.Do("32");
            Assert.Equal("9.00", phone.Display().textInput.Text);

            // Tap and Idle, unlike Do, let the test wait until the run status is RUNNING and press
            // a key mid-run. No step line appears, and the run still ends with 9.00.
            phone = Keys("36 20 42 31 3");
            phone.Tap("31");
            phone.Idle(() => App.AppData.ProgramStatue == ProgramStatus.RUNNING);
            phone.Tap("32");
            Assert.Equal("", phone.Display().textInfo.Text);
            phone.Idle();
            Assert.Equal("9.00", phone.Display().textInput.Text);
        }

        [Fact]
        public void AFullProgramGoesBackToLineZero()
        {
            Phone phone = Keys(string.Join(" ", Enumerable.Repeat("36", 99)) + " 32");
            Assert.Equal("00-    ", phone.Display().textInput.Text);
            phone.Do("42 31 2 31");
            Assert.Equal("2.00", phone.Display().textInput.Text);
            phone.Do("31");
            Assert.Equal("2.00", phone.Display().textInput.Text);
        }

        [Fact]
        public void SavedProgramLoadsAndRuns()
        {
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            // The old file is deleted first so that FileExists below proves this save wrote it.
            if (store.FileExists("obroren/sq.pro")) store.DeleteFile("obroren/sq.pro");
            Phone phone = Keys("36 20 42 31");
            phone.Do("menu Save program");
            phone.Do("type tbFileName sq");
            phone.Do("tap Save");
            Assert.True(store.FileExists("obroren/sq.pro"));

            // The loading phone is unpaid, yet the loaded program still runs, squaring 4 to 16.00.
            phone = Calculator.Start(paid: false);
            phone.Do("menu Load program");
            // Load with no entry picked leaves the LoadProgram page open.
            phone.Do("tap Load");
            Assert.IsType<LoadProgram>(phone.Page);
            phone.Do("pick lbPrograms 0");
            phone.Do("tap Load");
            phone.Do("4 31");
            Assert.Equal("16.00", phone.Display().textInput.Text);
        }

        [Fact]
        public void CompletedRecallLineEndsTheRecall()
        {
            Phone phone = Keys("45 13 43 35");
            Assert.Equal("02-    43 35", phone.Display().textInput.Text);
            phone = Keys("44 11 26");
            Assert.Equal("02-    26", phone.Display().textInput.Text);
        }

        [Fact]
        public void ConditionsSkipTheNextLineWhenFalse()
        {
            // With 0 the false test skips the next line and 1.00 shows; with 5 it shows 5.00.
            Phone phone = Keys("43 35 1 31 42 31 0 31");
            Assert.Equal("1.00", phone.Display().textInput.Text);
            phone = Keys("43 35 1 31 42 31 5 31");
            Assert.Equal("5.00", phone.Display().textInput.Text);
        }

        [Fact]
        public void KeyDuringAPauseEndsTheRun()
        {
            Phone phone = Keys("43 31 9 42 31 7");
            phone.Tap("31");
            phone.Idle(() => App.AppData.ProgramStatue == ProgramStatus.PAUSED);
            // A key pressed during the pause stops the run: neither the 5 nor the program's 9
            // replaces the 7 already in X.
            phone.Tap("5");
            phone.Idle();
            Assert.Equal("7.00", phone.Display().textInput.Text);
        }

        [Fact]
        public void ErrorDuringARunShowsError()
        {
            Phone phone = Keys("44 10 1 42 31 0 31");
            // The status is empty after the failed run.
            Assert.Equal("Error", phone.Display().textInput.Text);
            Assert.Equal("", phone.Display().textStatus.Text);
        }
    }
}
