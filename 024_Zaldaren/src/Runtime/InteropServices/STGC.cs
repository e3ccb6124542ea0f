using System;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// How Commit writes pending changes (STGC constants).
/// </summary>
[Flags]
public enum STGC : uint
{
    STGC_DEFAULT = 0,
    STGC_OVERWRITE = 1,
    STGC_ONLYIFCURRENT = 2,
    STGC_DANGEROUSLYCOMMITMERELYTODISKCACHE = 4,
    STGC_CONSOLIDATE = 8,
}
