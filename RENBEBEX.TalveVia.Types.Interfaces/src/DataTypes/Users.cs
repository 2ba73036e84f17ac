/*
 * XmlSerializer classes for user lists. The Users root holds repeated User elements, and each
 * user's values and permission flags are attributes, with its units as nested Unit elements. User
 * also has its own XmlRoot, so a single user can be read as a standalone document.
 */
using System.Xml.Serialization;

namespace RENBEBEX.TalveVia.Types.DataTypes
{
    [XmlType(Namespace = "http://interfaces.zenleza.com/TalveVia/Users.xsd")]
    [XmlRoot(Namespace = "http://interfaces.zenleza.com/TalveVia/Users.xsd", IsNullable = false)]
    public class Users
    {
        [XmlElement("User")]
        public User[] User;

        [XmlAttribute]
        public string lastUpdated;
    }

    [XmlType(Namespace = "http://interfaces.zenleza.com/TalveVia/Users.xsd")]
    [XmlRoot(Namespace = "http://interfaces.zenleza.com/TalveVia/Users.xsd", IsNullable = false)]
    public class User
    {
        /// <summary>
        /// Each unit is a separate child element named Unit that carries only a name attribute.
        /// </summary>
        [XmlElement("Unit")]
        public Unit[] Unit;

        [XmlAttribute]
        public long id;

        [XmlAttribute]
        public string userName;

        [XmlAttribute]
        public string hashedPassword;

        [XmlAttribute]
        public string firstName;

        [XmlAttribute]
        public string lastName;

        [XmlAttribute]
        public string middleName;

        /// <summary>
        /// XmlSerializer reads bool attributes with xs:boolean rules, so only "true", "false", "1"
        /// and "0" are accepted, "True" throws, and a missing attribute leaves false.
        /// </summary>
        [XmlAttribute]
        public bool canViewOrders;

        [XmlAttribute]
        public bool canViewAdminRecord;

        [XmlAttribute]
        public bool canViewNurseInstructions;

        [XmlAttribute]
        public bool canCreateForms;
    }

    [XmlType(Namespace = "http://interfaces.zenleza.com/TalveVia/Users.xsd")]
    public class Unit
    {
        [XmlAttribute]
        public string name;
    }
}
