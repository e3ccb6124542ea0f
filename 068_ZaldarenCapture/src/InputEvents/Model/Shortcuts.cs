using System;
using System.Linq;
using System.Xml.Linq;
using Zaldaren.Capture.InputEvents.Interfaces;
using Zaldaren.History;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Capture.InputEvents.Model;

/// <summary>
/// The shortcuts of one typing step, in the order they were typed.
/// </summary>
[Serializable]
public sealed class Shortcuts : HistoryCollectionBase<IShortcut>, IShortcuts
{
    public Shortcuts()
    {
    }

    public Shortcuts(Shortcuts other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public Shortcuts(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    protected override IShortcut CreateChildItem(XElement xelement, IXContext context) => new Shortcut(xelement, context);

    /// <summary>
    /// Each shortcut's text, joined by ", " in the order typed.
    /// </summary>
    public override string ToString() => string.Join(", ", this.Select(shortcut => shortcut.ToString()));
}
