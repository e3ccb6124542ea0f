using System;
using System.Collections.Generic;

namespace Zaldaren.ContentLibrary.ViewModel;

/// <summary>
/// A record of how often and when an item was last used, with what analytics is told of it.
/// </summary>
public interface IUsage
{
	DateTimeOffset LastUsed { get; }

	int Count { get; }

	string AnalyticsEvent { get; }

	IDictionary<string, object> AnalyticsProperties { get; }

	void Use();
}
