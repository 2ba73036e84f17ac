/*
 * XmlSerializer classes for an administration record list. The root holds repeated
 * AdministrationRecord child elements, and each record's values are attributes in the
 * AdministrationRecords.xsd namespace.
 */
using System.Xml.Serialization;

namespace RENBEBEX.TalveVia.Types.DataTypes
{
    [XmlType(Namespace = "http://interfaces.zenleza.com/TalveVia/AdministrationRecords.xsd")]
    [XmlRoot(Namespace = "http://interfaces.zenleza.com/TalveVia/AdministrationRecords.xsd", IsNullable = false)]
    public class AdministrationRecords
    {
        /// <summary>
        /// XmlElement on an array writes each record as a direct child element named
        /// AdministrationRecord, with no wrapping list element.
        /// </summary>
        [XmlElement("AdministrationRecord")]
        public AdministrationRecord[] AdministrationRecord;

        [XmlAttribute]
        public string lastUpdated;
    }

    [XmlType(Namespace = "http://interfaces.zenleza.com/TalveVia/AdministrationRecords.xsd")]
    public class AdministrationRecord
    {
        /// <summary>
        /// By XmlSerializer's member-plus-Specified convention, correctedAdminHxID is written only
        /// when this is true, and it is set true on reading when the attribute is present.
        /// </summary>
        [XmlIgnore]
        public bool correctedAdminHxIDSpecified;

        [XmlAttribute]
        public long id;

        [XmlAttribute]
        public long residentID;

        [XmlAttribute]
        public long originatingOrderID;

        [XmlAttribute]
        public long correctedAdminHxID;

        [XmlAttribute]
        public long lastUpdated;

        [XmlAttribute]
        public string administrationStatus;

        [XmlAttribute]
        public string type;

        /// <summary>
        /// The window bounds and the date stay as the raw attribute text, and no date parsing
        /// happens when they are read.
        /// </summary>
        [XmlAttribute]
        public string windowStartOn;

        [XmlAttribute]
        public string windowEndOn;

        [XmlAttribute]
        public string date;
    }
}
