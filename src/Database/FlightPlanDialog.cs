namespace WhereAreMyAircraft.Database
{
    /// <summary>
    /// Tells that a "fly there" transfer needs a departure gate, as the aircraft has no gate of its
    /// own: the same message window as DuplicatePosition, with its own text.
    /// </summary>
    public class FlightPlanDialog : DuplicatePosition
    {
        public FlightPlanDialog()
        {
            Name = "FlightPlanDialog";
            Text = lblTop.Text = "Flight plan";
            lblMessage.Text = "The aircraft has no gate to start from. Please set a departure gate for the flight, or transfer the aircraft immediately.";
        }
    }
}
