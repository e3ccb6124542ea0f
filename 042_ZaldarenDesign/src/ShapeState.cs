using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Drawing.Theme;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;

namespace Zaldaren.Design;

/// <summary>
/// One named state of a shape: a container of the shapes shown while the shape is in that state.
/// Its default shape is the state's own copy of the shape (found by DefaultShapeGuid); what the
/// state says about the shape's text, outline and place is that copy's. A state without a copy
/// answers with the shape on the slide.
/// </summary>
[Serializable]
public class ShapeState : ShapeContainer, IShapeState, IShapeStateInfo, IShapeStatePrivateData
{
    private const string DefaultShapeAttribute = "defShape";

    private IShapeStates shapeStates;

    public ShapeState(IShapeStates states, string name)
        : base(states)
    {
        shapeStates = states;
        Name = name;
    }

    public ShapeState(ShapeState other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        shapeStates = other.shapeStates;
        DefaultShapeGuid = other.DefaultShapeGuid;
    }

    public ShapeState(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

#pragma warning disable SYSLIB0051, SYSLIB0050
    protected ShapeState(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
#pragma warning restore SYSLIB0051, SYSLIB0050

    public Guid DefaultShapeGuid { get; set; }

    /// <summary>The states this state belongs to; read from the collection that holds it.</summary>
    public IShapeStates ShapeStates => shapeStates ??= Slides as IShapeStates;

    /// <summary>The shape whose state this is.</summary>
    public IShape Shape => ShapeStates?.Shape;

    /// <summary>The slide the shape is on.</summary>
    public new ISlideBase Slide => Shape?.Slide;

    public IShape ShapeOnSlide => Shape;

    public IShape ShapeOnState => DefaultShape ?? Shape;

    public IShape DefaultShape => DefaultShapeGuid == Guid.Empty ? null : Shapes?.FirstOrDefault(shape => shape.Guid == DefaultShapeGuid);

    public IShapeStatePrivateData ShapeStatePrivateData => this;

    public bool IsDefault => string.Equals(Name, Design.ShapeStates.DefaultName, StringComparison.OrdinalIgnoreCase);

    public bool IsBuiltIn => ShapeStates?.BuiltInStates().Any(name => string.Equals(name, Name, StringComparison.OrdinalIgnoreCase)) ?? false;

    public bool IsDragDrop => ShapeStates?.DragDropStates().Any(name => string.Equals(name, Name, StringComparison.OrdinalIgnoreCase)) ?? false;

    public bool IsAdornment => Name != null && Design.ShapeStates.NameToAdornmentDictionary.ContainsKey(Name);

    IAppearance IShapeState.Appearance => DefaultShape?.Appearance ?? Shape?.InternalAppearance ?? Appearance;

    IAppearance IShapeStateInfo.Appearance => DefaultShape?.Appearance ?? Shape?.InternalAppearance ?? Appearance;

    /// <summary>A state's timelines are its shape's slide's; it is selected, hidden and locked as that slide is.</summary>
    public override ITimeManagerController TimeManagerController => (Shape?.Slide as ITimeManagerCollectionItem)?.TimeManagerController;

    public override bool Selected => Shape?.Slide?.Selected ?? false;

    public override void Select(ulong reason) => Shape?.Slide?.Select(reason);

    public override void Deselect(ulong reason) => Shape?.Slide?.Deselect(reason);

    public override bool Hidden
    {
        get => Shape?.Slide?.Hidden ?? false;
        set
        {
            if (Shape?.Slide is { } slide)
            {
                slide.Hidden = value;
            }
        }
    }

    public override bool Locked
    {
        get => Shape?.Slide?.Locked ?? false;
        set
        {
            if (Shape?.Slide is { } slide)
            {
                slide.Locked = value;
            }
        }
    }

    public override IScene Scene => Shape?.Slide?.Slides?.Scene;

    public override ISlide RootSlide => Shape?.Slide?.RootSlide;

    public override IResizeCalculator ResizeCalculator => Shape?.Slide?.ResizeCalculator;

    public override string LmsId => Shape?.Slide?.LmsId;

    public override IMasterSlide DefaultMaster => Shape?.Slide?.DefaultMaster;

    public override string MasterRole => Shape?.Slide?.MasterRole;

    public override IndexPath IndexPath => (Shape?.IndexPath ?? IndexPath.Empty).IndexPathByAddingIndex(Index);

    public string TranslationSectionHeader => Name;

    public bool IsThisShapeTheDefaultShape(IShape shape) => shape != null && shape.Guid == DefaultShapeGuid;

    /// <summary>Starts the state over from the shape on the slide: its only shape is a new copy of it.</summary>
    public virtual void ResetDefault()
    {
        Shapes.Clear();
        DefaultShapeGuid = Guid.Empty;
        ResetDefaultShape();
    }

    /// <summary>Replaces the state's copy of the shape with a new copy of the shape on the slide.</summary>
    public void ResetDefaultShape()
    {
        if (Shape == null)
        {
            return;
        }

        var old = DefaultShape;
        if (old != null)
        {
            Shapes.Remove(old);
        }

        var copy = CreateDefaultShape();
        Shapes.Insert(0, copy);
        DefaultShapeGuid = copy.Guid;
    }

    /// <summary>The state's copy of the shape on the slide, under a new guid.</summary>
    protected virtual IShape CreateDefaultShape()
    {
        var copy = ObjectCloner.Clone(Shape, CopyOptions.OptimizedForCut);
        copy.Guid = Guid.NewGuid();
        return copy;
    }

    /// <summary>
    /// Takes over the other state's shapes as copies; its copy of the shape becomes this state's.
    /// A new state keeps its own copy of the shape when the other state has none.
    /// </summary>
    public virtual void CopyFromState(IShapeState state, bool newState)
    {
        if (state == null || ReferenceEquals(state, this))
        {
            return;
        }

        var otherDefault = state.DefaultShape;
        if (otherDefault == null && newState)
        {
            return;
        }

        Shapes.Clear();
        DefaultShapeGuid = Guid.Empty;
        foreach (var shape in state.Shapes.ToArray())
        {
            var copy = ObjectCloner.Clone(shape, CopyOptions.OptimizedForCut);
            copy.Guid = Guid.NewGuid();
            Shapes.Add(copy);
            if (ReferenceEquals(shape, otherDefault))
            {
                DefaultShapeGuid = copy.Guid;
            }
        }
    }

    public void Paste(ShapePasteEventArgs e)
    {
        foreach (var shape in Shapes.ToArray())
        {
            shape.Paste(e);
        }
    }

    public override XElement CreateXElement(IXWriter writer)
    {
        var xelement = base.CreateXElement(writer);
        if (DefaultShapeGuid != Guid.Empty)
        {
            xelement.Add(new XAttribute(DefaultShapeAttribute, DefaultShapeGuid));
        }

        return xelement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        var attribute = xelement.Attribute(DefaultShapeAttribute);
        DefaultShapeGuid = attribute == null ? Guid.Empty : (Guid)attribute;
    }

    #region IShapeStateInfo: the state's copy of the shape

    private IShapeStateInfo ShapeInfo => (IShapeStateInfo)ShapeOnState;

    public string Text
    {
        get => ShapeInfo.Text;
        set => ShapeInfo.Text = value;
    }

    public string PlainText
    {
        get => ShapeInfo.PlainText;
        set => ShapeInfo.PlainText = value;
    }

    public PointF Origin => ShapeInfo.Origin;

    public PointF OriginOffset => ShapeInfo.OriginOffset;

    public float Rotation
    {
        get => ShapeInfo.Rotation;
        set => ShapeInfo.Rotation = value;
    }

    public string RawText => ShapeInfo.RawText;

    public GraphicsPath GetPath() => ShapeInfo.GetPath();

    public void SetPath(GraphicsPath newPath) => ShapeInfo.SetPath(newPath);

    public RectangleF GetTextBounds(RectangleF defaultBounds) => ShapeInfo.GetTextBounds(defaultBounds);

    public void SetTextBounds(RectangleF newBounds) => ShapeInfo.SetTextBounds(newBounds);

    public RectangleF GetSlideLocation(PointF origin, RectangleF defaultLocation) => ShapeInfo.GetSlideLocation(origin, defaultLocation);

    public void SetSlideLocation(PointF origin, RectangleF newLocation) => ShapeInfo.SetSlideLocation(origin, newLocation);

    public string GetTextForLanguage(ILanguage language, DrawingTheme drawingTheme) => ShapeInfo.GetTextForLanguage(language, drawingTheme);

    public string GetPlainTextForLanguage(ILanguage language) => ShapeInfo.GetPlainTextForLanguage(language);

    #endregion
}
