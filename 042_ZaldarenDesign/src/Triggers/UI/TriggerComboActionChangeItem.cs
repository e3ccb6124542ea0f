using System.ComponentModel;
using Zaldaren.Enums;

namespace Zaldaren.Design.Triggers.UI;

/// <summary>
/// An entry that chooses no object but changes the action's sub-type (the previous or next slide
/// or scene, this layer); the hyperlink writes its ActionSubType when it is chosen.
/// </summary>
[ToolboxItem(false)]
public sealed class TriggerComboActionChangeItem : TriggerComboItem
{
    public TriggerComboActionChangeItem(TriggerHyperlink link, string text, ActionSubType subactiontype)
        : base(link, null, text)
    {
        ActionSubType = subactiontype;
    }

    public ActionSubType ActionSubType { get; set; }

    public override string ToString()
    {
        return Text;
    }
}
