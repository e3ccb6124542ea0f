/*
 * Turns a shape's XML element into a shape renderer object, and turns a ShapeRendererType value
 * into that renderer's .NET Type. Create switches on the element's local name and builds a new
 * renderer, handing the same element and context to its constructor. TypeFromShapeRendererType
 * switches on the enum and returns a Type without building anything. Both are hand-written lookup
 * tables over the same renderer classes, so adding a renderer means adding a case to each. The
 * class holds no state, so calls can happen in any order.
 */
using System.Xml.Linq;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Design.Shapes.Simple.Rectangles;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design;

/// <summary>
/// Static and fieldless, so results depend only on the arguments. There is no registry or cache:
/// every call to Create builds a fresh renderer. The renderer classes are spread over the Basic,
/// Buttons, Arrows, Callouts, Equation, StarsAndBanners and Rectangles groups, and some sit
/// directly in Simple.
/// </summary>
public static class ShapeRendererFactory
{
    /// <summary>
    /// Returns a new renderer for a known element name and null for any other name. The element and
    /// context go straight to the chosen constructor. Create reads nothing but the name, so
    /// whatever else a renderer needs has to come from those two objects.
    /// </summary>
    public static Design.Shapes.IShapeRenderer Create(XElement xelement, IXContext context)
    {
        // LocalName drops any XML namespace, so a prefixed element such as a:arc matches "arc"
        // whatever namespace the prefix maps to. A C# string switch compares ordinally and is
        // case-sensitive, so "Arc" or "ARC" falls to the default and yields null. A null xelement
        // throws here, when Name is read, before any case is tried.
        switch (xelement.Name.LocalName)
        {
            // Every case follows one pattern: match one exact string and return a new instance
            // built from the unchanged xelement and context. The XML key, not the class name, is
            // what must match, and several keys differ from their class names.
            case "arc":
                return new Zaldaren.Design.Shapes.Simple.Basic.ArcShapeRenderer(xelement, context);
            case "bevel":
                return new Zaldaren.Design.Shapes.Simple.Basic.BevelShapeRenderer(xelement, context);
            case "blockArc":
                return new Zaldaren.Design.Shapes.Simple.Basic.BlockArcShapeRenderer(xelement, context);
            // Button, check box and radio renderers come from the Buttons group, not Basic. The
            // fully qualified names show which group each renderer belongs to, which helps when a
            // renderer is moved between namespaces.
            case "button":
                return new Zaldaren.Design.Shapes.Simple.Buttons.ButtonShapeRenderer(xelement, context);
            case "can":
                return new Zaldaren.Design.Shapes.Simple.Basic.CanShapeRenderer(xelement, context);
            case "checkBox":
                return new Zaldaren.Design.Shapes.Simple.Buttons.CheckBoxShapeRenderer(xelement, context);
            case "checkMark":
                return new Zaldaren.Design.Shapes.Simple.Basic.CheckMarkShapeRenderer(xelement, context);
            case "chevron":
                return new Zaldaren.Design.Shapes.Simple.Arrows.ChevronShapeRenderer(xelement, context);
            case "chord":
                return new Zaldaren.Design.Shapes.Simple.Basic.ChordShapeRenderer(xelement, context);
            case "cloudCallout":
                return new Zaldaren.Design.Shapes.Simple.Callouts.CloudCalloutShapeRenderer(xelement, context);
            case "cross":
                return new Zaldaren.Design.Shapes.Simple.Basic.CrossShapeRenderer(xelement, context);
            case "cube":
                return new Zaldaren.Design.Shapes.Simple.Basic.CubeShapeRenderer(xelement, context);
            // The key is the short form "diagStripe", not "diagonalStripe". An element spelled out
            // in full falls to the default and gets null.
            case "diagStripe":
                return new Zaldaren.Design.Shapes.Simple.Basic.DiagonalStripeShapeRenderer(xelement, context);
            case "diamond":
                return new Zaldaren.Design.Shapes.Simple.Basic.DiamondShapeRenderer(xelement, context);
            // The key "div" maps to DivisionShapeRenderer in the Equation group. Renaming the
            // class does not change which elements reach it; only this string does.
            case "div":
                return new Zaldaren.Design.Shapes.Simple.Equation.DivisionShapeRenderer(xelement, context);
            case "donut":
                return new Zaldaren.Design.Shapes.Simple.Basic.DonutShapeRenderer(xelement, context);
            // The class name is unqualified, so the compiler finds it through the file's using
            // directives for the Basic and Rectangles namespaces. If two imported namespaces ever
            // define the same name, this line stops compiling and needs a full qualification like
            // its neighbours.
            case "dblCorner":
                return new DoubleCornerRectangleShapeRenderer(xelement, context);
            case "downArrow":
                return new Zaldaren.Design.Shapes.Simple.Arrows.DownArrowShapeRenderer(xelement, context);
            case "equal":
                return new Zaldaren.Design.Shapes.Simple.Equation.EqualShapeRenderer(xelement, context);
            case "explosion1":
                return new Zaldaren.Design.Shapes.Simple.StarsAndBanners.Explosion1ShapeRenderer(xelement, context);
            case "explosion2":
                return new Zaldaren.Design.Shapes.Simple.StarsAndBanners.Explosion2ShapeRenderer(xelement, context);
            case "foldedCorner":
                return new Zaldaren.Design.Shapes.Simple.Basic.FoldedCornerShapeRenderer(xelement, context);
            case "frame":
                return new Zaldaren.Design.Shapes.Simple.Basic.FrameShapeRenderer(xelement, context);
            case "halfFrame":
                return new Zaldaren.Design.Shapes.Simple.Basic.HalfFrameShapeRenderer(xelement, context);
            case "leftArrow":
                return new Zaldaren.Design.Shapes.Simple.Arrows.LeftArrowShapeRenderer(xelement, context);
            case "leftRightArrow":
                return new Zaldaren.Design.Shapes.Simple.Arrows.LeftRightArrowShapeRenderer(xelement, context);
            // The three legacy callout keys must match exactly as written, including the shorter
            // ending of "legacyRoundRectCall" below. Changing any one spelling sends elements with
            // the old name to the default null result.
            case "legacyOvalCallout":
                return new Zaldaren.Design.Shapes.Simple.Callouts.LegacyOvalCalloutShapeRenderer(xelement, context);
            case "legacyRectCallout":
                return new Zaldaren.Design.Shapes.Simple.Callouts.LegacyRectangularCalloutShapeRenderer(xelement, context);
            case "legacyRoundRectCall":
                return new Zaldaren.Design.Shapes.Simple.Callouts.LegacyRoundedRectangularCalloutShapeRenderer(xelement, context);
            // The key "bolt" maps to LightningBoltShapeRenderer. The enum value for the same
            // renderer is LightningBolt, so the XML key and the enum name are separate
            // vocabularies.
            case "bolt":
                return new Zaldaren.Design.Shapes.Simple.Basic.LightningBoltShapeRenderer(xelement, context);
            // The twelve line-callout keys combine a number from 1 to 3 with a variant: accent
            // bar, border plus accent, no border, or plain. The accent-only key is
            // "lnCall1AccentBar" for 1 but "lnCall2Accent" and "lnCall3Accent" for 2 and 3. Each
            // string must therefore be copied exactly when a case is added or moved.
            case "lnCall1AccentBar":
                return new Zaldaren.Design.Shapes.Simple.Callouts.LineCallout1AccentBarShapeRenderer(xelement, context);
            case "lnCall1BorderAccent":
                return new Zaldaren.Design.Shapes.Simple.Callouts.LineCallout1BorderAndAccentBarShapeRenderer(xelement, context);
            case "lnCall1NoBorder":
                return new Zaldaren.Design.Shapes.Simple.Callouts.LineCallout1NoBorderShapeRenderer(xelement, context);
            case "lnCall1":
                return new Zaldaren.Design.Shapes.Simple.Callouts.LineCallout1ShapeRenderer(xelement, context);
            case "lnCall2Accent":
                return new Zaldaren.Design.Shapes.Simple.Callouts.LineCallout2AccentBarShapeRenderer(xelement, context);
            case "lnCall2BorderAccent":
                return new Zaldaren.Design.Shapes.Simple.Callouts.LineCallout2BorderAndAccentBarShapeRenderer(xelement, context);
            case "lnCall2NoBorder":
                return new Zaldaren.Design.Shapes.Simple.Callouts.LineCallout2NoBorderShapeRenderer(xelement, context);
            case "lnCall2":
                return new Zaldaren.Design.Shapes.Simple.Callouts.LineCallout2ShapeRenderer(xelement, context);
            case "lnCall3Accent":
                return new Zaldaren.Design.Shapes.Simple.Callouts.LineCallout3AccentBarShapeRenderer(xelement, context);
            case "lnCall3BorderAccent":
                return new Zaldaren.Design.Shapes.Simple.Callouts.LineCallout3BorderAndAccentBarShapeRenderer(xelement, context);
            case "lnCall3NoBorder":
                return new Zaldaren.Design.Shapes.Simple.Callouts.LineCallout3NoBorderShapeRenderer(xelement, context);
            case "lnCall3":
                return new Zaldaren.Design.Shapes.Simple.Callouts.LineCallout3ShapeRenderer(xelement, context);
            // The key "corner" yields LShapeRenderer, whose enum value is ShapeRendererType.L.
            // Looking up either name alone will not find the other.
            case "corner":
                return new Zaldaren.Design.Shapes.Simple.Basic.LShapeRenderer(xelement, context);
            // "mergedShape" is the one case whose renderer sits directly in the Simple namespace
            // rather than a subgroup. Its enum value is ShapeRendererType.Merged.
            case "mergedShape":
                return new Zaldaren.Design.Shapes.Simple.MergedShapeRenderer(xelement, context);
            case "minus":
                return new Zaldaren.Design.Shapes.Simple.Equation.MinusShapeRenderer(xelement, context);
            case "moon":
                return new Zaldaren.Design.Shapes.Simple.Basic.MoonShapeRenderer(xelement, context);
            case "multiply":
                return new Zaldaren.Design.Shapes.Simple.Equation.MultiplyShapeRenderer(xelement, context);
            case "noSymbol":
                return new Zaldaren.Design.Shapes.Simple.Basic.NoSymbolShapeRenderer(xelement, context);
            case "notchedRightArrow":
                return new Zaldaren.Design.Shapes.Simple.Arrows.NotchedRightArrowShapeRenderer(xelement, context);
            case "notEqual":
                return new Zaldaren.Design.Shapes.Simple.Equation.NotEqualShapeRenderer(xelement, context);
            case "ovalCallout":
                return new Zaldaren.Design.Shapes.Simple.Callouts.OvalCalloutShapeRenderer(xelement, context);
            case "oval":
                return new Zaldaren.Design.Shapes.Simple.Basic.OvalShapeRenderer(xelement, context);
            case "parallelogram":
                return new Zaldaren.Design.Shapes.Simple.Basic.ParallelogramShapeRenderer(xelement, context);
            // "pentagon" builds PentagonArrowShapeRenderer from the Arrows group, not a Basic
            // polygon. An element named "polygon" goes to PolygonShapeRenderer instead.
            case "pentagon":
                return new Zaldaren.Design.Shapes.Simple.Arrows.PentagonArrowShapeRenderer(xelement, context);
            case "pie":
                return new Zaldaren.Design.Shapes.Simple.Basic.PieShapeRenderer(xelement, context);
            case "plaque":
                return new Zaldaren.Design.Shapes.Simple.Basic.PlaqueShapeRenderer(xelement, context);
            case "plus":
                return new Zaldaren.Design.Shapes.Simple.Equation.PlusShapeRenderer(xelement, context);
            case "polygon":
                return new Zaldaren.Design.Shapes.Simple.Basic.PolygonShapeRenderer(xelement, context);
            case "radio":
                return new Zaldaren.Design.Shapes.Simple.Buttons.RadioButtonShapeRenderer(xelement, context);
            case "rectCallout":
                return new Zaldaren.Design.Shapes.Simple.Callouts.RectangularCalloutShapeRenderer(xelement, context);
            case "rightArrow":
                return new Zaldaren.Design.Shapes.Simple.Arrows.RightArrowShapeRenderer(xelement, context);
            case "rightTriangle":
                return new Zaldaren.Design.Shapes.Simple.Basic.RightTriangleShapeRenderer(xelement, context);
            // This group of corner-rounding and corner-snipping rectangle renderers, together with
            // roundRect, uses unqualified names resolved through the using directives. Keep that
            // in mind when moving any of these classes to another namespace.
            case "roundDiagCorner":
                return new RoundDiagonalCornerShapeRenderer(xelement, context);
            case "roundedCorners":
                return new RoundedCornersShapeRenderer(xelement, context);
            case "roundRect":
                return new RoundedRectangleShapeRenderer(xelement, context);
            case "roundRectCallout":
                return new Zaldaren.Design.Shapes.Simple.Callouts.RoundedRectangularCalloutShapeRenderer(xelement, context);
            case "roundSameSideCorner":
                return new RoundSameSideCornerShapeRenderer(xelement, context);
            case "roundSingleCorner":
                return new RoundSingleCornerShapeRenderer(xelement, context);
            case "smileyFace":
                return new Zaldaren.Design.Shapes.Simple.Basic.SmileyFaceShapeRenderer(xelement, context);
            case "snipRoundSingleCorner":
                return new SnipAndRoundSingleCornerShapeRenderer(xelement, context);
            case "snipDiagCorner":
                return new SnipDiagonalCornerShapeRenderer(xelement, context);
            case "snipSameSideCorner":
                return new SnipSameSideCornerShapeRenderer(xelement, context);
            case "snipSingleCorner":
                return new SnipSingleCornerShapeRenderer(xelement, context);
            case "star":
                return new Zaldaren.Design.Shapes.Simple.StarsAndBanners.StarShapeRenderer(xelement, context);
            case "stripedRightArrow":
                return new Zaldaren.Design.Shapes.Simple.Arrows.StripedRightArrowShapeRenderer(xelement, context);
            case "trapezoid":
                return new Zaldaren.Design.Shapes.Simple.Basic.TrapezoidShapeRenderer(xelement, context);
            case "triangle":
                return new Zaldaren.Design.Shapes.Simple.Basic.TriangleShapeRenderer(xelement, context);
            case "upArrow":
                return new Zaldaren.Design.Shapes.Simple.Arrows.UpArrowShapeRenderer(xelement, context);
            case "upDownArrow":
                return new Zaldaren.Design.Shapes.Simple.Arrows.UpDownArrowShapeRenderer(xelement, context);
            // Unknown names produce null instead of an exception. Every caller has to check the
            // result before using it. TypeFromShapeRendererType behaves the other way and throws
            // for an unmatched input.
            default:
                return null;
        }
    }

    /// <summary>
    /// Gets the corresponding type from a ShapeRendererType
    /// </summary>
    public static Type TypeFromShapeRendererType(ShapeRendererType shapeRendererType)
    {
        // Maps an enum value to a renderer class without building one, so no XElement or context
        // is needed. Every renderer Create can build has a case here except
        // DoubleCornerRectangleShapeRenderer, which no case returns. The order of the cases has no
        // effect on the result.
        switch (shapeRendererType)
        {
            // The enum names are spelled out and PascalCased, while Create's keys are short XML
            // names. DiagonalStripe matches "diagStripe", Division matches "div", and
            // PentagonArrow matches "pentagon". No code converts between the two, so each table
            // has to be edited by hand.
            case ShapeRendererType.Arc:
                return typeof(Zaldaren.Design.Shapes.Simple.Basic.ArcShapeRenderer);
            case ShapeRendererType.Bevel:
                return typeof(Zaldaren.Design.Shapes.Simple.Basic.BevelShapeRenderer);
            case ShapeRendererType.BlockArc:
                return typeof(Zaldaren.Design.Shapes.Simple.Basic.BlockArcShapeRenderer);
            case ShapeRendererType.Button:
                return typeof(Zaldaren.Design.Shapes.Simple.Buttons.ButtonShapeRenderer);
            case ShapeRendererType.Can:
                return typeof(Zaldaren.Design.Shapes.Simple.Basic.CanShapeRenderer);
            case ShapeRendererType.CheckBox:
                return typeof(Zaldaren.Design.Shapes.Simple.Buttons.CheckBoxShapeRenderer);
            case ShapeRendererType.CheckMark:
                return typeof(Zaldaren.Design.Shapes.Simple.Basic.CheckMarkShapeRenderer);
            case ShapeRendererType.Chevron:
                return typeof(Zaldaren.Design.Shapes.Simple.Arrows.ChevronShapeRenderer);
            case ShapeRendererType.Chord:
                return typeof(Zaldaren.Design.Shapes.Simple.Basic.ChordShapeRenderer);
            case ShapeRendererType.CloudCallout:
                return typeof(Zaldaren.Design.Shapes.Simple.Callouts.CloudCalloutShapeRenderer);
            case ShapeRendererType.Cross:
                return typeof(Zaldaren.Design.Shapes.Simple.Basic.CrossShapeRenderer);
            case ShapeRendererType.Cube:
                return typeof(Zaldaren.Design.Shapes.Simple.Basic.CubeShapeRenderer);
            case ShapeRendererType.DiagonalStripe:
                return typeof(Zaldaren.Design.Shapes.Simple.Basic.DiagonalStripeShapeRenderer);
            case ShapeRendererType.Diamond:
                return typeof(Zaldaren.Design.Shapes.Simple.Basic.DiamondShapeRenderer);
            case ShapeRendererType.Division:
                return typeof(Zaldaren.Design.Shapes.Simple.Equation.DivisionShapeRenderer);
            case ShapeRendererType.Donut:
                return typeof(Zaldaren.Design.Shapes.Simple.Basic.DonutShapeRenderer);
            case ShapeRendererType.DownArrow:
                return typeof(Zaldaren.Design.Shapes.Simple.Arrows.DownArrowShapeRenderer);
            case ShapeRendererType.Equal:
                return typeof(Zaldaren.Design.Shapes.Simple.Equation.EqualShapeRenderer);
            case ShapeRendererType.Explosion1:
                return typeof(Zaldaren.Design.Shapes.Simple.StarsAndBanners.Explosion1ShapeRenderer);
            case ShapeRendererType.Explosion2:
                return typeof(Zaldaren.Design.Shapes.Simple.StarsAndBanners.Explosion2ShapeRenderer);
            case ShapeRendererType.FoldedCorner:
                return typeof(Zaldaren.Design.Shapes.Simple.Basic.FoldedCornerShapeRenderer);
            case ShapeRendererType.Frame:
                return typeof(Zaldaren.Design.Shapes.Simple.Basic.FrameShapeRenderer);
            case ShapeRendererType.HalfFrame:
                return typeof(Zaldaren.Design.Shapes.Simple.Basic.HalfFrameShapeRenderer);
            case ShapeRendererType.LeftArrow:
                return typeof(Zaldaren.Design.Shapes.Simple.Arrows.LeftArrowShapeRenderer);
            case ShapeRendererType.LeftRightArrow:
                return typeof(Zaldaren.Design.Shapes.Simple.Arrows.LeftRightArrowShapeRenderer);
            case ShapeRendererType.LegacyOvalCallout:
                return typeof(Zaldaren.Design.Shapes.Simple.Callouts.LegacyOvalCalloutShapeRenderer);
            case ShapeRendererType.LegacyRectangularCallout:
                return typeof(Zaldaren.Design.Shapes.Simple.Callouts.LegacyRectangularCalloutShapeRenderer);
            case ShapeRendererType.LegacyRoundedRectangularCallout:
                return typeof(Zaldaren.Design.Shapes.Simple.Callouts.LegacyRoundedRectangularCalloutShapeRenderer);
            case ShapeRendererType.LightningBolt:
                return typeof(Zaldaren.Design.Shapes.Simple.Basic.LightningBoltShapeRenderer);
            case ShapeRendererType.LineCallout1AccentBar:
                return typeof(Zaldaren.Design.Shapes.Simple.Callouts.LineCallout1AccentBarShapeRenderer);
            case ShapeRendererType.LineCallout1BorderAndAccentBar:
                return typeof(Zaldaren.Design.Shapes.Simple.Callouts.LineCallout1BorderAndAccentBarShapeRenderer);
            case ShapeRendererType.LineCallout1NoBorder:
                return typeof(Zaldaren.Design.Shapes.Simple.Callouts.LineCallout1NoBorderShapeRenderer);
            case ShapeRendererType.LineCallout1:
                return typeof(Zaldaren.Design.Shapes.Simple.Callouts.LineCallout1ShapeRenderer);
            case ShapeRendererType.LineCallout2AccentBar:
                return typeof(Zaldaren.Design.Shapes.Simple.Callouts.LineCallout2AccentBarShapeRenderer);
            case ShapeRendererType.LineCallout2BorderAndAccentBar:
                return typeof(Zaldaren.Design.Shapes.Simple.Callouts.LineCallout2BorderAndAccentBarShapeRenderer);
            case ShapeRendererType.LineCallout2NoBorder:
                return typeof(Zaldaren.Design.Shapes.Simple.Callouts.LineCallout2NoBorderShapeRenderer);
            case ShapeRendererType.LineCallout2:
                return typeof(Zaldaren.Design.Shapes.Simple.Callouts.LineCallout2ShapeRenderer);
            case ShapeRendererType.LineCallout3AccentBar:
                return typeof(Zaldaren.Design.Shapes.Simple.Callouts.LineCallout3AccentBarShapeRenderer);
            case ShapeRendererType.LineCallout3BorderAndAccentBar:
                return typeof(Zaldaren.Design.Shapes.Simple.Callouts.LineCallout3BorderAndAccentBarShapeRenderer);
            case ShapeRendererType.LineCallout3NoBorder:
                return typeof(Zaldaren.Design.Shapes.Simple.Callouts.LineCallout3NoBorderShapeRenderer);
            case ShapeRendererType.LineCallout3:
                return typeof(Zaldaren.Design.Shapes.Simple.Callouts.LineCallout3ShapeRenderer);
            // ShapeRendererType.L returns LShapeRenderer, the same class Create builds for the XML
            // key "corner".
            case ShapeRendererType.L:
                return typeof(Zaldaren.Design.Shapes.Simple.Basic.LShapeRenderer);
            // Merged returns MergedShapeRenderer from the Simple namespace itself, matching
            // Create's "mergedShape" case.
            case ShapeRendererType.Merged:
                return typeof(Zaldaren.Design.Shapes.Simple.MergedShapeRenderer);
            case ShapeRendererType.Minus:
                return typeof(Zaldaren.Design.Shapes.Simple.Equation.MinusShapeRenderer);
            case ShapeRendererType.Moon:
                return typeof(Zaldaren.Design.Shapes.Simple.Basic.MoonShapeRenderer);
            case ShapeRendererType.Multiply:
                return typeof(Zaldaren.Design.Shapes.Simple.Equation.MultiplyShapeRenderer);
            case ShapeRendererType.NoSymbol:
                return typeof(Zaldaren.Design.Shapes.Simple.Basic.NoSymbolShapeRenderer);
            case ShapeRendererType.NotchedRightArrow:
                return typeof(Zaldaren.Design.Shapes.Simple.Arrows.NotchedRightArrowShapeRenderer);
            case ShapeRendererType.NotEqual:
                return typeof(Zaldaren.Design.Shapes.Simple.Equation.NotEqualShapeRenderer);
            case ShapeRendererType.OvalCallout:
                return typeof(Zaldaren.Design.Shapes.Simple.Callouts.OvalCalloutShapeRenderer);
            case ShapeRendererType.Oval:
                return typeof(Zaldaren.Design.Shapes.Simple.Basic.OvalShapeRenderer);
            // Pie comes before Parallelogram here, while Create lists them the other way round. A
            // switch picks its case by value, so the order changes nothing.
            case ShapeRendererType.Pie:
                return typeof(Zaldaren.Design.Shapes.Simple.Basic.PieShapeRenderer);
            case ShapeRendererType.Parallelogram:
                return typeof(Zaldaren.Design.Shapes.Simple.Basic.ParallelogramShapeRenderer);
            case ShapeRendererType.PentagonArrow:
                return typeof(Zaldaren.Design.Shapes.Simple.Arrows.PentagonArrowShapeRenderer);
            case ShapeRendererType.Plaque:
                return typeof(Zaldaren.Design.Shapes.Simple.Basic.PlaqueShapeRenderer);
            case ShapeRendererType.Plus:
                return typeof(Zaldaren.Design.Shapes.Simple.Equation.PlusShapeRenderer);
            case ShapeRendererType.Polygon:
                return typeof(Zaldaren.Design.Shapes.Simple.Basic.PolygonShapeRenderer);
            case ShapeRendererType.RadioButton:
                return typeof(Zaldaren.Design.Shapes.Simple.Buttons.RadioButtonShapeRenderer);
            case ShapeRendererType.RectangularCallout:
                return typeof(Zaldaren.Design.Shapes.Simple.Callouts.RectangularCalloutShapeRenderer);
            case ShapeRendererType.RightArrow:
                return typeof(Zaldaren.Design.Shapes.Simple.Arrows.RightArrowShapeRenderer);
            case ShapeRendererType.RightTriangle:
                return typeof(Zaldaren.Design.Shapes.Simple.Basic.RightTriangleShapeRenderer);
            // These rectangle-corner types are written unqualified and resolved through the using
            // directives, the same way as in Create.
            case ShapeRendererType.RoundDiagonalCorner:
                return typeof(RoundDiagonalCornerShapeRenderer);
            case ShapeRendererType.RoundedCorners:
                return typeof(RoundedCornersShapeRenderer);
            case ShapeRendererType.RoundedRectangle:
                return typeof(RoundedRectangleShapeRenderer);
            case ShapeRendererType.RoundedRectangularCallout:
                return typeof(Zaldaren.Design.Shapes.Simple.Callouts.RoundedRectangularCalloutShapeRenderer);
            case ShapeRendererType.RoundSameSideCorner:
                return typeof(RoundSameSideCornerShapeRenderer);
            case ShapeRendererType.RoundSingleCorner:
                return typeof(RoundSingleCornerShapeRenderer);
            case ShapeRendererType.SmileyFace:
                return typeof(Zaldaren.Design.Shapes.Simple.Basic.SmileyFaceShapeRenderer);
            case ShapeRendererType.SnipAndRoundSingleCorner:
                return typeof(SnipAndRoundSingleCornerShapeRenderer);
            case ShapeRendererType.SnipDiagonalCorner:
                return typeof(SnipDiagonalCornerShapeRenderer);
            case ShapeRendererType.SnipSameSideCorner:
                return typeof(SnipSameSideCornerShapeRenderer);
            case ShapeRendererType.SnipSingleCorner:
                return typeof(SnipSingleCornerShapeRenderer);
            case ShapeRendererType.Star:
                return typeof(Zaldaren.Design.Shapes.Simple.StarsAndBanners.StarShapeRenderer);
            case ShapeRendererType.StripedRightArrow:
                return typeof(Zaldaren.Design.Shapes.Simple.Arrows.StripedRightArrowShapeRenderer);
            case ShapeRendererType.Trapezoid:
                return typeof(Zaldaren.Design.Shapes.Simple.Basic.TrapezoidShapeRenderer);
            case ShapeRendererType.Triangle:
                return typeof(Zaldaren.Design.Shapes.Simple.Basic.TriangleShapeRenderer);
            case ShapeRendererType.UpArrow:
                return typeof(Zaldaren.Design.Shapes.Simple.Arrows.UpArrowShapeRenderer);
            case ShapeRendererType.UpDownArrow:
                return typeof(Zaldaren.Design.Shapes.Simple.Arrows.UpDownArrowShapeRenderer);
            // Any value without a case throws NotImplementedException, including an integer cast
            // to ShapeRendererType that names no defined member. Adding an enum member without a
            // matching case here makes lookups for it throw at run time, not at compile time.
            default:
                throw new NotImplementedException();
        }
    }
}
