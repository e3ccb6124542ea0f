using System;

namespace Zaldaren.Design.Commands;

/// <summary>
/// The view (see ViewType) a command belongs to.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public sealed class ZaldarenViewAttribute : Attribute
{
    public ZaldarenViewAttribute(int view)
    {
        View = view;
    }

    public int View { get; }
}
