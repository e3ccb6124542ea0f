/*
 * Declares the contract for an ordered, history-tracked set of shapes. It extends
 * IHistoryCollectionBase<IShape> with serialization, project-tree and trigger-branching roles, and
 * adds members for selection, grouping, placeholder lookup, clipboard transfer and z-order. Most
 * clipboard members come as a parameterless form plus forms that take a Windows Forms IDataObject
 * or a paste offset. Z-order changes are reported through the ShapeZOrderChanged event.
 */
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design;

public interface IShapeCollection : IHistoryCollectionBase<IShape>, IXSerializable, IShapeList, IProjectNode, ITriggerBranching
{
    Layers Layers { get; }

    Layers TimeLayers { get; }

    ISlideBase Slide { get; set; }

    bool CanCopy { get; }

    bool HasTimeLayers { get; }

    IReadOnlyList<IShape> Selected { get; }

    IImageContext StageContext { get; }

    IImageContext TimeLayersStageContext { get; }
	IProject Project { get; }

	bool CanRegroup(IShape shape);

    void SetDefaultID(IShape shape);

    void SelectAll(ulong reason);

    void Group();

    /// <summary>
    /// Unlike the parameterless Group, this overload takes the shapes explicitly and returns an
    /// IGroup to the caller.
    /// </summary>
    IGroup Group(IReadOnlyList<IShape> shapes);

    void Regroup();

    void Ungroup();

    void Ungroup(IReadOnlyList<IShape> shapes);

    IShape GetShape(Guid guid);

    IShape GetShape(PlaceholderType placeHolderType);

    IShape GetShapeUsingPlaceholder(IPlaceholder placeHolder);

    IPlaceholder GetPlaceholder(Guid placeHolderGuid);

    IPlaceholder GetPlaceholder(IPlaceholder placeHolder);

    IPlaceholder GetPlaceholder(PlaceholderType type, string? subType = null);

    /// <summary>
    /// Has the same parameters as GetPlaceholder(PlaceholderType, string?), and subType defaults to
    /// null on both.
    /// </summary>
    IPlaceholder GetPlaceholderLegacy(PlaceholderType type, string? subType = null);

    List<IPlaceholder> GetPlaceholders(PlaceholderType type, string? subType = null);

    IShapeClipboardData GetDataObject();

    void Copy();

    void Copy(IDataObject data);

    void Cut(IDataObject data);

    void Paste();

    void Paste(PasteFormatting pasteFormatting, ShapePasteSpecialOptions? pasteSpecialOptions = null);

    /// <summary>
    /// Both trailing arguments are optional: pasteFormatting defaults to the enum value 0 and
    /// pasteSpecialOptions to null.
    /// </summary>
    void Paste(PointF offset, PasteFormatting pasteFormatting = 0, ShapePasteSpecialOptions? pasteSpecialOptions = null);

    /// <summary>
    /// The offset defaults to default(PointF), which is (0, 0).
    /// </summary>
    void PasteFromDataObject(IDataObject dataObject, PointF offset = default, PasteFormatting pasteFormatting = 0, ShapePasteSpecialOptions? pasteSpecialOptions = null);

    void BringForward();

    void BringToFront();

    void SendBackward();

    void SendToBack();

    event ShapeEventHandler ShapeZOrderChanged;
}
