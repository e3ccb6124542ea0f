/*
 * Holds the shared behaviour of check-box and radio-button shapes: whether the button starts
 * checked, how state adornments map to Windows Forms draw states, and an oldIndent layout flag
 * that is carried through copying, XML and binary serialization. Checked is backed by InitialState
 * being the Selected state. Setting it records an undo group, notifies the parent through
 * INotifyCheckedChanged and then raises CheckedChanged. The oldIndent flag can be turned on when
 * the shape is initialized on a slide that already holds a button reporting OldIndent, and state
 * shapes report their root shape's value instead of their own.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Collections;
using Zaldaren.Design.Ai;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Properties;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Shapes.Simple.Buttons;

/// <summary>
/// A base class looking after a checked button
/// </summary>
[Serializable]
public abstract class CheckedButtonBase : DrawingShape, ICheckedButtonBase, ICheckedButton
{
    protected const int ButtonMaxWidth = 31;
    protected const int ButtonMaxHeight = 31;
    protected const int ButtonLeftMargin = 12;
    protected const int ButtonRightMargin = 18;
    protected const int ButtonTopMargin = 6;
    protected const int ButtonBottomMargin = 6;
    protected const int OldIndentExtraMargin = 18;

    private static readonly object EventCheckedChanged = new();
    private bool oldIndent;

    #region properties

    /// <summary>
    /// Returns the state of the Check Box or Radio Button      
    /// </summary>
    /// <value>
    ///   <c>true</c> if [checked]; otherwise, <c>false</c>.
    /// </value>
    public bool Checked
    {
        // Checked has no field of its own; it is true only while the initial state is the Selected
        // state, so any code that changes InitialState changes Checked as well.
        get => InitialState == States.Selected;
        set
        {
            // Assigning the current value returns here, so no undo group, event or dirty mark is
            // produced.
            if (Checked == value)
            {
                return;
            }

            // The shape is added to the undo batch before its state changes, and the state change
            // and the notification both happen inside the group.
            using (var undoBatch = UndoManager.BeginUndoGrouping(Properties.Resources.Checked))
            {
                undoBatch.Add(this);

                if (value)
                {
                    InitialState = States.Selected;
                }
                else
                {
                    // Unchecking does not pick a particular state; it calls ResetToNormalState
                    // instead.
                    ResetToNormalState();
                }

                OnCheckedChanged(EventArgs.Empty);
            }

            // MakeDirty runs only after the undo group has been disposed.
            MakeDirty();
        }
    }

    public override bool SupportsEmphasisAnimation => false;

    /// <summary>
    /// Called when [checkedchanged].
    /// </summary>
    /// <param name="e">The e.</param>
    private void OnCheckedChanged(EventArgs e)
    {
        // The parent is told first, before handlers registered through CheckedChanged; a parent
        // that does not implement INotifyCheckedChanged is skipped.
        if (Parent is INotifyCheckedChanged checkedChanged)
        {
            checkedChanged.CheckedChanged(this);
        }
        
        ((EventHandler)Events[EventCheckedChanged])?.Invoke(this, e);
    }

    /// <summary>
    /// Occurs when [checked changed].
    /// </summary>
    public event EventHandler CheckedChanged
    {
        // Handlers are kept in the Events list under the static EventCheckedChanged key, which is
        // the same key object for every instance.
        add { Events.AddHandler(EventCheckedChanged, value); }
        remove { Events.RemoveHandler(EventCheckedChanged, value); }
    }

    /// <summary>
    /// Returns the DrawItemState of the Check Box or Radio Button
    /// </summary>
    /// <param name="drawState"></param>
    public virtual DrawItemState GetDrawItemState(DrawItemState drawState) => drawState;

    /// <summary>
    /// Builds the draw state one bit at a time. For example, Checked plus Hover gives Checked |
    /// HotLight, and no adornment gives 0. The result then passes through the virtual
    /// GetDrawItemState, so derived classes can adjust it.
    /// </summary>
    public DrawItemState GetDrawItemStateFromAdornment(ShapeStateAdornment adornment)
    {
        var drawState = (DrawItemState)0;
        if ((adornment & ShapeStateAdornment.Checked) != 0)
        {
            drawState |= DrawItemState.Checked;
        }

        if ((adornment & ShapeStateAdornment.Hover) != 0)
        {
            drawState |= DrawItemState.HotLight;
        }

        if ((adornment & ShapeStateAdornment.Disabled) != 0)
        {
            drawState |= DrawItemState.Disabled;
        }

        return GetDrawItemState(drawState);
    }
    #endregion

    public override XElement CreateXElement(IXWriter writer)
    {
        var element = base.CreateXElement(writer);

        // The attribute is written only when the flag is true, and ReadXElement treats a missing
        // attribute as false, so both values survive a round trip.
        if (oldIndent)
        {
            element.Add(new XAttribute("oldIndent", oldIndent));
        }
         
        return element;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);

        oldIndent = xelement.HasAttribute("oldIndent") && (bool)xelement.Attribute("oldIndent");
    }

    #region IOldIndent Implementation
    /// <summary>
    /// A state shape defers to its root shape when that root is an ICheckedButtonBase; otherwise
    /// the shape's own field answers.
    /// </summary>
    public bool OldIndent => IsStateShape && RootShape is ICheckedButtonBase checkedButton ? checkedButton.OldIndent : oldIndent;
    #endregion

    #region IInitialize 

    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);

        if (slide is null)
        {
            return;
        }

        // Sets oldIndent as soon as any shape on the slide reports OldIndent true; this never
        // clears a flag that is already set.
        foreach (var sibling in slide.Shapes)
        {
            if (sibling is not ICheckedButtonBase { OldIndent: true })
            {
                continue;
            }

            oldIndent = true;
            break;
        }
    }

    #endregion IInitialize
    #region constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="CheckedButtonBase"/> class.
    /// </summary>
    protected CheckedButtonBase()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CheckedButtonBase"/> class.
    /// </summary>
    /// <param name="other">The other.</param>
    /// <param name="copyOptions">The copy options.</param>
    protected CheckedButtonBase(CheckedButtonBase other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        // Copies the raw field, not the OldIndent property, so a copy keeps its own stored value.
        oldIndent = other.oldIndent;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CheckedButtonBase"/> class.
    /// </summary>
    /// <param name="xelement">The xml element.</param>
    /// <param name="context">The context.</param>
    protected CheckedButtonBase(XElement xelement, IXContext context) : base(xelement, context)
    {
    }
    #endregion

    #region Serialization
    /// <summary>
    /// Initializes a new instance of the <see cref="CheckedButtonBase"/> class.
    /// </summary>
    protected CheckedButtonBase(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public override void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.SetObjectData(info, context);

        // Upgrade?
        if (ProjectFile.ProjectRules.SupportsCheckedButtonUpgrade)
        {
            if (!Serialization.TryGetBoolean(info, "oldIndent", ref oldIndent))
            {
                oldIndent = true;
            }
        }
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);

        // The value is always written, whether true or false, unlike the XML form.
        info.AddValue("oldIndent", oldIndent);
    }
    #endregion
}
