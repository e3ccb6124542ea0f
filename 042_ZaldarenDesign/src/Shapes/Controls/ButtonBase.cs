/*
 * Abstract base for checkable button shapes. It holds a checked flag gated by CanCheck, a point
 * value and a shuffle flag, and carries all four through the copy constructor, XML and binary
 * serialization. Setting Checked records a history entry, copies the new value into the scoring
 * data's Correct and marks the shape dirty. A change in the scoring data flows back through the
 * same setter, and Initialize checks the button only when it is its parent's sole child.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design.Ai;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Shapes.Controls;

/// <summary>
/// Specifies the base class for all Button controls.
/// </summary>
[Serializable]
public abstract class ButtonBase : Control, IButtonBaseShape
{
    /// <summary>
    /// When false, Checked always reads false and any assignment to it is ignored.
    /// </summary>
    private bool cancheck = true;

    /// <summary>
    /// Backs IncludeInShuffle; true by default.
    /// </summary>
    private bool includeinshuffle = true;

    /// <summary>
    /// Point value, 10 by default. It is written as "pts" in XML and as "points" in binary
    /// serialization.
    /// </summary>
    private int points = 10;

    /// <summary>
    /// Raw flag behind Checked. SetCorrect, ReadXElement and SetObjectData write it directly, with
    /// no history entry, scoring update or CanCheck check.
    /// </summary>
    private bool _checked;

    public virtual bool Checked
    {
        get
        {
            // Masked by CanCheck, so a true stored while CanCheck is false reads as false until
            // CanCheck is set back to true.
            return CanCheck && _checked;
        }

        set
        {
            // Assigning the current value, or any value while CanCheck is false, does nothing: no
            // history entry, no scoring change, no dirty mark.
            if (CanCheck && _checked != value)
            {
                // The history entry is added before _checked changes.
                AddHistory(Properties.Resources.CheckTransactionName);
                _checked = value;

                // The new value is mirrored into the scoring data's Correct only when scoring data
                // exists and an instance is returned.
                if (HasScoringData)
                {
                    IScoringData? scoringData = GetScoringDataInstance();

                    if (scoringData is not null)
                    {
                        scoringData.Correct = value;
                    }
                }

                MakeDirty(true);
            }
        }
    }

    /// <summary>
    /// With a parent, the result is the parent followed by all of its children, this button
    /// included. Without one, the base result is used.
    /// </summary>
    public override IList<IShape> GetInlineShapes()
    {
        if (Parent is not null)
        {
            var shapes = new List<IShape> { Parent };
            shapes.AddRange(Parent.Children.AsReadOnly());
            return shapes;
        }

        return base.GetInlineShapes();
    }

    public bool CanCheck
    {
        get => cancheck;
        set => cancheck = value;
    }

    protected override void OnScoringDataChanged(EventArgs e)
    {
        base.OnScoringDataChanged(e);

        var data = GetScoringDataInstance();
        // This goes through the Checked setter, so an unchanged value adds no history entry. A
        // changed value writes the same value back to the scoring data.
        this.Checked = data.Correct;
    }

    /// <summary>
    /// Sets the raw flag only: no history entry, no dirty mark, no CanCheck check.
    /// </summary>
    internal void SetCorrect(bool correct)
    {
        this._checked = correct;
    }

    /// <summary>
    /// ButtonBaseLayer calls this to toggle the state on a mouse press, so an override changes what
    /// a click does.
    /// </summary>
    public virtual void SetChecked(bool check)
    {
        this.Checked = check;
    }

    public override System.Drawing.Size DefaultSize => new System.Drawing.Size(ShapeDefaults.ButtonWidth, ShapeDefaults.ButtonHeight);

    public override HorizontalAlign DefaultHorizontalAlign => HorizontalAlign.Center;

    public override VerticalAlign DefaultVerticalAlign => VerticalAlign.Middle;

    protected override Type LayerType => typeof(ButtonBaseLayer);

    /// <summary>
    /// Pastes directly below the source rectangle. For example, (10, 20, 50, 30) becomes (10, 50,
    /// 50, 30).
    /// </summary>
    protected override System.Drawing.RectangleF PasteLocation(ISlideBase slide, System.Drawing.RectangleF location)
    {
        var loc = location;
        loc.Offset(0, loc.Height);
        return loc;
    }

    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);

        this.name = Properties.Resources.Button;

        // check if we have only one child, first one is correct
        this.Checked = this.HasParent && this.Parent!.Children.Count == 1;
    }

    protected ButtonBase()
        : base()
    {
    }

    protected ButtonBase(ButtonBase other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        // Copies the raw _checked rather than Checked, so a stored true survives even while
        // CanCheck is false.
        this._checked = other._checked;
        this.points = other.points;
        this.includeinshuffle = other.includeinshuffle;
        this.cancheck = other.cancheck;
    }

    protected ButtonBase(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    protected ButtonBase(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override bool PublishFrameSounds => true;

    public override XElement CreateXElement(IXWriter writer)
    {
        var el = base.CreateXElement(writer);

        // The attribute names here must match the ones ReadXElement casts.
        el.Add(
            new XAttribute("checked", this._checked),
            new XAttribute("pts", this.points),
            new XAttribute("shuffle", this.includeinshuffle),
            new XAttribute("canCheck", this.cancheck)
        );

        return el;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);

        // All four attributes must be present. Casting a missing attribute to bool or int throws.
        this._checked = (bool)xelement.Attribute("checked")!;
        this.points = (int)xelement.Attribute("pts")!;
        this.includeinshuffle = (bool)xelement.Attribute("shuffle")!;
        this.cancheck = (bool)xelement.Attribute("canCheck")!;
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);

        // Binary names differ from the XML ones ("points" versus "pts").
        info.AddValue("checked", this._checked);
        info.AddValue("points", this.points);
        info.AddValue("includeinshuffle", this.includeinshuffle);
        info.AddValue("cancheck", this.cancheck);
    }

    protected override bool SetObjectData(
        SerializationEntry entry,
        IFormatterConverter c,
        StreamingContext context)
    {
        // Each entry is offered to the base first. The helpers below are then tried in turn, and
        // the first that returns true ends the call. False means no field here or in the base took
        // the entry.
        if (base.SetObjectData(entry, c, context))
        {
            return true;
        }

        if (entry.GetBoolean(c, "checked", ref this._checked)) return true;
        if (entry.GetInt32(c, "points", ref this.points)) return true;
        if (entry.GetBoolean(c, "includeinshuffle", ref this.includeinshuffle)) return true;
        if (entry.GetBoolean(c, "cancheck", ref this.cancheck)) return true;

        return false;
    }

    /// <summary>
    /// If this item should be included when shuffling. 
    /// </summary>
    public bool IncludeInShuffle
    {
        get
        {
            return this.includeinshuffle;
        }

        set
        {
            // Uses the same change-only pattern as Checked: history entry first, then the field,
            // then MakeDirty.
            if (this.includeinshuffle != value)
            {
                AddHistory(Properties.Resources.ShuffleTransactionName);
                this.includeinshuffle = value;
                MakeDirty();
            }
        }
    }

    /// <summary>
    /// Alias of Checked, so the same CanCheck masking, history and scoring updates apply.
    /// </summary>
    public bool Correct
    {
        get => Checked;
        set => Checked = value;
    }

    /// <summary>
    /// No answers by default.
    /// </summary>
    public virtual AnswerCollection? Answers => null;

    /// <summary>
    /// Exposes the shape's own Guid.
    /// </summary>
    public Guid BlockGuid => Guid;
}
