using System.Globalization;
using System.Text;

namespace Zaldaren.Watchdog.Inspection;

/// <summary>Keeps a serialized incident's data under a size budget.</summary>
internal static class IncidentPayloadBudget
{
    public const int DefaultMaxBytes = 90 * 1024;

    // Values replaced, in this order, while the payload is over budget.
    private static readonly string[] SacrificeOrder =
    [
        "disk-log-tail-legacy",
        "disk-log-tail-clef",
        "modules",
        "thread-stacks",
        "hang.main-stacks",
    ];

    /// <summary>
    /// Mutates data in place and returns true only when something changed. A null or within-budget
    /// dictionary is left untouched. The default budget is 92,160 bytes.
    /// </summary>
    public static bool Enforce(Dictionary<string, object?>? data, int maxBytes = DefaultMaxBytes)
    {
        if (data is null || EstimateBytes(data) <= maxBytes)
        {
            return false;
        }

        foreach (var key in SacrificeOrder)
        {
            if (!data.ContainsKey(key))
            {
                continue;
            }

            // Values are replaced rather than removed so the key still shows what was dropped. The
            // marker is written before re-measuring because its own entry counts: 15 + 4 ("True")
            // + 8 = 27 bytes.
            data[key] = "(dropped: incident payload over budget)";
            data["payload.trimmed"] = true;
            if (EstimateBytes(data) <= maxBytes)
            {
                return true;
            }
        }

        // Even with every replaceable value dropped the payload is over budget. The
        // trimmed marker still tells the reader that the data is incomplete.
        data["payload.trimmed"] = true;
        return true;
    }

    private static int EstimateBytes(Dictionary<string, object?> data)
    {
        var total = 0;
        foreach (var pair in data)
        {
            // For example, key "modules" with value "abc" estimates 7 + 3 + 8 = 18 bytes. A null
            // value converts to an empty string and adds only the key and the 8.
            total += Encoding.UTF8.GetByteCount(pair.Key);
            total += pair.Value is string text
                ? Encoding.UTF8.GetByteCount(text)
                : Encoding.UTF8.GetByteCount(Convert.ToString(pair.Value, CultureInfo.InvariantCulture) ?? string.Empty);
            total += 8; // conservative structural and numeric-type overhead per item
        }

        return total;
    }
}
