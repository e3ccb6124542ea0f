using System.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Model;

namespace Zaldaren.Analytics;

/// <summary>
/// The data every standard event carries: the session in its properties, and the application's
/// name and version in its context.
/// </summary>
internal sealed class StandardAnalyticsEventData : IAnalyticsEventData
{
	private readonly IProductInformation productInformation;
	private readonly IIdentification identification;

	public StandardAnalyticsEventData(IProductInformation productInformation, IIdentification identification)
	{
		this.productInformation = productInformation;
		this.identification = identification;
	}

	public IDictionary<string, object> Append(IDictionary<string, object> customEventData)
	{
		var eventData = customEventData == null
			? new Dictionary<string, object>()
			: new Dictionary<string, object>(customEventData);
		eventData["session_id"] = identification.SessionId;
		return eventData;
	}

	public IDictionary<string, object> GetContextData()
	{
		return new Dictionary<string, object>
		{
			["app"] = new Dictionary<string, object>
			{
				["name"] = productInformation.ProductName,
				["version"] = productInformation.InformationalVersion
			}
		};
	}
}
