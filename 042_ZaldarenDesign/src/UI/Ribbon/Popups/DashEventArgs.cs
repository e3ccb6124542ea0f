/*
 * Event data carrying a single dash type, fixed at construction and read-only afterwards.
 */
using System;
using Zaldaren.Enums;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class DashEventArgs : EventArgs
{
    #region Properties

    public DashType DashType { get; }

    #endregion

    #region Creation and Cleanup

    public DashEventArgs (DashType dashType)
    {
        this.DashType = dashType;
    }

    #endregion
}
