/*
 * XmlSerializer classes for one resident's nursing instructions. The root names the resident and
 * holds repeated NursingInstruction elements, each carrying a type, a question and its answer as
 * attributes.
 */
using System.Xml.Serialization;

namespace RENBEBEX.TalveVia.Types.DataTypes
{
    [XmlType(Namespace = "http://interfaces.zenleza.com/TalveVia/NursingInstructions.xsd")]
    [XmlRoot(Namespace = "http://interfaces.zenleza.com/TalveVia/NursingInstructions.xsd", IsNullable = false)]
    public class NursingInstructions
    {
        [XmlElement("NursingInstruction")]
        public NursingInstruction[] NursingInstruction;

        [XmlAttribute]
        public string lastUpdated;

        /// <summary>
        /// A long attribute with no Specified companion is always written and reads as 0 when it is
        /// absent.
        /// </summary>
        [XmlAttribute]
        public long residentID;
    }

    [XmlType(Namespace = "http://interfaces.zenleza.com/TalveVia/NursingInstructions.xsd")]
    public class NursingInstruction
    {
        [XmlAttribute]
        public long id;

        [XmlAttribute]
        public string type;

        [XmlAttribute]
        public string question;

        [XmlAttribute]
        public string answer;
    }
}
