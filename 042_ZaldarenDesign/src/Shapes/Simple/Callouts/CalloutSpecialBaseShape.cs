/*
 * Extends the callout base with a default text shadow that follows the chosen quick style, and
 * with default appearance settings for this group of callouts. The flag is cached in a field,
 * which is refreshed whenever DefaultTextShadowCore is read while a quick style is present. XML
 * and binary serialization store that field, so a shape without a quick style keeps the last saved
 * value. CopyFrom also carries the source's vertex over through the renderer's Vertex setter,
 * which records it as an undoable change.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Runtime.Serialization;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

[Serializable]
public abstract class CalloutSpecialBaseShape : CalloutBaseShape, ICalloutSpecialBaseShape
{
    /// <summary>
    /// True until a quick style or loaded data says otherwise.
    /// </summary>
    private bool defaulttextshadow = true;
    protected CalloutSpecialBaseShape()
    { }

    protected CalloutSpecialBaseShape(CalloutSpecialBaseShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        this.defaulttextshadow = other.defaulttextshadow;
    }

    protected CalloutSpecialBaseShape(XElement xelement, IXContext context)
        : base(xelement, context)
    { }

    public override XElement CreateXElement(IXWriter writer)
    {
        var x = base.CreateXElement(writer);
        x.Add(new XAttribute("defTextShadow", defaulttextshadow));
        return x;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        defaulttextshadow = (bool)xelement.Attribute("defTextShadow");
    }

    protected override bool DefaultTextShadowCore
    {
        get
        {
            var quickStyle = Appearance.QuickStyle;
            if (quickStyle != null)
            {
                // Reading the property also writes the field, so the next save records the value
                // for the current style.
                defaulttextshadow = ShowTextShadow(quickStyle);
            }
            return defaulttextshadow;
        }
    }

    private static bool ShowTextShadow(IQuickStyle quickStyle)
    {
        var guid = quickStyle.Guid;
        // False for the Colored Outline and Subtle Effect callout styles in their Dark1, Light1,
        // Accent1 to Accent6 and Custom1 variants, eighteen in all; any other style shows the
        // shadow.
        return guid != QuickStyles.CalloutColoredOutlineDark1
               && guid != QuickStyles.CalloutColoredOutlineLight1
               && guid != QuickStyles.CalloutColoredOutlineAccent1
               && guid != QuickStyles.CalloutColoredOutlineAccent2
               && guid != QuickStyles.CalloutColoredOutlineAccent3
               && guid != QuickStyles.CalloutColoredOutlineAccent4
               && guid != QuickStyles.CalloutColoredOutlineAccent5
               && guid != QuickStyles.CalloutColoredOutlineAccent6
               && guid != QuickStyles.CalloutColoredOutlineCustom1
               && guid != QuickStyles.CalloutSubtleEffectDark1
               && guid != QuickStyles.CalloutSubtleEffectLight1
               && guid != QuickStyles.CalloutSubtleEffectAccent1
               && guid != QuickStyles.CalloutSubtleEffectAccent2
               && guid != QuickStyles.CalloutSubtleEffectAccent3
               && guid != QuickStyles.CalloutSubtleEffectAccent4
               && guid != QuickStyles.CalloutSubtleEffectAccent5
               && guid != QuickStyles.CalloutSubtleEffectAccent6
               && guid != QuickStyles.CalloutSubtleEffectCustom1;
    }

    #region IShape Implementation

    public override void CopyFrom(IShape source)
    {
        base.CopyFrom(source);
        // Only callout sources carry a vertex. Copying it through the Vertex setter marks it as
        // set and adds an undo step.
        if (source is ICalloutBaseShape shape)
        {
            (Renderer as ICalloutBaseShapeRenderer).Vertex = (shape.Renderer as ICalloutBaseShapeRenderer).Vertex;
        }
    }

    public override IList<object> GetDefaultShapeAppearanceKeys()
    {
        return ["CalloutSpecial"];
    }

    protected override IAppearance CreateDefaultShapeAppearanceInstance(object key)
    {
        var app = AppearanceCreator.Create(null);
        var qsts = QuickStyles.Load();
        // Every default appearance gets the Colored Fill Accent1 callout quick style, whatever key
        // is requested.
        app.QuickStyle = qsts[QuickStyles.CalloutColoredFillAccent1];
        return app;
    }
    #endregion

    #region ISerializable Implementation

    protected CalloutSpecialBaseShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    { }


    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("defaulttextshadow", this.defaulttextshadow);
    }

    public override void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.SetObjectData(info, context);
        // If the entry is missing, the current value is kept.
        defaulttextshadow = info.TryGetBoolean("defaulttextshadow", defaulttextshadow);
    }

    #endregion
}
