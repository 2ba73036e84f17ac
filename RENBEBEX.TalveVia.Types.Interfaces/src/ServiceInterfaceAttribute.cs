using System;

namespace RENBEBEX.TalveVia.Types.Interfaces
{
    //an Attribute used to enrich the passed interface with metadata
    [AttributeUsage(AttributeTargets.Interface)]
    public sealed class ServiceInterfaceAttribute : Attribute
    {
        /// <summary>
        /// Public mutable field, so it can also be set as a named argument in the attribute usage.
        /// </summary>
        public string EndpointName;

        //required parameter, must pass the name of the endpoint at construction
        public ServiceInterfaceAttribute(string endPointName)
        {
            // Stored as passed; null or empty is not rejected here.
            this.EndpointName = endPointName;
        }
    }
}
