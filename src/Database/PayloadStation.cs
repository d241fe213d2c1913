using System;
using System.Collections.Generic;
using System.Linq;

namespace WhereAreMyAircraft.Database
{
	public class PayloadStation
	{
		public uint stationId;
		public string stationName;
		public double defaultStationWeight;
		public double currentStationWeight;
		public List<InventoryItem> attachedItems = new List<InventoryItem>();

		public void AddItem(InventoryItem item)
		{
			attachedItems.Add(item);
			currentStationWeight += item.weight;
		}
		/// <summary>
		/// Removes only the first item whose title matches, even if it is another instance with the
		/// same title, and subtracts that item's weight. An unmatched item leaves the station
		/// unchanged.
		/// </summary>
		public void RemoveItem(InventoryItem item)
		{
			for (int i = 0; i < attachedItems.Count; i++)
			{
				// Throws if a stored item has a null title.
				if (attachedItems[i].simObjectTitle.Equals(item.simObjectTitle)) //Should be the same inventory item instance really anyway
				{
					currentStationWeight -= attachedItems[i].weight;
					attachedItems.RemoveAt(i);
					return;
				}
			}
		}
		/// <summary>
		/// Rebuilds the total from the default weight plus all attached items, e.g. default 100
		/// with items of 20 and 30 gives 150. AddItem and RemoveItem only adjust the running total.
		/// </summary>
		public void UpdateWeight()
		{
			currentStationWeight = defaultStationWeight;
			for (int i = 0; i < attachedItems.Count; i++)
			{
				currentStationWeight += attachedItems[i].weight;
			}
		}
	}

	public class SimObjectWeight
	{
		//WARNING: This class is used for deserialization from the models_weight.json. Do not change the name and it's fields
		public string title { get; set; }
		/// <summary>
		/// Names here must match the JSON keys read by deserialization.
		/// </summary>
		public double weight { get; set; }

	}
}
