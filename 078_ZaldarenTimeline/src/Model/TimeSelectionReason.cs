/*
 * Defines selection reasons as single-bit ulong flags in bits 32 to 42, with helpers to test a
 * value for them and format it as text.
 */
using System.Collections.Generic;
using Zaldaren.Timeline.Interfaces.Model;

namespace Zaldaren.Timeline.Model;

public static class TimeSelectionReason
{
    public static readonly ulong Timeline = 1ul << 32,
        MoveUp = 1ul << 33,
        MoveDown = 1ul << 34,
        MouseDown = 1ul << 35,
        Reload = 1ul << 36,
        Clear = 1ul << 37,
        SelectNext = 1ul << 38,
        SelectPrev = 1ul << 39,
        MultiSelect = 1ul << 40,
        TimelineOnly = 1ul << 41,
        GroupChildSelection = 1ul << 42;

    /// <summary>
    /// The mask covers bits 32 through 43, so this is true when any flag here is set and ignores
    /// the lower 32 bits.
    /// </summary>
    public static bool Contains(ulong reason) => (reason & 0xFFF00000000) != 0;

    public static bool HasReason(ulong value, ulong reason) => (value & reason) != 0;

    /// <summary>
    /// Joins the names of the flags it checks, in declaration order, with commas; MoveUp plus Clear
    /// gives MoveUp,Clear, and a value with none of them gives an empty string.
    /// </summary>
    public static string ToString(ulong reason)
    {
        List<string> reasons = [];

        if ((reason & Timeline) > 0) reasons.Add(nameof(Timeline));
        if ((reason & MoveUp) > 0) reasons.Add(nameof(MoveUp));
        if ((reason & MoveDown) > 0) reasons.Add(nameof(MoveDown));
        if ((reason & MouseDown) > 0) reasons.Add(nameof(MouseDown));
        if ((reason & Reload) > 0) reasons.Add(nameof(Reload));
        if ((reason & Clear) > 0) reasons.Add(nameof(Clear));
        if ((reason & SelectNext) > 0) reasons.Add(nameof(SelectNext));
        if ((reason & SelectPrev) > 0) reasons.Add(nameof(SelectPrev));
        if ((reason & MultiSelect) > 0) reasons.Add(nameof(MultiSelect));

        string str = "";
        bool first = false;
        foreach (string strReason in reasons)
        {
            // The flag turns true after the first name, so every later name is preceded by a
            // comma.
            if (first)
                str += ",";
            else
                first = true;

            str += strReason;
        }

        return str;
    }
}
