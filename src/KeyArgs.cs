namespace WhereAreMyAircraft.Helpers
{
    /// <summary>
    /// One key going down or up; key is the virtual-key code (the value of System.Windows.Forms.Keys).
    /// </summary>
    public class KeyArgs
    {
        public KeyboardMessages type;
        public uint key;

        public KeyArgs(KeyboardMessages type, uint key)
        {
            this.type = type;
            this.key = key;
        }
    }
}
