/*
 * XmlSerializer classes for two documents. A Resident document describes one resident, and a
 * ResidentIndex document lists residents as ResidentIndexItem elements. They use different
 * namespaces, so an element written for one does not match the other's type. The index items
 * repeat Resident's fields except lastUpdated, which sits once on the index root.
 */
using System.Xml.Serialization;

namespace RENBEBEX.TalveVia.Types.DataTypes
{
    [XmlType(Namespace = "http://interfaces.zenleza.com/TalveVia/Resident.xsd")]
    [XmlRoot(Namespace = "http://interfaces.zenleza.com/TalveVia/Resident.xsd", IsNullable = false)]
    public class Resident
    {
        [XmlAttribute]
        public string lastUpdated;

        /// <summary>
        /// An id that is absent reads as 0, since the long has no Specified companion.
        /// </summary>
        [XmlAttribute]
        public long id;

        [XmlAttribute]
        public string firstName;

        [XmlAttribute]
        public string lastName;

        [XmlAttribute]
        public string dateOfBirth;

        [XmlAttribute]
        public string gender;

        [XmlAttribute]
        public string unit;
    }

    /// <summary>
    /// The index has its own ResidentIndex.xsd namespace, unlike Resident.xsd above, so a Resident
    /// element placed in an index is not recognised as an item.
    /// </summary>
    [XmlType(Namespace = "http://interfaces.zenleza.com/TalveVia/ResidentIndex.xsd")]
    [XmlRoot(Namespace = "http://interfaces.zenleza.com/TalveVia/ResidentIndex.xsd", IsNullable = false)]
    public class ResidentIndex
    {
        [XmlElement("ResidentIndexItem")]
        public ResidentIndexItem[] ResidentIndexItem;

        [XmlAttribute]
        public string lastUpdated;
    }

    [XmlType(Namespace = "http://interfaces.zenleza.com/TalveVia/ResidentIndex.xsd")]
    public class ResidentIndexItem
    {
        [XmlAttribute]
        public long id;

        [XmlAttribute]
        public string firstName;

        [XmlAttribute]
        public string lastName;

        [XmlAttribute]
        public string dateOfBirth;

        [XmlAttribute]
        public string gender;

        [XmlAttribute]
        public string unit;
    }
}
