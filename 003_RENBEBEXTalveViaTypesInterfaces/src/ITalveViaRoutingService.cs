namespace RENBEBEX.TalveVia.Types.Interfaces
{
	using System;

	/// <summary>
	/// Only interfaces can carry this attribute, and only once each.
	/// </summary>
	[AttributeUsage(AttributeTargets.Interface)]
	public sealed class ServiceInterfaceAttribute : Attribute
	{
		public string EndpointName;

		public ServiceInterfaceAttribute(string endPointName)
		{
			this.EndpointName = endPointName;
		}
	}

	/// <summary>
	/// The ".rem" endpoint name is the URI under which .NET Remoting publishes this interface.
	/// </summary>
	[ServiceInterface("TalveViaRoutingService.rem")]
	public interface ITalveViaRoutingService
	{
		string GetTalveViaURL(Int64 accountID);
	}
}
