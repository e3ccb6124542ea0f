using System;
using System.Collections.Generic;
using System.Globalization;

namespace Zaldaren.Design.TinCan;

/// <summary>
/// The filters of a GET on an LRS's statements resource.
/// </summary>
internal sealed class StatementsQuery
{
    public DateTime? Since { get; set; }

    public DateTime? Until { get; set; }

    public int? Limit { get; set; }

    /// <summary>The query's parameters, dates in UTC ISO 8601.</summary>
    public IDictionary<string, string> ToParameterMap()
    {
        var result = new Dictionary<string, string>();
        if (Since.HasValue)
        {
            result.Add("since", Since.Value.ToUniversalTime().ToString("o", CultureInfo.InvariantCulture));
        }
        if (Until.HasValue)
        {
            result.Add("until", Until.Value.ToUniversalTime().ToString("o", CultureInfo.InvariantCulture));
        }
        if (Limit.HasValue)
        {
            result.Add("limit", Limit.Value.ToString(CultureInfo.InvariantCulture));
        }
        return result;
    }
}
