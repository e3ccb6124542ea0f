using System;
using System.Collections.Generic;

namespace Zaldaren.QuizmakerImport.Model;

/// <summary>
/// A trigger represents a layer's behavior such as showing/hiding, moving, jumping to other slides, etc.
/// </summary>
[Serializable()]
public class Trigger : ImportBase
{
    /// <summary>
    /// Name of the layer or hotspot to which the trigger is bound.
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// Trigger group on which the trigger resides (e.g. Default, Navigation, etc.).
    /// </summary>
    public int Group { get; private set; }

    /// <summary>
    /// The action the trigger performs. It is always built, even when the source has no data
    /// object.
    /// </summary>
    public TriggerData Data { get; private set; }

    /// <summary>
    /// Indicates the behavior that initiates the trigger.
    /// </summary>
    public int TriggerType { get; private set; }

    public Guid Guid { get; private set; }

    /// <summary>
    /// Hyperlink triggers have these properties
    /// </summary>
    public bool IsHyperlinkTrigger { get; private set; } = false;

    /// <summary>
    /// PrintResults triggers have these properties
    /// </summary>
    public bool IsPrintResultsTrigger { get; private set; } = false;
    /// <summary>
    /// The position of the link's first character
    /// </summary>
    public int SelectionStart { get; private set; } // Hyperlink trigger Prop

    /// <summary>
    /// The number of characters in the link
    /// </summary>
    public int SelectionLength { get; private set; } // Hyperlink trigger Prop
    public string LinkText { get; private set; } // Hyperlink trigger Prop

    public List<TriggerConditionItem> Conditions { get; private set; }


    /// <summary>
    /// The trigger's kind is detected from the properties that are present, not from its type name.
    /// </summary>
    public Trigger(object trigger)
    {
        Name = GetProperty<string>(trigger, "Name");
        Group = GetProperty<int>(trigger, "Group");
        TriggerType = GetProperty<int>(trigger, "TriggerType");
        Guid = GetProperty<Guid>(trigger, "Guid");

        Data = new(GetProperty<object>(trigger, "Data"));

        // Only hyperlink triggers expose SelectionStart. When it is absent, the selection fields
        // stay 0 and LinkText stays null.
        if (HasProperty(trigger, "SelectionStart"))
        {
            IsHyperlinkTrigger = true;
            SelectionStart = GetProperty<int>(trigger, "SelectionStart"); // Hyperlink trigger Prop
            SelectionLength = GetProperty<int>(trigger, "SelectionLength"); // Hyperlink trigger Prop
            LinkText = GetProperty<string>(trigger, "LinkText"); // Hyperlink trigger Prop
        }

        // The presence of this property is the only thing that marks a print-results trigger. Its
        // value is never read.
        if (HasProperty(trigger, "PromptForUserName"))
        {
            IsPrintResultsTrigger = true;
        }

        // Conditions keep the source order, which matters because each item carries its own AndOr
        // joiner.
        Conditions = [];
        var conditions = GetProperty<System.Collections.IEnumerable>(trigger, "Conditions");

        if (conditions != null)
        {
            foreach (var c in conditions)
            {
                Conditions.Add(new(c));
            }
        }
    }
}
