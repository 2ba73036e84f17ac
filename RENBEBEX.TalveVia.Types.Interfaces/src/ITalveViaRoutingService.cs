/*
 * Declares a service contract that returns a URL string for a 64-bit account ID.
 */
namespace RENBEBEX.TalveVia.Types.Interfaces
{
	using System;

	[ServiceInterface("TalveViaRoutingService.rem")]
	public interface ITalveViaRoutingService
	{
		string GetTalveViaURL(Int64 accountID);
	}
}
