/*
 * Model of a shape produced by merging others, recording the merge action and whether it came from
 * a freeform import. It adds the merged-shapes feature to the base manifest set, picks its
 * time-layer icon from the action, and names MergedShapeLayer as its layer type. Both values are
 * copied by the copy constructor and persisted as XML attributes and as SerializationInfo entries.
 * On reading, the action keeps its current value when its attribute is missing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using Enum = System.Enum;

namespace Zaldaren.Design.Shapes.Simple;

[Serializable]
public sealed class MergedShape : DrawingShape
{
    public const string LocalName = "mergedShape";

    /// <summary>
    /// Until set, this holds the enum's zero value; TimeLayerIconType throws for any value outside
    /// the five actions it handles.
    /// </summary>
    private MergeShapeAction mergeAction;

    public MergeShapeAction MergeAction
    {
        get { return mergeAction; }
        set { mergeAction = value; }
    }

    public bool FromFreeformImport { get; set; }

    public override ISet<string> ManifestFeatureNames
    {
        get
        {
            // The feature is added to whatever set the base returns, so the base's features stay
            // in the result.
            var set = base.ManifestFeatureNames;
            set.Add(ManifestFeatures.MergedShapes.FeatureName);
            return set;
        }
    }

    public override ShapeRendererType ShapeRendererType
    {
        get { return ShapeRendererType.Merged; }
    }

    public override string PluralTriggerDescription => Properties.Resources.MergedShapePluralTriggerDescription;
    protected override StockImages TimeLayerIconType
    {
        get
        {
            switch (MergeAction)
            {
                case MergeShapeAction.Union:
                    return StockImages.MergeShapesUnion16x16;
                case MergeShapeAction.Exclude:
                    return StockImages.MergeShapesExclude16x16;
                case MergeShapeAction.Fragment:
                    return StockImages.MergeShapesFragment16x16;
                case MergeShapeAction.Intersect:
                    return StockImages.MergeShapesIntersect16x16;
                case MergeShapeAction.Subtract:
                    return StockImages.MergeShapesSubtract16x16;
                default:
                    // Any other action value, such as an undefined number read from saved data,
                    // ends here with an exception.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    protected override string DefaultTypeName => Properties.Resources.MergedShapeTypeName;

    protected override XName XName => LocalName;

    protected override Type LayerType
    {
        get { return typeof (MergedShapeLayer); }
    }

    public MergedShape()
    {

    }

    public MergedShape(MergedShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        mergeAction = other.mergeAction;
        FromFreeformImport = other.FromFreeformImport;
    }

    public MergedShape(XElement xelement, IXContext context) : base(xelement, context)
    {

    }

    /// <summary>
    /// These names are shared by the XML and SerializationInfo forms; renaming one stops saved data
    /// from being read back.
    /// </summary>
    private static class SerializationConstants
    {
        internal const string MergeAction = "mergeAction";
        internal const string FromFreeformImport = "fromFreeformImport";
    }

    private MergedShape(SerializationInfo info, StreamingContext context) : base(info, context)
    {

    }

    public override XElement CreateXElement(IXWriter writer)
    {
        var element = base.CreateXElement(writer);
        element.Add(EnumValue.ToXAttribute(SerializationConstants.MergeAction, mergeAction));
        element.Add(new XAttribute(SerializationConstants.FromFreeformImport, FromFreeformImport));
        return element;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        // Without the attribute, the action keeps its current value.
        mergeAction = xelement.HasAttribute(SerializationConstants.MergeAction)
                   ? xelement.Attribute<MergeShapeAction>(SerializationConstants.MergeAction)
                   : mergeAction;
        FromFreeformImport = xelement.Attribute(SerializationConstants.FromFreeformImport, FromFreeformImport);
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);

        info.AddValue(SerializationConstants.MergeAction, mergeAction);
        info.AddValue(SerializationConstants.FromFreeformImport, FromFreeformImport);
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        // Base entries are tried first; each entry is consumed by at most one branch, and false
        // reports that it was not recognized.
        if (base.SetObjectData(entry, c, context))
        {
            return true;
        }

        if (Serialization.TryGetValue(entry, SerializationConstants.MergeAction, out MergeShapeAction action))
        {
            mergeAction = action;
            return true;
        }

        if (Serialization.TryGetBoolean(entry, c, SerializationConstants.FromFreeformImport, out bool fromFf))
        {
            FromFreeformImport = fromFf;
            return true;
        }

        return false;
    }
}
