using System.Linq;
using System.Windows.Forms;
using LockheedMartin.Prepar3D.SimConnect;
using Xunit;

namespace WhereAreMyAircraft.Tests
{
    public class StartTests
    {
        // Program.Main opens the main window; Connect reaches the simulator, which turns the
        // simulator-dependent buttons on and builds the add-on menu in the simulator.
        [Fact]
        public void MainWindowStartsAndConnectsToTheSimulator()
        {
            MainDialog main = ProgramHost.Main;
            // Another test may have connected already: the simulator quits first.
            if (ProgramHost.Get<object>("simconnect") != null)
                Assert.True(StandIn.SendSystemEvent("Quit"));
            Assert.True(ProgramHost.WaitFor(() => ProgramHost.Get<object>("simconnect") == null
                && !ProgramHost.Get<Button>("buttonSave").Enabled));

            ProgramHost.Connect();

            Assert.True(ProgramHost.WaitFor(() => ProgramHost.Get<Button>("buttonSave").Enabled
                && ProgramHost.Get<Button>("buttonWarp").Enabled && !ProgramHost.Get<Button>("buttonLoad").Enabled));
            Assert.Equal("Mooney Bravo", main.userPosition.Title);
            Assert.NotEmpty(StandIn.MenuItems);
        }

        // Closing asks first, saying that the position can still be saved while Save is offered
        // (Cancel keeps the program); Quit goes through ShutDown, which writes the profile, and the
        // program exits.
        [Fact]
        public void ClosingAsksAndQuitsThroughShutDown()
        {
            MainDialog main = ProgramHost.Connect();
            Assert.True(ProgramHost.WaitFor(() => ProgramHost.Get<Button>("buttonSave").Enabled));
            Assert.True(ProgramHost.Click("buttonClose"));
            QuitDialog ask = ProgramHost.OpenForm<QuitDialog>();
            Assert.Equal("The current position can still be saved." + System.Environment.NewLine + "Do you really want to quit?",
                ProgramHost.Ui(() => ProgramHost.Get<Label>(ask, "lblQuestion").Text));
            Assert.True(ProgramHost.Click(ask, "buttonNo"));
            Assert.True(ProgramHost.WaitFor(() => ask.IsDisposed || !ask.Visible));
            // The dialog's modal loop ends just after it is hidden; a user's next click comes later.
            System.Threading.Thread.Sleep(500);
            Assert.True(ProgramHost.IsRunning && !main.IsDisposed);

            Assert.True(ProgramHost.Click("buttonClose"));
            QuitDialog first = ask;
            Assert.True(ProgramHost.WaitFor(() => (ask = Application.OpenForms.OfType<QuitDialog>().FirstOrDefault(f => f != first && f.Visible)) != null));
            Assert.True(ProgramHost.Click(ask, "buttonYes"));
            for (int i = 0; i < 100 && ProgramHost.IsRunning; i++)
                System.Threading.Thread.Sleep(100);
            Assert.False(ProgramHost.IsRunning);
            Assert.True(main.IsDisposed);
        }
    }
}
