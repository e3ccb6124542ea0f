/*
 * Base class for settings objects that attach to an IAppearance and send undo registration, change
 * notices and history snapshots through it. Derived classes must supply XML output through
 * CreateXElement and may override the serialization hooks, which do nothing here. Saving and
 * restoring history go to the owning slide's appearance when the callback is a slide whose
 * appearance is a different object. Otherwise the object snapshots itself through ISerializable.
 * On restore it reloads that data, runs OnDeserialization and then raises a change marked as a
 * restore.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Xml.Serialization;
using Zaldaren.Design.Properties;
using Zaldaren.Enums;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;

namespace Zaldaren.Design;

[Serializable]
public abstract class AppearanceExtenderProvider : UndoableObject, IDeserializationCallback, IHistoryData, ISerializable, IAssignData
{
    [XmlIgnore]
    public virtual IAppearance Appearance
    {
        get => appearance;
        set => appearance = value;
    }

    protected void RegisterUndo<T>(Action<T> action, T value, [CallerMemberName] string? actionName = null)
    {
        // Registration is skipped when there is no appearance, the appearance has no callback, or
        // it is suspended, so undo entries are only recorded for an attached, active appearance.
        if (Appearance?.Callback == null || Appearance!.Suspended)
        {
            return;
        }

        // UndoActionName takes precedence; the caller's member name is used only when that is
        // null.
        UndoExtensions.RegisterUndo<T>(this, action, value, UndoActionName ?? actionName);
    }

    protected internal virtual IAppearance? GetDefaultAppearance(AppearanceDefault prop) =>
        Appearance?.GetDefaultAppearance(prop);

    [XmlIgnore]
    protected internal ThemeColorScheme ColorScheme =>
        Appearance != null ? Appearance!.ColorScheme : ProjectProvider.CurrentThemeColorScheme;

    public virtual void Reset()
    {
    }

    public virtual void Change(bool restore = false)
    {
        // Does nothing when no appearance is attached.
        Appearance?.Change(restore);
    }

    protected internal virtual void Changing(
        AppearanceProp prop,
        object? oldValue,
        object? newValue) =>
        Appearance?.Changing(prop, oldValue, newValue);

    private IAppearance? appearance;

    public override string UndoActionName => Properties.Resources.ShapeStyle;

    #region Constructors

    protected AppearanceExtenderProvider(IAppearance? appearance) =>
        this.appearance = appearance;

    protected AppearanceExtenderProvider()
    {
    }

    protected AppearanceExtenderProvider(AppearanceExtenderProvider other, CopyOptions copyOptions)
    {
    }

    protected AppearanceExtenderProvider(XElement xelement, IXContext context) =>
        this.ReadXElement(xelement, context);

    /// <summary>
    /// Chains to the appearance constructor with null, so no appearance is attached after binary
    /// deserialization; derived SetObjectData overrides read the stored values.
    /// </summary>
    protected AppearanceExtenderProvider(SerializationInfo info, StreamingContext context) : this((IAppearance?)null) =>
        this.SetObjectData(info, context);

    #endregion

    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
    }

    public abstract XElement CreateXElement(IXWriter writer, XName? name = null);

    public virtual void OnDeserialization(object? sender)
    {
    }

    #region IHistoryProvider Members

    public virtual IHistoryState Save()
    {
        if (Appearance is not null)
        {
            // If the callback is a slide whose appearance is a different object, the slide's
            // snapshot is returned instead of this object's.
            if (Appearance.Callback is ISlideBase slideBase)
            {
                if (slideBase.Appearance is not null && !slideBase.Appearance.Equals(Appearance))
                {
                    return slideBase.Appearance.Save();
                }
            }
        }

        return HistoryState.FromISerializable(this, true);
    }

    public virtual void Restore(IHistoryState state)
    {
        if (Appearance is not null)
        {
            if (Appearance.Callback is ISlideBase slideBase)
            {
                // Uses the same test as Save, so a state taken from the slide's appearance is
                // restored into that appearance and not applied here.
                if (slideBase.Appearance is not null && !slideBase.Appearance.Equals(Appearance))
                {
                    slideBase.Appearance.Restore(state);
                    return;
                }
            }
        }

        // The state is passed as the streaming context's extra data, so SetObjectData overrides
        // can reach the full history state.
        SetObjectData(
            state.Info,
            new StreamingContext(StreamingContextStates.Other, state));

        // Post-load fixups run only after the data is in place, and the restore change notice goes
        // out last, so listeners see the finished state.
        OnDeserialization(state);

        Change(restore: true);
    }

    public virtual void SetObjectData(SerializationInfo info, StreamingContext context)
    {
    }

    #endregion

    #region IAssignData Members

    /// <summary>
    /// Goes through Save, so copied data follows the same redirect to the slide's appearance.
    /// </summary>
    public virtual IHistoryState CopyData() => Save();

    public virtual void AssignData(IHistoryState state)
    {
        // Restore state to this object
        Restore(state);

        // Restore children states
        foreach (var childState in state.ChildStates)
        {
            // Child states are restored after this object's own state.
            childState.Restore(false);
        }
    }

    #endregion

    internal virtual void ReadXElement(XElement xelement, IXContext context) =>
        // Call OnDeserialization explicitly since we can't have it be part of the 
        // xcontext extension because the serialization control class implements OnDeserialization 
        // itself and you can't have multiple implementations. Also, we want to register this
        // callback to be invoked after the outer control has been deserialized, so we have to do
        // this explicitly
        context.Deserialized += (s, e) => OnDeserialization(s);
}
