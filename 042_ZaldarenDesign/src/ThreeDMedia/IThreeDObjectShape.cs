/*
 * Describes a slide shape that shows a 3D object asset, with its load and editor visibility state,
 * model data, pan and zoom modes, undo, and a model URI looked up for a publish store item.
 */
using System;
using Zaldaren.Design.Shapes;

namespace Zaldaren.Design.ThreeDMedia;

public interface IThreeDObjectShape : IShape, IShapeInitializesFromAsset
{
    bool IsModelLoaded { get; }
    bool IsEditorVisible { get; }
    IThreeDObjectModelData ModelData { get; set; }
    Guid ModelAssetGuid { get; }
    void Initialize(ISlideBase slide, IThreeDObjectAsset asset, string? customName, bool aiGenerated, ThreeDObjectBrowser browser);
    void PanMode();
    void ZoomMode();
    void UndoAction();
    string GetModelUri(PublishBackingStoreItem storeItem);
}
