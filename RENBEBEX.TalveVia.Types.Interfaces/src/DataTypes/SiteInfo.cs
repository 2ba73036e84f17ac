/*
 * XmlSerializer classes for site information: a root element with one Facility child, whose name
 * attribute holds the facility's name.
 */
using System.Xml.Serialization;

namespace RENBEBEX.TalveVia.Types.DataTypes
{
    [XmlType(Namespace = "http://interfaces.zenleza.com/TalveVia/SiteInfo.xsd")]
    [XmlRoot(Namespace = "http://interfaces.zenleza.com/TalveVia/SiteInfo.xsd", IsNullable = false)]
    public class SiteInfo
    {
        /// <summary>
        /// Without an attribute marker this becomes a child element named Facility, and it stays
        /// null when that element is absent.
        /// </summary>
        public Facility Facility;

        [XmlAttribute]
        public string lastUpdated;
    }

    [XmlType(Namespace = "http://interfaces.zenleza.com/TalveVia/SiteInfo.xsd")]
    public class Facility
    {
        [XmlAttribute]
        public string name;
    }
}
