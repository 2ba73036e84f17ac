using System;
using System.IO;
using System.Xml.Serialization;

using RENBEBEX.TalveVia.Types.DataTypes;

namespace RENBEBEX.TalveVia.Types.DTOs
{
    /// <summary>
    /// A work item whose payload is a data type document serialized as XML.
    /// </summary>
    [Serializable]
    public abstract class XmlWorkItem : WorkItem
    {
        public string Xml;

        public T ToDataObject<T>()
        {
            using (StringReader reader = new StringReader(this.Xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }

    [Serializable]
    public class ResidentUpdateWorkItem : XmlWorkItem
    {
    }

    [Serializable]
    public class UserUpdateWorkItem : XmlWorkItem
    {
    }

    [Serializable]
    public class SiteInfoUpdateWorkItem : XmlWorkItem
    {
    }

    [Serializable]
    public class NursingInstructionsUpdateWorkItem : XmlWorkItem
    {
    }

    [Serializable]
    public class AdminRecordUpdateWorkItem : XmlWorkItem
    {
    }

    [Serializable]
    public class RehabTreatmentUpdateWorkItem : XmlWorkItem
    {
        public long ResidentID;
    }

    /// <summary>
    /// An order update; the closed generic type names the kind of order in the payload.
    /// </summary>
    [Serializable]
    public abstract class OrderUpdateWorkItem : XmlWorkItem
    {
        public abstract Order ToOrderDataObject();
    }

    [Serializable]
    public class OrderUpdateWorkItem<T> : OrderUpdateWorkItem where T : Order
    {
        public override Order ToOrderDataObject()
        {
            return this.ToDataObject<T>();
        }
    }
}
