using System;

namespace Zaldaren.Windows.Forms;

/// <summary>
/// How many recent rows each of the start page's two sections (library above, local below) shows
/// in the room left for rows.
/// </summary>
public static class StartPageSectionLayout
{
    /// <summary>
    /// A collapsed section shows none. When both sections' rows fit, all show; otherwise each
    /// section gets half of the room (the library the odd row), and a section that needs less than
    /// its half leaves the rest to the other. No room, or less than none, shows nothing.
    /// </summary>
    public static (int libraryShown, int localShown) Allocate(int available, int libraryCount, int localCount, bool libraryExpanded, bool localExpanded)
    {
        int library = libraryExpanded ? libraryCount : 0;
        int local = localExpanded ? localCount : 0;
        available = Math.Max(0, available);

        if (library + local <= available)
        {
            return (library, local);
        }

        int localHalf = available / 2;
        int libraryHalf = available - localHalf;
        if (library <= libraryHalf)
        {
            return (library, available - library);
        }

        if (local <= localHalf)
        {
            return (available - local, local);
        }

        return (libraryHalf, localHalf);
    }
}
