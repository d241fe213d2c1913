using System;

namespace WhereAreMyAircraft.Database
{
    public class InventoryItem
    {
        /// <summary>
        /// The name of the added object as in the AI aircaft editor AICARRIERCOMMERCIAL.CFG
        /// </summary>
        public string simObjectTitle;
        /// <summary>
        /// Weight of the item in lb.
        /// </summary>
        public double weight;
        /// <summary>
        /// Attachment point:<br />
        /// -[10001,11001] tanks <br/>
        /// -[13001,14001] people (seats) <br/>
        /// -[20001,26000] payload<br />
        /// -[30000,40001] external things<br />
        /// -[12001,13001] and [18001,20001] are free
        /// </summary>
        public uint payloadStationIndex;
        /// <summary>
        /// User defined
        /// </summary>
        public string description;
        /// <summary>
        /// In degree
        /// </summary>
        public double pitch;
        /// <summary>
        /// In degree
        /// </summary>
        public double bank;
        /// <summary>
        /// In degree
        /// </summary>
        public double heading;
        /// <summary>
        /// Freeze the object initially so it doesn't react to gravity etc.
        /// </summary>
        public bool freeze;
        /// <summary>
        /// Unique identifier of the object
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Guid guid;


        /// <summary>
        /// Maps the ObjectPosition of a small object used to render vehicles like baggage trucks or pushbarcks to the InventoryItem fields
        /// </summary>
        /// <param name="opos"></param>
        public void PopulateFromObject(ObjectPosition opos)
        {
            // Weight, payloadStationIndex and guid are not taken from the object and keep their
            // current values.
            this.simObjectTitle = opos.title;
            this.description = opos.description;
            pitch = opos.pitch;
            bank = opos.bank;
            heading = opos.heading;
            freeze = opos.freeze;
        }

    }
}
