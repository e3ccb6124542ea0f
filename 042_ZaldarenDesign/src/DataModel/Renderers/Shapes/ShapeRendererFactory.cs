/*
 * Maps shape kinds to renderer objects for a given IShape. It can start from a concrete
 * DrawingShapeRendererModel instance or from a ShapeRendererType enum value. The model path wraps
 * an existing model in the renderer class that matches the model's runtime type. The enum path
 * builds a fresh default model and its renderer in one step. Two lookup helpers turn an enum value
 * into just the renderer System.Type or just a new default model, so a caller can pick a model
 * first and hand it to the model-based Create afterwards. Every method is one switch expression
 * with no shared state, so the calls need no particular order.
 */
using Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Arrows;
using Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Basic;
using Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Buttons;
using Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Callouts;
using Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Rectangles;
using Zaldaren.Design.Shapes;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple;
using System;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Arrows;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Button;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Rectangles;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.StarsAndBanners;

namespace Zaldaren.Design.DataModel.Renderers.Shapes
{
    /// <summary>
    /// Holds four parallel switch tables that must be edited together when a shape kind is added:
    /// the model-type table in Create(shape, model), and the enum tables in Create(shape, type),
    /// TypeFromShapeRendererType and ModelFromShapeRendererType. The tables do not cover the same
    /// set. DoubleCornerRectangleShapeRendererModel appears only in the model-type table. None,
    /// Star, Explosion1 and Explosion2 have arms only in ModelFromShapeRendererType. The class has
    /// no fields, so nothing carries over from one call to the next.
    /// </summary>
    internal static class ShapeRendererFactory
    {
        /// <summary>
        /// Chooses a renderer by the runtime class of model and passes that same object, narrowed
        /// to its concrete model type, to the renderer's constructor together with shape. Unlike
        /// the enum-based methods, this one does not throw NotImplementedException for an unknown
        /// kind. A null model, or a model class with no arm, returns null, so callers must check
        /// the result. For example, the StarShapeRendererModel returned by
        /// ModelFromShapeRendererType(ShapeRendererType.Star) matches no arm here and gives null.
        /// </summary>
        public static IShapeRenderer Create(IShape shape, DrawingShapeRendererModel model)
        {
            // Arms are tried from top to bottom, and the first type pattern that matches wins. If
            // one listed model class derives from another, the derived class must sit above its
            // base, because the C# compiler rejects an arm that an earlier arm already covers.
            // Type patterns never match null, so a null model skips every arm and reaches the
            // discard arm. The arm order here differs from the enum tables below; it matters only
            // for that subtype rule, not for which renderer a given model class gets.
            return model switch
            {
                ArcShapeRendererModel arcShapeRendererModel => new ArcShapeRenderer(shape, arcShapeRendererModel),
                BevelShapeRendererModel bevelShapeRendererModel => new BevelShapeRenderer(shape, bevelShapeRendererModel),
                BlockArcShapeRendererModel blockArcShapeRendererModel => new BlockArcShapeRenderer(shape, blockArcShapeRendererModel),
                CanShapeRendererModel canShapeRendererModel => new CanShapeRenderer(shape, canShapeRendererModel),
                CheckBoxShapeRendererModel checkBoxShapeRendererModel => new CheckBoxShapeRenderer(shape, checkBoxShapeRendererModel),
                CheckMarkShapeRendererModel checkMarkShapeRendererModel => new CheckMarkShapeRenderer(shape, checkMarkShapeRendererModel),
                ChevronShapeRendererModel chevronShapeRendererModel => new ChevronShapeRenderer(shape, chevronShapeRendererModel),
                ChordShapeRendererModel chordShapeRendererModel => new ChordShapeRenderer(shape, chordShapeRendererModel),
                CloudCalloutShapeRendererModel cloudCalloutShapeRendererModel => new CloudCalloutShapeRenderer(shape, cloudCalloutShapeRendererModel),
                CrossShapeRendererModel crossShapeRendererModel => new CrossShapeRenderer(shape, crossShapeRendererModel),
                CubeShapeRendererModel cubeShapeRendererModel => new CubeShapeRenderer(shape, cubeShapeRendererModel),
                DiamondShapeRendererModel diamondShapeRendererModel => new DiamondShapeRenderer(shape, diamondShapeRendererModel),
                DiagonalStripeShapeRendererModel diagonalStripeShapeRendererModel => new DiagonalStripeShapeRenderer(shape, diagonalStripeShapeRendererModel),
                RoundDiagonalCornerShapeRendererModel roundDiagonalCornerShapeRendererModel => new RoundDiagonalCornerShapeRenderer(shape, roundDiagonalCornerShapeRendererModel),
                RoundSameSideCornerShapeRendererModel roundSameSideCornerShapeRendererModel => new RoundSameSideCornerShapeRenderer(shape, roundSameSideCornerShapeRendererModel),
                SnipAndRoundSingleCornerShapeRendererModel snipAndRoundSingleCornerShapeRendererModel => new SnipAndRoundSingleCornerShapeRenderer(shape, snipAndRoundSingleCornerShapeRendererModel),
                SnipDiagonalCornerShapeRendererModel snipDiagonalCornerShapeRendererModel => new SnipDiagonalCornerShapeRenderer(shape, snipDiagonalCornerShapeRendererModel),
                SnipSameSideCornerShapeRendererModel snipSameSideCornerShapeRendererModel => new SnipSameSideCornerShapeRenderer(shape, snipSameSideCornerShapeRendererModel),
                DoubleCornerRectangleShapeRendererModel doubleCornerRectangleShapeRendererModel => new DoubleCornerRectangleShapeRenderer(shape, doubleCornerRectangleShapeRendererModel),
                DonutShapeRendererModel donutShapeRendererModel => new DonutShapeRenderer(shape, donutShapeRendererModel),
                DownArrowShapeRendererModel downArrowShapeRendererModel => new DownArrowShapeRenderer(shape, downArrowShapeRendererModel),
                FoldedCornerShapeRendererModel foldedCornerShapeRendererModel => new FoldedCornerShapeRenderer(shape, foldedCornerShapeRendererModel),
                FrameShapeRendererModel frameShapeRendererModel => new FrameShapeRenderer(shape, frameShapeRendererModel),
                HalfFrameShapeRendererModel halfFrameShapeRendererModel => new HalfFrameShapeRenderer(shape, halfFrameShapeRendererModel),
                LeftArrowShapeRendererModel leftArrowShapeRendererModel => new LeftArrowShapeRenderer(shape, leftArrowShapeRendererModel),
                LeftRightArrowShapeRendererModel leftRightArrowShapeRendererModel => new LeftRightArrowShapeRenderer(shape, leftRightArrowShapeRendererModel),
                LegacyOvalCalloutShapeRendererModel legacyOvalCalloutShapeRendererModel => new LegacyOvalCalloutShapeRenderer(shape, legacyOvalCalloutShapeRendererModel),
                LegacyRoundedRectangularCalloutShapeRendererModel legacyRoundedRectangularCalloutShapeRendererModel => new LegacyRoundedRectangularCalloutShapeRenderer(shape, legacyRoundedRectangularCalloutShapeRendererModel),
                LegacyRectangularCalloutShapeRendererModel legacyRectangularCalloutShapeRendererModel => new LegacyRectangularCalloutShapeRenderer(shape, legacyRectangularCalloutShapeRendererModel),
                LightningBoltShapeRendererModel lightningBoltShapeRendererModel => new LightningBoltShapeRenderer(shape, lightningBoltShapeRendererModel),
                LineCallout1AccentBarShapeRendererModel lineCallout1AccentBarShapeRendererModel => new LineCallout1AccentBarShapeRenderer(shape, lineCallout1AccentBarShapeRendererModel),
                LineCallout1BorderAndAccentBarShapeRendererModel lineCallout1BorderAndAccentBarShapeRendererModel => new LineCallout1BorderAndAccentBarShapeRenderer(shape, lineCallout1BorderAndAccentBarShapeRendererModel),
                LineCallout1NoBorderShapeRendererModel lineCallout1NoBorderShapeRendererModel => new LineCallout1NoBorderShapeRenderer(shape, lineCallout1NoBorderShapeRendererModel),
                LineCallout1ShapeRendererModel lineCallout1ShapeRendererModel => new LineCallout1ShapeRenderer(shape, lineCallout1ShapeRendererModel),
                LineCallout2AccentBarShapeRendererModel lineCallout2AccentBarShapeRendererModel => new LineCallout2AccentBarShapeRenderer(shape, lineCallout2AccentBarShapeRendererModel),
                LineCallout2BorderAndAccentBarShapeRendererModel lineCallout2BorderAndAccentBarShapeRendererModel => new LineCallout2BorderAndAccentBarShapeRenderer(shape, lineCallout2BorderAndAccentBarShapeRendererModel),
                LineCallout2NoBorderShapeRendererModel lineCallout2NoBorderShapeRendererModel => new LineCallout2NoBorderShapeRenderer(shape, lineCallout2NoBorderShapeRendererModel),
                LineCallout2ShapeRendererModel lineCallout2ShapeRendererModel => new LineCallout2ShapeRenderer(shape, lineCallout2ShapeRendererModel),
                LineCallout3AccentBarShapeRendererModel lineCallout3AccentBarShapeRendererModel => new LineCallout3AccentBarShapeRenderer(shape, lineCallout3AccentBarShapeRendererModel),
                LineCallout3BorderAndAccentBarShapeRendererModel lineCallout3BorderAndAccentBarShapeRendererModel => new LineCallout3BorderAndAccentBarShapeRenderer(shape, lineCallout3BorderAndAccentBarShapeRendererModel),
                LineCallout3NoBorderShapeRendererModel lineCallout3NoBorderShapeRendererModel => new LineCallout3NoBorderShapeRenderer(shape, lineCallout3NoBorderShapeRendererModel),
                LineCallout3ShapeRendererModel lineCallout3ShapeRendererModel => new LineCallout3ShapeRenderer(shape, lineCallout3ShapeRendererModel),
                LShapeRendererModel lShapeRendererModel => new LShapeRenderer(shape, lShapeRendererModel),
                MoonShapeRendererModel moonShapeRendererModel => new MoonShapeRenderer(shape, moonShapeRendererModel),
                NoSymbolShapeRendererModel noSymbolShapeRendererModel => new NoSymbolShapeRenderer(shape, noSymbolShapeRendererModel),
                NotchedRightArrowShapeRendererModel notchedRightArrowShapeRendererModel => new NotchedRightArrowShapeRenderer(shape, notchedRightArrowShapeRendererModel),
                OvalCalloutShapeRendererModel ovalCalloutShapeRendererModel => new OvalCalloutShapeRenderer(shape, ovalCalloutShapeRendererModel),
                OvalShapeRendererModel ovalShapeRendererModel => new OvalShapeRenderer(shape, ovalShapeRendererModel),
                ParallelogramShapeRendererModel parallelogramShapeRendererModel => new ParallelogramShapeRenderer(shape, parallelogramShapeRendererModel),
                PentagonArrowShapeRendererModel pentagonArrowShapeRendererModel => new PentagonArrowShapeRenderer(shape, pentagonArrowShapeRendererModel),
                PieShapeRendererModel pieShapeRendererModel => new PieShapeRenderer(shape, pieShapeRendererModel),
                PlaqueShapeRendererModel plaqueShapeRendererModel => new PlaqueShapeRenderer(shape, plaqueShapeRendererModel),
                PolygonShapeRendererModel polygonShapeRendererModel => new PolygonShapeRenderer(shape, polygonShapeRendererModel),
                RadioButtonShapeRendererModel radioButtonShapeRendererModel => new RadioButtonShapeRenderer(shape, radioButtonShapeRendererModel),
                RoundedRectangularCalloutShapeRendererModel roundedRectangularCalloutShapeRendererModel => new RoundedRectangularCalloutShapeRenderer(shape, roundedRectangularCalloutShapeRendererModel),
                RectangularCalloutShapeRendererModel rectangularCalloutShapeRendererModel => new RectangularCalloutShapeRenderer(shape, rectangularCalloutShapeRendererModel),
                RightArrowShapeRendererModel rightArrowShapeRendererModel => new RightArrowShapeRenderer(shape, rightArrowShapeRendererModel),
                RightTriangleShapeRendererModel rightTriangleShapeRendererModel => new RightTriangleShapeRenderer(shape, rightTriangleShapeRendererModel),
                RoundedRectangleShapeRendererModel roundedRectangleShapeRendererModel => new RoundedRectangleShapeRenderer(shape, roundedRectangleShapeRendererModel),
                RoundSingleCornerShapeRendererModel roundSingleCornerShapeRendererModel => new RoundSingleCornerShapeRenderer(shape, roundSingleCornerShapeRendererModel),
                SnipSingleCornerShapeRendererModel snipSingleCornerShapeRendererModel => new SnipSingleCornerShapeRenderer(shape, snipSingleCornerShapeRendererModel),
                SmileyFaceShapeRendererModel smileyFaceShapeRendererModel => new SmileyFaceShapeRenderer(shape, smileyFaceShapeRendererModel),
                StripedRightArrowShapeRendererModel stripedRightArrowShapeRendererModel => new StripedRightArrowShapeRenderer(shape, stripedRightArrowShapeRendererModel),
                TrapezoidShapeRendererModel trapezoidShapeRendererModel => new TrapezoidShapeRenderer(shape, trapezoidShapeRendererModel),
                TriangleShapeRendererModel triangleShapeRendererModel => new TriangleShapeRenderer(shape, triangleShapeRendererModel),
                UpArrowShapeRendererModel upArrowShapeRendererModel => new UpArrowShapeRenderer(shape, upArrowShapeRendererModel),
                UpDownArrowShapeRendererModel upDownArrowShapeRendererModel => new UpDownArrowShapeRenderer(shape, upDownArrowShapeRendererModel),
                _ => null
            };
        }

        /// <summary>
        /// Builds a renderer with a fresh model made by each model class's parameterless
        /// constructor, so every call gets its own model object and no two renderers built here
        /// share one. Shape is passed through unchanged. This method accepts the same enum values
        /// as TypeFromShapeRendererType, and for each one it instantiates the class that method
        /// returns. For values it does not list, including ShapeRendererType.None, it throws
        /// NotImplementedException rather than returning null.
        /// </summary>
        public static IShapeRenderer Create(IShape shape, ShapeRendererType shapeRendererType)
        {
            // The discard arm also catches any integer cast to ShapeRendererType that names no
            // declared member, so such values throw too. Worked case: Create(shape,
            // ShapeRendererType.None) throws, whereas Create(shape,
            // ModelFromShapeRendererType(ShapeRendererType.None)) passes a null model to the other
            // overload and returns null. Star, Explosion1 and Explosion2 split the same way: they
            // throw here but give null through the model route.
            return shapeRendererType switch
            {
                ShapeRendererType.Arc => new ArcShapeRenderer(shape, new ArcShapeRendererModel()),
                ShapeRendererType.Bevel => new BevelShapeRenderer(shape, new BevelShapeRendererModel()),
                ShapeRendererType.BlockArc => new BlockArcShapeRenderer(shape, new BlockArcShapeRendererModel()),
                ShapeRendererType.Can => new CanShapeRenderer(shape, new CanShapeRendererModel()),
                ShapeRendererType.CheckBox => new CheckBoxShapeRenderer(shape, new CheckBoxShapeRendererModel()),
                ShapeRendererType.CheckMark => new CheckMarkShapeRenderer(shape, new CheckMarkShapeRendererModel()),
                ShapeRendererType.Chevron => new ChevronShapeRenderer(shape, new ChevronShapeRendererModel()),
                ShapeRendererType.Chord => new ChordShapeRenderer(shape, new ChordShapeRendererModel()),
                ShapeRendererType.CloudCallout => new CloudCalloutShapeRenderer(shape, new CloudCalloutShapeRendererModel()),
                ShapeRendererType.Cross => new CrossShapeRenderer(shape, new CrossShapeRendererModel()),
                ShapeRendererType.Cube => new CubeShapeRenderer(shape, new CubeShapeRendererModel()),
                ShapeRendererType.DiagonalStripe => new DiagonalStripeShapeRenderer(shape, new DiagonalStripeShapeRendererModel()),
                ShapeRendererType.Diamond => new DiamondShapeRenderer(shape, new DiamondShapeRendererModel()),
                ShapeRendererType.Donut => new DonutShapeRenderer(shape, new DonutShapeRendererModel()),
                ShapeRendererType.DownArrow => new DownArrowShapeRenderer(shape, new DownArrowShapeRendererModel()),
                ShapeRendererType.FoldedCorner => new FoldedCornerShapeRenderer(shape, new FoldedCornerShapeRendererModel()),
                ShapeRendererType.Frame => new FrameShapeRenderer(shape, new FrameShapeRendererModel()),
                ShapeRendererType.HalfFrame => new HalfFrameShapeRenderer(shape, new HalfFrameShapeRendererModel()),
                ShapeRendererType.LeftArrow => new LeftArrowShapeRenderer(shape, new LeftArrowShapeRendererModel()),
                ShapeRendererType.LeftRightArrow => new LeftRightArrowShapeRenderer(shape, new LeftRightArrowShapeRendererModel()),
                ShapeRendererType.LegacyOvalCallout => new LegacyOvalCalloutShapeRenderer(shape, new LegacyOvalCalloutShapeRendererModel()),
                ShapeRendererType.LegacyRectangularCallout => new LegacyRectangularCalloutShapeRenderer(shape, new LegacyRectangularCalloutShapeRendererModel()),
                ShapeRendererType.LegacyRoundedRectangularCallout => new LegacyRoundedRectangularCalloutShapeRenderer(shape, new LegacyRoundedRectangularCalloutShapeRendererModel()),
                ShapeRendererType.LightningBolt => new LightningBoltShapeRenderer(shape, new LightningBoltShapeRendererModel()),
                ShapeRendererType.LineCallout1AccentBar => new LineCallout1AccentBarShapeRenderer(shape, new LineCallout1AccentBarShapeRendererModel()),
                ShapeRendererType.LineCallout1BorderAndAccentBar => new LineCallout1BorderAndAccentBarShapeRenderer(shape, new LineCallout1BorderAndAccentBarShapeRendererModel()),
                ShapeRendererType.LineCallout1NoBorder => new LineCallout1NoBorderShapeRenderer(shape, new LineCallout1NoBorderShapeRendererModel()),
                ShapeRendererType.LineCallout1 => new LineCallout1ShapeRenderer(shape, new LineCallout1ShapeRendererModel()),
                ShapeRendererType.LineCallout2AccentBar => new LineCallout2AccentBarShapeRenderer(shape, new LineCallout2AccentBarShapeRendererModel()),
                ShapeRendererType.LineCallout2BorderAndAccentBar => new LineCallout2BorderAndAccentBarShapeRenderer(shape, new LineCallout2BorderAndAccentBarShapeRendererModel()),
                ShapeRendererType.LineCallout2NoBorder => new LineCallout2NoBorderShapeRenderer(shape, new LineCallout2NoBorderShapeRendererModel()),
                ShapeRendererType.LineCallout2 => new LineCallout2ShapeRenderer(shape, new LineCallout2ShapeRendererModel()),
                ShapeRendererType.LineCallout3AccentBar => new LineCallout3AccentBarShapeRenderer(shape, new LineCallout3AccentBarShapeRendererModel()),
                ShapeRendererType.LineCallout3BorderAndAccentBar => new LineCallout3BorderAndAccentBarShapeRenderer(shape, new LineCallout3BorderAndAccentBarShapeRendererModel()),
                ShapeRendererType.LineCallout3NoBorder => new LineCallout3NoBorderShapeRenderer(shape, new LineCallout3NoBorderShapeRendererModel()),
                ShapeRendererType.LineCallout3 => new LineCallout3ShapeRenderer(shape, new LineCallout3ShapeRendererModel()),
                ShapeRendererType.L => new LShapeRenderer(shape, new LShapeRendererModel()),
                ShapeRendererType.Moon => new MoonShapeRenderer(shape, new MoonShapeRendererModel()),
                ShapeRendererType.NoSymbol => new NoSymbolShapeRenderer(shape, new NoSymbolShapeRendererModel()),
                ShapeRendererType.NotchedRightArrow => new NotchedRightArrowShapeRenderer(shape, new NotchedRightArrowShapeRendererModel()),
                ShapeRendererType.OvalCallout => new OvalCalloutShapeRenderer(shape, new OvalCalloutShapeRendererModel()),
                ShapeRendererType.Oval => new OvalShapeRenderer(shape, new OvalShapeRendererModel()),
                ShapeRendererType.Pie => new PieShapeRenderer(shape, new PieShapeRendererModel()),
                ShapeRendererType.Parallelogram => new ParallelogramShapeRenderer(shape, new ParallelogramShapeRendererModel()),
                ShapeRendererType.PentagonArrow => new PentagonArrowShapeRenderer(shape, new PentagonArrowShapeRendererModel()),
                ShapeRendererType.Plaque => new PlaqueShapeRenderer(shape, new PlaqueShapeRendererModel()),
                ShapeRendererType.Polygon => new PolygonShapeRenderer(shape, new PolygonShapeRendererModel()),
                ShapeRendererType.RadioButton => new RadioButtonShapeRenderer(shape, new RadioButtonShapeRendererModel()),
                ShapeRendererType.RectangularCallout => new RectangularCalloutShapeRenderer(shape, new RectangularCalloutShapeRendererModel()),
                ShapeRendererType.RightArrow => new RightArrowShapeRenderer(shape, new RightArrowShapeRendererModel()),
                ShapeRendererType.RightTriangle => new RightTriangleShapeRenderer(shape, new RightTriangleShapeRendererModel()),
                ShapeRendererType.RoundDiagonalCorner => new RoundDiagonalCornerShapeRenderer(shape, new RoundDiagonalCornerShapeRendererModel()),
                ShapeRendererType.RoundedRectangle => new RoundedRectangleShapeRenderer(shape, new RoundedRectangleShapeRendererModel()),
                ShapeRendererType.RoundedRectangularCallout => new RoundedRectangularCalloutShapeRenderer(shape, new RoundedRectangularCalloutShapeRendererModel()),
                ShapeRendererType.RoundSameSideCorner => new RoundSameSideCornerShapeRenderer(shape, new RoundSameSideCornerShapeRendererModel()),
                ShapeRendererType.RoundSingleCorner => new RoundSingleCornerShapeRenderer(shape, new RoundSingleCornerShapeRendererModel()),
                ShapeRendererType.SmileyFace => new SmileyFaceShapeRenderer(shape, new SmileyFaceShapeRendererModel()),
                ShapeRendererType.SnipAndRoundSingleCorner => new SnipAndRoundSingleCornerShapeRenderer(shape, new SnipAndRoundSingleCornerShapeRendererModel()),
                ShapeRendererType.SnipDiagonalCorner => new SnipDiagonalCornerShapeRenderer(shape, new SnipDiagonalCornerShapeRendererModel()),
                ShapeRendererType.SnipSameSideCorner => new SnipSameSideCornerShapeRenderer(shape, new SnipSameSideCornerShapeRendererModel()),
                ShapeRendererType.SnipSingleCorner => new SnipSingleCornerShapeRenderer(shape, new SnipSingleCornerShapeRendererModel()),
                ShapeRendererType.StripedRightArrow => new StripedRightArrowShapeRenderer(shape, new StripedRightArrowShapeRendererModel()),
                ShapeRendererType.Trapezoid => new TrapezoidShapeRenderer(shape, new TrapezoidShapeRendererModel()),
                ShapeRendererType.Triangle => new TriangleShapeRenderer(shape, new TriangleShapeRendererModel()),
                ShapeRendererType.UpArrow => new UpArrowShapeRenderer(shape, new UpArrowShapeRendererModel()),
                ShapeRendererType.UpDownArrow => new UpDownArrowShapeRenderer(shape, new UpDownArrowShapeRendererModel()),
                _ => throw new NotImplementedException()
            };
        }

        /// <summary>
        /// Returns the renderer class for an enum value without creating a renderer or a model, so
        /// no shape is needed. It lists the same enum values as Create(shape, type) and maps each
        /// one to the class that method instantiates. A renderer r made by Create(shape, t)
        /// therefore satisfies r.GetType() == TypeFromShapeRendererType(t). Values outside the
        /// list, None included, throw NotImplementedException.
        /// </summary>
        public static Type TypeFromShapeRendererType(ShapeRendererType shapeRendererType)
        {
            // When a shape kind is added to or removed from Create(shape, type), the same change
            // is needed here, or the two methods disagree: a value would throw here while building
            // a renderer there, or the reverse. Star, Explosion1 and Explosion2 are not listed
            // here. ModelFromShapeRendererType accepts them, but here they reach the throwing
            // discard arm.
            return shapeRendererType switch
            {
                ShapeRendererType.Arc => typeof(ArcShapeRenderer),
                ShapeRendererType.Bevel => typeof(BevelShapeRenderer),
                ShapeRendererType.BlockArc => typeof(BlockArcShapeRenderer),
                ShapeRendererType.Can => typeof(CanShapeRenderer),
                ShapeRendererType.CheckBox => typeof(CheckBoxShapeRenderer),
                ShapeRendererType.CheckMark => typeof(CheckMarkShapeRenderer),
                ShapeRendererType.Chevron => typeof(ChevronShapeRenderer),
                ShapeRendererType.Chord => typeof(ChordShapeRenderer),
                ShapeRendererType.CloudCallout => typeof(CloudCalloutShapeRenderer),
                ShapeRendererType.Cross => typeof(CrossShapeRenderer),
                ShapeRendererType.Cube => typeof(CubeShapeRenderer),
                ShapeRendererType.DiagonalStripe => typeof(DiagonalStripeShapeRenderer),
                ShapeRendererType.Diamond => typeof(DiamondShapeRenderer),
                ShapeRendererType.Donut => typeof(DonutShapeRenderer),
                ShapeRendererType.DownArrow => typeof(DownArrowShapeRenderer),
                ShapeRendererType.FoldedCorner => typeof(FoldedCornerShapeRenderer),
                ShapeRendererType.Frame => typeof(FrameShapeRenderer),
                ShapeRendererType.HalfFrame => typeof(HalfFrameShapeRenderer),
                ShapeRendererType.LeftArrow => typeof(LeftArrowShapeRenderer),
                ShapeRendererType.LeftRightArrow => typeof(LeftRightArrowShapeRenderer),
                ShapeRendererType.LegacyOvalCallout => typeof(LegacyOvalCalloutShapeRenderer),
                ShapeRendererType.LegacyRectangularCallout => typeof(LegacyRectangularCalloutShapeRenderer),
                ShapeRendererType.LegacyRoundedRectangularCallout => typeof(LegacyRoundedRectangularCalloutShapeRenderer),
                ShapeRendererType.LightningBolt => typeof(LightningBoltShapeRenderer),
                ShapeRendererType.LineCallout1AccentBar => typeof(LineCallout1AccentBarShapeRenderer),
                ShapeRendererType.LineCallout1BorderAndAccentBar => typeof(LineCallout1BorderAndAccentBarShapeRenderer),
                ShapeRendererType.LineCallout1NoBorder => typeof(LineCallout1NoBorderShapeRenderer),
                ShapeRendererType.LineCallout1 => typeof(LineCallout1ShapeRenderer),
                ShapeRendererType.LineCallout2AccentBar => typeof(LineCallout2AccentBarShapeRenderer),
                ShapeRendererType.LineCallout2BorderAndAccentBar => typeof(LineCallout2BorderAndAccentBarShapeRenderer),
                ShapeRendererType.LineCallout2NoBorder => typeof(LineCallout2NoBorderShapeRenderer),
                ShapeRendererType.LineCallout2 => typeof(LineCallout2ShapeRenderer),
                ShapeRendererType.LineCallout3AccentBar => typeof(LineCallout3AccentBarShapeRenderer),
                ShapeRendererType.LineCallout3BorderAndAccentBar => typeof(LineCallout3BorderAndAccentBarShapeRenderer),
                ShapeRendererType.LineCallout3NoBorder => typeof(LineCallout3NoBorderShapeRenderer),
                ShapeRendererType.LineCallout3 => typeof(LineCallout3ShapeRenderer),
                ShapeRendererType.L => typeof(LShapeRenderer),
                ShapeRendererType.Moon => typeof(MoonShapeRenderer),
                ShapeRendererType.NoSymbol => typeof(NoSymbolShapeRenderer),
                ShapeRendererType.NotchedRightArrow => typeof(NotchedRightArrowShapeRenderer),
                ShapeRendererType.OvalCallout => typeof(OvalCalloutShapeRenderer),
                ShapeRendererType.Oval => typeof(OvalShapeRenderer),
                ShapeRendererType.Pie => typeof(PieShapeRenderer),
                ShapeRendererType.Parallelogram => typeof(ParallelogramShapeRenderer),
                ShapeRendererType.PentagonArrow => typeof(PentagonArrowShapeRenderer),
                ShapeRendererType.Plaque => typeof(PlaqueShapeRenderer),
                ShapeRendererType.Polygon => typeof(PolygonShapeRenderer),
                ShapeRendererType.RadioButton => typeof(RadioButtonShapeRenderer),
                ShapeRendererType.RectangularCallout => typeof(RectangularCalloutShapeRenderer),
                ShapeRendererType.RightArrow => typeof(RightArrowShapeRenderer),
                ShapeRendererType.RightTriangle => typeof(RightTriangleShapeRenderer),
                ShapeRendererType.RoundDiagonalCorner => typeof(RoundDiagonalCornerShapeRenderer),
                ShapeRendererType.RoundedRectangle => typeof(RoundedRectangleShapeRenderer),
                ShapeRendererType.RoundedRectangularCallout => typeof(RoundedRectangularCalloutShapeRenderer),
                ShapeRendererType.RoundSameSideCorner => typeof(RoundSameSideCornerShapeRenderer),
                ShapeRendererType.RoundSingleCorner => typeof(RoundSingleCornerShapeRenderer),
                ShapeRendererType.SmileyFace => typeof(SmileyFaceShapeRenderer),
                ShapeRendererType.SnipAndRoundSingleCorner => typeof(SnipAndRoundSingleCornerShapeRenderer),
                ShapeRendererType.SnipDiagonalCorner => typeof(SnipDiagonalCornerShapeRenderer),
                ShapeRendererType.SnipSameSideCorner => typeof(SnipSameSideCornerShapeRenderer),
                ShapeRendererType.SnipSingleCorner => typeof(SnipSingleCornerShapeRenderer),
                ShapeRendererType.StripedRightArrow => typeof(StripedRightArrowShapeRenderer),
                ShapeRendererType.Trapezoid => typeof(TrapezoidShapeRenderer),
                ShapeRendererType.Triangle => typeof(TriangleShapeRenderer),
                ShapeRendererType.UpArrow => typeof(UpArrowShapeRenderer),
                ShapeRendererType.UpDownArrow => typeof(UpDownArrowShapeRenderer),
                _ => throw new NotImplementedException()
            };
        }

        /// <summary>
        /// Creates only the default model for an enum value, leaving the renderer to be built later
        /// by passing the model to Create(shape, model). It is the widest of the enum tables:
        /// besides the values the other two accept, it maps None to null and also builds
        /// StarShapeRendererModel, Explosion1ShapeRendererModel and Explosion2ShapeRendererModel.
        /// Each non-null result is a new object, so two calls with the same value never return the
        /// same instance. A null result means None and must be handled before use.
        /// </summary>
        public static DrawingShapeRendererModel ModelFromShapeRendererType(ShapeRendererType shapeRendererType)
        {
            // None is matched explicitly and returns null instead of throwing, unlike in the other
            // two enum switches. Only values with no arm at all, such as undeclared integers cast
            // to the enum, throw NotImplementedException. A model obtained here for Star,
            // Explosion1 or Explosion2 has no arm in Create(shape, model), which returns null for
            // it. A caller that chains the two methods therefore gets a renderer only for the
            // kinds both tables list.
            return shapeRendererType switch
            {
                ShapeRendererType.None => null,
                ShapeRendererType.Arc => new ArcShapeRendererModel(),
                ShapeRendererType.Bevel => new BevelShapeRendererModel(),
                ShapeRendererType.BlockArc => new BlockArcShapeRendererModel(),
                ShapeRendererType.Can => new CanShapeRendererModel(),
                ShapeRendererType.CheckBox => new CheckBoxShapeRendererModel(),
                ShapeRendererType.CheckMark => new CheckMarkShapeRendererModel(),
                ShapeRendererType.Chevron => new ChevronShapeRendererModel(),
                ShapeRendererType.Chord => new ChordShapeRendererModel(),
                ShapeRendererType.CloudCallout => new CloudCalloutShapeRendererModel(),
                ShapeRendererType.Cross => new CrossShapeRendererModel(),
                ShapeRendererType.Cube => new CubeShapeRendererModel(),
                ShapeRendererType.DiagonalStripe => new DiagonalStripeShapeRendererModel(),
                ShapeRendererType.Diamond => new DiamondShapeRendererModel(),
                ShapeRendererType.Donut => new DonutShapeRendererModel(),
                ShapeRendererType.DownArrow => new DownArrowShapeRendererModel(),
                ShapeRendererType.Explosion1 => new Explosion1ShapeRendererModel(),
                ShapeRendererType.Explosion2 => new Explosion2ShapeRendererModel(),
                ShapeRendererType.FoldedCorner => new FoldedCornerShapeRendererModel(),
                ShapeRendererType.Frame => new FrameShapeRendererModel(),
                ShapeRendererType.HalfFrame => new HalfFrameShapeRendererModel(),
                ShapeRendererType.LeftArrow => new LeftArrowShapeRendererModel(),
                ShapeRendererType.LeftRightArrow => new LeftRightArrowShapeRendererModel(),
                ShapeRendererType.LegacyOvalCallout => new LegacyOvalCalloutShapeRendererModel(),
                ShapeRendererType.LegacyRectangularCallout => new LegacyRectangularCalloutShapeRendererModel(),
                ShapeRendererType.LegacyRoundedRectangularCallout => new LegacyRoundedRectangularCalloutShapeRendererModel(),
                ShapeRendererType.LightningBolt => new LightningBoltShapeRendererModel(),
                ShapeRendererType.LineCallout1AccentBar => new LineCallout1AccentBarShapeRendererModel(),
                ShapeRendererType.LineCallout1BorderAndAccentBar => new LineCallout1BorderAndAccentBarShapeRendererModel(),
                ShapeRendererType.LineCallout1NoBorder => new LineCallout1NoBorderShapeRendererModel(),
                ShapeRendererType.LineCallout1 => new LineCallout1ShapeRendererModel(),
                ShapeRendererType.LineCallout2AccentBar => new LineCallout2AccentBarShapeRendererModel(),
                ShapeRendererType.LineCallout2BorderAndAccentBar => new LineCallout2BorderAndAccentBarShapeRendererModel(),
                ShapeRendererType.LineCallout2NoBorder => new LineCallout2NoBorderShapeRendererModel(),
                ShapeRendererType.LineCallout2 => new LineCallout2ShapeRendererModel(),
                ShapeRendererType.LineCallout3AccentBar => new LineCallout3AccentBarShapeRendererModel(),
                ShapeRendererType.LineCallout3BorderAndAccentBar => new LineCallout3BorderAndAccentBarShapeRendererModel(),
                ShapeRendererType.LineCallout3NoBorder => new LineCallout3NoBorderShapeRendererModel(),
                ShapeRendererType.LineCallout3 => new LineCallout3ShapeRendererModel(),
                ShapeRendererType.L => new LShapeRendererModel(),
                ShapeRendererType.Moon => new MoonShapeRendererModel(),
                ShapeRendererType.NoSymbol => new NoSymbolShapeRendererModel(),
                ShapeRendererType.NotchedRightArrow => new NotchedRightArrowShapeRendererModel(),
                ShapeRendererType.OvalCallout => new OvalCalloutShapeRendererModel(),
                ShapeRendererType.Oval => new OvalShapeRendererModel(),
                ShapeRendererType.Pie => new PieShapeRendererModel(),
                ShapeRendererType.Parallelogram => new ParallelogramShapeRendererModel(),
                ShapeRendererType.PentagonArrow => new PentagonArrowShapeRendererModel(),
                ShapeRendererType.Plaque => new PlaqueShapeRendererModel(),
                ShapeRendererType.Polygon => new PolygonShapeRendererModel(),
                ShapeRendererType.RadioButton => new RadioButtonShapeRendererModel(),
                ShapeRendererType.RectangularCallout => new RectangularCalloutShapeRendererModel(),
                ShapeRendererType.RightArrow => new RightArrowShapeRendererModel(),
                ShapeRendererType.RightTriangle => new RightTriangleShapeRendererModel(),
                ShapeRendererType.RoundDiagonalCorner => new RoundDiagonalCornerShapeRendererModel(),
                ShapeRendererType.RoundedRectangle => new RoundedRectangleShapeRendererModel(),
                ShapeRendererType.RoundedRectangularCallout => new RoundedRectangularCalloutShapeRendererModel(),
                ShapeRendererType.RoundSameSideCorner => new RoundSameSideCornerShapeRendererModel(),
                ShapeRendererType.RoundSingleCorner => new RoundSingleCornerShapeRendererModel(),
                ShapeRendererType.SmileyFace => new SmileyFaceShapeRendererModel(),
                ShapeRendererType.SnipAndRoundSingleCorner => new SnipAndRoundSingleCornerShapeRendererModel(),
                ShapeRendererType.SnipDiagonalCorner => new SnipDiagonalCornerShapeRendererModel(),
                ShapeRendererType.SnipSameSideCorner => new SnipSameSideCornerShapeRendererModel(),
                ShapeRendererType.SnipSingleCorner => new SnipSingleCornerShapeRendererModel(),
                ShapeRendererType.Star => new StarShapeRendererModel(),
                ShapeRendererType.StripedRightArrow => new StripedRightArrowShapeRendererModel(),
                ShapeRendererType.Trapezoid => new TrapezoidShapeRendererModel(),
                ShapeRendererType.Triangle => new TriangleShapeRendererModel(),
                ShapeRendererType.UpArrow => new UpArrowShapeRendererModel(),
                ShapeRendererType.UpDownArrow => new UpDownArrowShapeRendererModel(),
                _ => throw new NotImplementedException()
            };
        }
    }
}
