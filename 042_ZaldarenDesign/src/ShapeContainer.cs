/*
 * Abstract base for slides that hold shapes. It turns change, move and resize notifications into
 * dirty marking and thumbnail invalidation. Dirty state is passed up to the owning scene, or to
 * the project when there is no scene. The active shape manager is the container itself unless a
 * subclass overrides it, and ActiveShapes resolves through that manager. The explicit ISlidePage
 * members map the page's edit name onto Name.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Linq;
using System.Runtime.Serialization;
using Zaldaren.Design.Questions;
using Zaldaren.Design.Triggers;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Collections;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using System.ComponentModel.Design;
using Zaldaren.Model;
using Zaldaren.Globalization;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design;

[Serializable]
public abstract class ShapeContainer : SlideBase, IShapeContainer, ISlidePage
{
    #region Constructor

    protected ShapeContainer()
    {
    }

    protected ShapeContainer(ISlideCollection slides) : base(slides)
    {
    }

    protected ShapeContainer(ShapeContainer other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    protected ShapeContainer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected ShapeContainer(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    #endregion

    public abstract IScene Scene { get; }

    public virtual IShapeManager ActiveShapeManager => this;

    public virtual bool HasQuestionShapes => false;

    public virtual bool HasBackgroundShapes => false;

    protected override void OnChanged(EventArgs e)
    {
        MakeDirty();
        base.OnChanged(e);
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected override void OnShapeMoved(ShapeMoveEventArgs e)
    {
        // Moves that happen while a whole selection is being dragged keep the cached thumbnail;
        // any other move clears it before the base handler runs.
        if (!Shapes.Layers.MovingSelection)
        {
            ClearThumbnailProvider();
        }

        base.OnShapeMoved(e);
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected override void OnSizeChanged(EventArgs e)
    {
        ClearThumbnailProvider();
        base.OnSizeChanged(e);
    }

    /// <summary>
    /// The base dirty logic runs only for visual changes. The parent is always notified: the scene
    /// gets the same flag, while the project, used only when there is no scene, is always told
    /// false.
    /// </summary>
    public override void MakeDirty(bool visualChange)
    {
        if (visualChange)
        {
            base.MakeDirty(visualChange);
        }

        if (Scene != null)
        {
            Scene.MakeDirty(visualChange);
        }
        else if (Project != null)
        {
            Project.MakeDirty(false);
        }
    }

    /// <summary>
    /// When a manager exists, its Shapes are cast with "as", so a manager whose Shapes is not an
    /// IShapeCollection yields null rather than falling back to this container's Shapes.
    /// </summary>
    public override IShapeCollection ActiveShapes => ActiveShapeManager != null ? ActiveShapeManager.Shapes as IShapeCollection : Shapes;

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context))
        {
            return true;
        }

        // No entry names are handled at this level, so every entry the base rejects is reported as
        // unhandled by returning false.
        switch (entry.Name)
        {
            default:
                return false;
        }
    }

    public override IImageContext GetImageContext() => this;

    public override void AddResizeableObjects(IResizeableService service)
    {
        base.AddResizeableObjects(service);
    }

    string ISlidePage.EditName
    {
        get => Name;
        set => Name = value;
    }

    string ISlidePage.DisplayName => DisplayName;

    /// <summary>
    /// The page name is never editable through this interface, even though EditName has a setter.
    /// </summary>
    bool ISlidePage.CanEditName => false;

    bool ISlidePage.IsPinned { get; set; }
}
