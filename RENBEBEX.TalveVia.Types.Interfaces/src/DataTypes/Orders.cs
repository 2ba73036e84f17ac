/*
 * XmlSerializer classes for orders, all in the Orders.xsd namespace. Within an Orders document the
 * element name picks the class: Medication, Rehab and RehabClarification become the derived types,
 * and Generic becomes the base Order. Order and each derived class also carry XmlRoot, so one
 * order can be its own document; OrderUpdateWorkItem<T> reads it with XmlSerializer(typeof(T)),
 * whose root element defaults to the class name, for example MedicationOrder.
 * RehabClarificationOrder extends RehabOrder, which extends Order, so each level adds attributes
 * to those it inherits.
 */
using System.Xml.Serialization;

namespace RENBEBEX.TalveVia.Types.DataTypes
{
    [XmlType(Namespace = "http://interfaces.zenleza.com/TalveVia/Orders.xsd")]
    [XmlRoot(Namespace = "http://interfaces.zenleza.com/TalveVia/Orders.xsd", IsNullable = false)]
    public class Orders
    {
        /// <summary>
        /// The element name, not an xsi:type, decides the class here. A &lt;Medication&gt; child is
        /// read as MedicationOrder even though the base fields are shared.
        /// </summary>
        [XmlElement("Medication")]
        public MedicationOrder[] Medication;

        [XmlElement("Rehab")]
        public RehabOrder[] Rehab;

        [XmlElement("RehabClarification")]
        public RehabClarificationOrder[] RehabClarification;

        [XmlElement("Generic")]
        public Order[] Generic;

        [XmlAttribute]
        public string lastUpdated;
    }

    /// <summary>
    /// With this root, a standalone &lt;Order&gt; document can be read, which
    /// OrderUpdateWorkItem&lt;Order&gt; relies on.
    /// </summary>
    [XmlType(Namespace = "http://interfaces.zenleza.com/TalveVia/Orders.xsd")]
    [XmlRoot(Namespace = "http://interfaces.zenleza.com/TalveVia/Orders.xsd", IsNullable = false)]
    public class Order
    {
        [XmlAttribute]
        public long id;

        [XmlAttribute]
        public long residentID;

        [XmlAttribute]
        public string description;

        /// <summary>
        /// This is free text. The class an order is read as comes from its element or root name and
        /// never from this attribute.
        /// </summary>
        [XmlAttribute]
        public string orderType;

        [XmlAttribute]
        public string designation;

        [XmlAttribute]
        public string schedule;

        /// <summary>
        /// Dates, times and flags such as pending are all kept as the attribute's raw string, so an
        /// unexpected format passes deserialization unchecked.
        /// </summary>
        [XmlAttribute]
        public string startDate;

        [XmlAttribute]
        public string monitor;

        [XmlAttribute]
        public string protocol;

        [XmlAttribute]
        public string status;

        [XmlAttribute]
        public string order;

        [XmlAttribute]
        public string diagnosis;

        [XmlAttribute]
        public string clinicalFindings;

        [XmlAttribute]
        public string physician;

        [XmlAttribute]
        public string requestType;

        [XmlAttribute]
        public string pending;

        [XmlAttribute]
        public string reconcileStatus;

        [XmlAttribute]
        public string heldBy;

        [XmlAttribute]
        public string holdAuthorizationDateTime;

        [XmlAttribute]
        public string holdStartDateTime;

        [XmlAttribute]
        public string holdEndDateTime;

        [XmlAttribute]
        public string holdReason;
    }

    [XmlType(Namespace = "http://interfaces.zenleza.com/TalveVia/Orders.xsd")]
    [XmlRoot(Namespace = "http://interfaces.zenleza.com/TalveVia/Orders.xsd", IsNullable = false)]
    public class MedicationOrder : Order
    {
        /// <summary>
        /// The alerts are the only child elements any order class has. Each alert is a DURAlert
        /// element nested inside the medication order, while everything else is an attribute.
        /// </summary>
        [XmlElement("DURAlert")]
        public DURAlert[] DURAlert;

        [XmlAttribute]
        public string sig;

        [XmlAttribute]
        public string daw;

        [XmlAttribute]
        public string dispensed;

        [XmlAttribute]
        public string genericAllowed;

        [XmlAttribute]
        public string dosageTaken;

        [XmlAttribute]
        public string durSeverity;

        [XmlAttribute]
        public string alert;
    }

    [XmlType(Namespace = "http://interfaces.zenleza.com/TalveVia/Orders.xsd")]
    public class DURAlert
    {
        [XmlAttribute]
        public string severity;

        [XmlAttribute]
        public string alertType;

        [XmlAttribute]
        public string message;
    }

    [XmlType(Namespace = "http://interfaces.zenleza.com/TalveVia/Orders.xsd")]
    [XmlRoot(Namespace = "http://interfaces.zenleza.com/TalveVia/Orders.xsd", IsNullable = false)]
    public class RehabOrder : Order
    {
        [XmlAttribute]
        public string precautions;
    }

    /// <summary>
    /// Because it derives from RehabOrder, a clarification carries precautions and all Order
    /// attributes as well, yet Orders keeps these in their own RehabClarification list.
    /// </summary>
    [XmlType(Namespace = "http://interfaces.zenleza.com/TalveVia/Orders.xsd")]
    [XmlRoot(Namespace = "http://interfaces.zenleza.com/TalveVia/Orders.xsd", IsNullable = false)]
    public class RehabClarificationOrder : RehabOrder
    {
        [XmlAttribute]
        public string rehabType;

        [XmlAttribute]
        public string onsetDate;

        [XmlAttribute]
        public string treatmentStart;

        [XmlAttribute]
        public string treatmentEnd;

        [XmlAttribute]
        public string intensity;

        [XmlAttribute]
        public string treatmentDx;

        [XmlAttribute]
        public string procedures;

        [XmlAttribute]
        public string disposition;
    }
}
