using System;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The metrics GetSystemMetrics reads.
/// </summary>
public enum SystemMetric
{
    SM_CXVSCROLL = 2, SM_CXSMICON = 49, SM_CYSMICON = 50,
}
