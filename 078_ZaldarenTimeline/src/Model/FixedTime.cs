/*
 * Base for timeline items tied to a slide, which report that they take no children and cannot move
 * to another row. Whether one is selected is read from its layer contexts rather than stored on
 * the item. It keeps hidden and locked flags that add a history entry when they change, and saves
 * them both as XML attributes and as binary serialization entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;

namespace Zaldaren.Timeline.Model;

[Serializable]
public abstract class FixedTime : TimeCollectionItem, IFixedTime
{
    private ITimeManager slide;
    private bool hidden, locked;

    protected FixedTime(ITimeManager slide)
    {
        this.slide = slide;
    }

    /// <summary>
    /// Copies only the hidden and locked flags; slide stays unset here and can be assigned through
    /// the protected Slide setter.
    /// </summary>
    protected FixedTime(FixedTime other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        hidden = other.hidden;
        locked = other.locked;
    }

    public ITimeManager Slide
    {
        get => slide;
        protected set => slide = value;
    }

    public override bool CanMoveToDifferentRow => false;

    public override bool AcceptsChildren => false;

    /// <summary>
    /// Walks up from TimeParent through ITime parents until it reaches Slide, returning the first
    /// ISubSlideModel it meets. A parent that is neither ends the walk and Slide is returned. With
    /// TimeParent as defined below, the starting point already equals Slide, so the loop is skipped
    /// and Slide comes back at once.
    /// </summary>
    public override ITimeManager RootTimeParent
    {
        get
        {
            var timeParent = TimeParent;
            while (timeParent != Slide)
            {
                if (timeParent is ISubSlideModel)
                {
                    return timeParent;
                }
                if (timeParent is ITime time)
                {
                    timeParent = time.TimeParent;
                }
                else
                {
                    break;
                }
            }
            return Slide;            
        }
    }

    public override ITimeManager TimeParent
    {
        get { return Slide; }
    }

    public override bool Selected
    {
        get
        {
            // With no layer contexts the item counts as unselected; otherwise one selected context
            // is enough.
            if (TimeLayerContexts != null)
            {
                return TimeLayerContexts.Any(context => context.Selected);
            }

            return false;
        }
    }

    /// <summary>
    /// Left empty because selection is read from the layer contexts, not set on the item.
    /// </summary>
    public override void Select(ulong reason)
    {
    }

    public override void Deselect(ulong reason)
    {
    }

    public override bool Hidden
    {
        get => hidden;
        set
        {
            // Setting the same value adds no history; a real change adds the entry before the
            // field is written.
            if (hidden != value)
            {
                AddSimpleHistory("Hidden Change");
                hidden = value;
            }
        }
    }

    public override bool Locked
    {
        get => locked;
        set
        {
            if (locked != value)
            {
                AddSimpleHistory("Lock Change");
                locked = value;
            }
        }
    }

    public override IList<ITime> GetChildrenAsITime()
    {
        return TimelineService.Empty;
    }

    public override bool HasChildren
    {
        get { return false; }
    }

    #region IXElementCreator

    protected FixedTime(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    public override XElement CreateXElement(IXWriter writer)
    {
        var xelement = base.CreateXElement(writer);
        xelement.Add(
            new XAttribute("hide", hidden),
            new XAttribute("lock", locked)
        );
        return xelement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        // The explicit bool cast throws when the attribute is missing, so both hide and lock must
        // be present in the element.
        hidden = (bool)xelement.Attribute("hide");
        locked = (bool)xelement.Attribute("lock");
    }

    #endregion

    #region ISerializable

    protected FixedTime(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    /// <summary>
    /// Offers each entry to the base first, then tries the hidden and locked keys; true means the
    /// entry was consumed, false means no key here matched.
    /// </summary>
    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context))
        {
            return true;
        }
        if (Runtime.Serialization.Serialization.GetBoolean(entry, c, "hidden", ref hidden))
        {
            return true;
        }
        if (Runtime.Serialization.Serialization.GetBoolean(entry, c, "locked", ref locked))
        {
            return true;
        }
        return false;
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        // The binary keys are hidden and locked, unlike the hide and lock names used for the XML
        // attributes.
        info.AddValue("hidden", hidden);
        info.AddValue("locked", locked);
    }

    #endregion
}
