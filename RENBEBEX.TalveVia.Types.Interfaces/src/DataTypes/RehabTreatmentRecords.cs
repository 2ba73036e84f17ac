/*
 * XmlSerializer classes for rehab treatment records. The list root holds repeated
 * RehabTreatmentRecord elements whose values are all attributes. The record class has its own
 * XmlRoot, so a single record can also be the root of its own document in the same namespace.
 */
using System.Xml.Serialization;

namespace RENBEBEX.TalveVia.Types.DataTypes
{
    [XmlType(Namespace = "http://interfaces.zenleza.com/TalveVia/RehabTreatmentRecords.xsd")]
    [XmlRoot(Namespace = "http://interfaces.zenleza.com/TalveVia/RehabTreatmentRecords.xsd", IsNullable = false)]
    public class RehabTreatmentRecords
    {
        [XmlElement("RehabTreatmentRecord")]
        public RehabTreatmentRecord[] RehabTreatmentRecord;

        [XmlAttribute]
        public string lastUpdated;
    }

    [XmlType(Namespace = "http://interfaces.zenleza.com/TalveVia/RehabTreatmentRecords.xsd")]
    [XmlRoot(Namespace = "http://interfaces.zenleza.com/TalveVia/RehabTreatmentRecords.xsd", IsNullable = false)]
    public class RehabTreatmentRecord
    {
        /// <summary>
        /// Long attributes such as id and rehabOrderID read as 0 when absent, because they have no
        /// Specified companion.
        /// </summary>
        [XmlAttribute]
        public long id;

        [XmlAttribute]
        public long rehabOrderID;

        [XmlAttribute]
        public string treatment;

        [XmlAttribute]
        public string session;

        [XmlAttribute]
        public string date;

        [XmlAttribute]
        public string therapist;

        [XmlAttribute]
        public string treatmentOn;

        [XmlAttribute]
        public string discipline;

        [XmlAttribute]
        public string procedure;

        [XmlAttribute]
        public string modifiers;

        [XmlAttribute]
        public string enteredOn;

        /// <summary>
        /// This is kept as text: minutes="30" arrives as the string "30", and any arithmetic needs
        /// an explicit parse.
        /// </summary>
        [XmlAttribute]
        public string minutes;

        [XmlAttribute]
        public string reason;

        [XmlAttribute]
        public string comments;
    }
}
