namespace RENBEBEX.TalveVia.Client.MessageAgents
{
	using System;
	using System.Collections.Generic;

	using RENBEBEX.TalveVia;
	using RENBEBEX.TalveVia.Types.DataTypes;
	using RENBEBEX.TalveVia.Types.DTOs;

	/// <summary>
	/// Message agent that handles order deletion processing.
	/// </summary>
	public sealed class OrderDeleteMessageAgent : MessageAgent
	{
		#region Methods

		public override void ProcessWorkItem(WorkItem item)
		{
			OrderDeleteWorkItem workItem = item as OrderDeleteWorkItem;

			if (workItem == null)
			{
				// Only OrderDeleteWorkItem is accepted; the factory maps that type here.
				throw new ArgumentOutOfRangeException("Unexpected WorkItem type.");
			}

			// Open the orders document for the resident identified in the work item.
			Data.OrderDataStore store = new Data.OrderDataStore(workItem.ResidentID);
			Orders doc = store.Open();

			// An unknown order type matches no case, yet the document is still saved with a new
			// timestamp.
			switch (workItem.OrderType)
			{
				case "MedicationOrder":
					// Each pair of delegates reads and writes one array of Orders, so the generic
					// deletion can work on any order kind.
					this.ProcessOrderDeletion<MedicationOrder>(doc, workItem.OrderID, delegate(Orders o) { return (o.Medication == null ? new List<MedicationOrder>() : new List<MedicationOrder>(o.Medication)); },
						delegate(Orders orders, List<MedicationOrder> list) { orders.Medication = list.ToArray(); });
					break;

				case "RehabOrder":
					this.ProcessOrderDeletion<RehabOrder>(doc, workItem.OrderID, delegate(Orders o) { return (o.Rehab == null ? new List<RehabOrder>() : new List<RehabOrder>(o.Rehab)); },
						delegate(Orders orders, List<RehabOrder> list) { orders.Rehab = list.ToArray(); });
					break;

				case "RehabClarificationOrder":
					this.ProcessOrderDeletion<RehabClarificationOrder>(doc, workItem.OrderID, delegate(Orders o) { return (o.RehabClarification == null ? new List<RehabClarificationOrder>() : new List<RehabClarificationOrder>(o.RehabClarification)); },
						delegate(Orders orders, List<RehabClarificationOrder> list) { orders.RehabClarification = list.ToArray(); });
					break;

				case "GenericOrder":
					this.ProcessOrderDeletion<Order>(doc, workItem.OrderID, delegate(Orders o) { return (o.Generic == null ? new List<Order>() : new List<Order>(o.Generic)); },
						delegate(Orders orders, List<Order> list) { orders.Generic = list.ToArray(); });
					break;
			}

			// Update the lastUpdated field and write out the document.
			doc.lastUpdated = this.CreateLastUpdatedValue();
			store.Save(doc);
		}

		private void ProcessOrderDeletion<T>(Orders orders, long orderID, GetOrderListHandler<T> getHandler, SetOrderListHandler<T> setHandler) where T : Order
		{
			List<T> list = getHandler.Invoke(orders);
			// With an empty list the array property is left as it was, possibly null, rather than
			// set to an empty array.
			if (list.Count == 0)
			{
				// Bail out if there aren't any orders to delete.
				return;
			}

			// Honor request orders for deletion by identifier.
			T match = list.Find(delegate(T o) { return o.id == orderID; });

			if (match != null)
			{
				// If the item is found, remove it from its collection.
				list.Remove(match);
			}

			// Finally, update the parent orders with the accounting for the deletion.
			setHandler.Invoke(orders, list);
		}

		#endregion

		private delegate List<T> GetOrderListHandler<T>(Orders orders);
		private delegate void SetOrderListHandler<T>(Orders orders, List<T> list);
	}
}
