/*
 * Stores one order from an order update work item in the resident's orders document, in the list
 * for its kind. ProcessXmlWorkItem chooses the clarification, rehab, medication or generic list by
 * the order's runtime type and replaces any order with the same ID. It then writes the list back
 * to the same slot and updates lastUpdated; the document is changed in place, and nothing here
 * saves it.
 */
using System;

using RENBEBEX.TalveVia.Client.Data;
using RENBEBEX.TalveVia.Types;
using RENBEBEX.TalveVia.Types.DTOs;
using RENBEBEX.TalveVia.Types.DataTypes;

using System.Collections.Generic;

namespace RENBEBEX.TalveVia.Client.MessageAgents
{
    public sealed class OrderMessageAgent : XmlSerializingMessageAgent<Orders>
    {
        protected override DataStore<Orders> GetDataStore(WorkItem item)
        {
            OrderUpdateWorkItem dto = (OrderUpdateWorkItem)item;
            // The work item is deserialized here only to learn which resident's store to open.
            Order order = dto.ToOrderDataObject();

            return new OrderDataStore(order.residentID);
        }

        protected override void ProcessXmlWorkItem(Orders doc, XmlWorkItem item)
        {
            OrderUpdateWorkItem dto = (OrderUpdateWorkItem)item;
            Order message = dto.ToOrderDataObject();

            List<Order> orders;

            // The first matching type test wins, and the same test order is repeated when the list
            // is stored back, so the two chains must stay in step.
            if (message is RehabClarificationOrder)
                orders = doc.RehabClarification != null ? new List<Order>(doc.RehabClarification) : new List<Order>();
            else if (message is RehabOrder)
                orders = doc.Rehab != null ? new List<Order>(doc.Rehab) : new List<Order>();
            else if (message is MedicationOrder)
                orders = doc.Medication != null ? new List<Order>(doc.Medication) : new List<Order>();
            else if (message != null)
                orders = doc.Generic != null ? new List<Order>(doc.Generic) : new List<Order>();
            else
                throw new ArgumentOutOfRangeException("Unsupported Order type: " + dto.GetType().Name);

            Order original = orders.Find(delegate(Order order)
            {
                return order.id == message.id;
            });

            if (original != null)
                orders.Remove(original);

            // A new or changed order always goes to the end of its list.
            orders.Add(message);
            Order[] buffer = orders.ToArray();

            if (message is RehabClarificationOrder)
            {
                RehabClarificationOrder[] clarificationOrders = new RehabClarificationOrder[buffer.Length];
                // The list is typed as Order, so its contents are copied into an array of the
                // subtype; every element must be of that subtype, or the copy throws.
                buffer.CopyTo(clarificationOrders, 0);
                doc.RehabClarification = clarificationOrders;
            }
            else if (message is RehabOrder)
            {
                RehabOrder[] rehabOrders = new RehabOrder[buffer.Length];
                buffer.CopyTo(rehabOrders, 0);
                doc.Rehab = rehabOrders;
            }
            else if (message is MedicationOrder)
            {
                MedicationOrder[] medicationOrders = new MedicationOrder[buffer.Length];
                buffer.CopyTo(medicationOrders, 0);
                doc.Medication = medicationOrders;
            }
            else if (message != null)
            {
                doc.Generic = orders.ToArray();
            }

            doc.lastUpdated = this.CreateLastUpdatedValue();
        }
    }
}
