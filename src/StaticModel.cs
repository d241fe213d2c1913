using System;

namespace WhereAreMyAircraft
{
    /// <summary>
    /// A model this program places in the sim (a saved aircraft or a scene object). objectId is
    /// Definitions.createId until the sim has assigned an id to the created object.
    /// </summary>
    public class StaticModel
    {
        public string guid;
        public GeoLocation location;
        public uint objectId = Definitions.createId;
        public bool freezePosition;

        /// <summary>
        /// Time the creation request was sent; the oldest pending request is blamed first when
        /// the sim reports a model error.
        /// </summary>
        public DateTime createTimestamp;
        public MainDialog.DATA_REQUESTS baseCreateRequest;
        public int createRequestOffset;

        /// <summary>
        /// The sim title of the model that is created.
        /// </summary>
        public string Title { get; }

        public StaticModel(string guid, string title, GeoLocation loc, bool freeze)
        {
            this.guid = guid;
            this.Title = title;
            this.location = loc;
            this.freezePosition = freeze;
        }

        /// <summary>
        /// The request id of the creation: base plus offset, e.g. REQUEST_AI_BASE + 2 = 1502.
        /// </summary>
        public MainDialog.DATA_REQUESTS boundCreateRequest()
        {
            return baseCreateRequest + createRequestOffset;
        }
    }
}
