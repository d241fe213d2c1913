namespace WhereAreMyAircraft
{
    /// <summary>
    /// A saved aircraft position placed in the sim. The AI model is created when one is set,
    /// otherwise the aircraft title.
    /// </summary>
    public class StaticAircraft : StaticModel
    {
        /// <summary>
        /// Set once the default replacement has been created after a model error, so a second
        /// error is not retried.
        /// </summary>
        public bool modelError;
        public bool doorsOpen;

        public StaticAircraft(string guid, string title, string aiModel, GeoLocation loc, bool freeze)
            : base(guid, (aiModel != null && aiModel.Length > 0) ? aiModel : title, loc, freeze)
        {
        }
    }
}
