/*
 * Builds shape objects for the design model in three ways: from an interface type through a fixed
 * interface-to-class table, from a renderer's runtime type through a renderer-to-shape table, and
 * from a serialized XML element whose local name picks the class to construct. Apart from the bare
 * Create(Type), every programmatic overload ends in Initialize, which runs the caller's setup
 * inside a history-suspended batch operation with layout suspended and then marks the shape
 * initialized. Slide-bound overloads attach the shape to the slide before the caller's action
 * runs. XML creation needs a serialization context and returns null for unknown element names or
 * shapes that fail their own state check. The two lookup tables and the logger are built on first
 * use and then shared by all callers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Linq;

using Autofac;

using Zaldaren.Collections;
using Zaldaren.Design.Characters;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.AiAvatars;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Shapes.MathEquations;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Design.Shapes.Simple.Arrows;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Design.Shapes.Simple.Callouts;
using Zaldaren.Design.Shapes.Simple.Equation;
using Zaldaren.Design.Shapes.Simple.Imported;
using Zaldaren.Design.Shapes.Simple.Lines;
using Zaldaren.Design.Shapes.Simple.Rectangles;
using Zaldaren.Design.Shapes.Simple.StarsAndBanners;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Package;
using Zaldaren.Runtime.Serialization;


namespace Zaldaren.Design
{
    /// <summary>
    /// Stateless apart from three lazily filled static caches: the interface map, the renderer map
    /// and the logger.
    /// </summary>
    public static class ShapeFactory
    {
        /// <summary>
        /// Maps an abstraction to the concrete class that CreateShape&lt;T&gt; instantiates.
        /// Because the dictionary itself is returned, entries a caller adds here are seen by later
        /// CreateShape calls.
        /// </summary>
        public static Dictionary<Type, Type> ShapeMap
        {
            get
            {
                // The backing field shapeMap is declared further down; ??= fills it only on the
                // first read, so every later read returns the same instance.
                return shapeMap ??= new Dictionary<Type, Type>
                {
                    { typeof(ITextBox), typeof(TextBox) },
                    { typeof(IPictureShape), typeof(Picture) },
                    { typeof(Zaldaren.Design.Shapes.Controls.IVideoShape), typeof(Zaldaren.Design.Shapes.Controls.Video) },
                    { typeof(IMarkerShape), typeof(MarkerShape) },
                    { typeof(IMarkerTextBox), typeof(MarkerTextBox) },
                    { typeof(IMarkerPanel), typeof(MarkerPanel) },
                    { typeof(IMarkerPicture), typeof(MarkerPicture) },
                    { typeof(IMarkerVideo), typeof(MarkerVideo) },
                    { typeof(IVectorGraphicShape), typeof(VectorGraphic) },
                    { typeof(IArcMotionPath), typeof(ArcMotionPath) },
                    { typeof(ICustomMotionPath), typeof(CustomMotionPath) },
                    { typeof(ILineMotionPath), typeof(LineMotionPath) },
                    { typeof(IShapeMotionPath), typeof(ShapeMotionPath) },
                    { typeof(ITurnMotionPath), typeof(TurnMotionPath) },
                    { typeof(IWebObjectShape), typeof(WebObjectShape) },
                    { typeof(ITextToSpeechSoundShape), typeof(TextToSpeechSound) },
                    { typeof(IThreeSixtyDegreeImageShape), typeof(ThreeSixtyDegreeImage) },
                    { typeof(IThreeSixtyDegreeMediaMarker), typeof(ThreeSixtyDegreeMediaMarker) },
                    { typeof(IThreeSixtyDegreeMediaPanelButton), typeof(ThreeSixtyDegreeMediaPanelButton) },
                    { typeof(IMathEquation), typeof(MathEquation) }
                };
            }
        }


        /// <summary>
        /// Cached logger; stays null until the first XML shape is rejected.
        /// </summary>
        private static Serilog.ILogger logger;

        /// <summary>
        /// Resolved from the application container on first use and tagged with ShapeFactory as its
        /// source context, so the container must already be built before an invalid shape is
        /// loaded.
        /// </summary>
        private static Serilog.ILogger Logger
        {
            get { return logger ??= Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<Serilog.ILogger>().ForContext(typeof(ShapeFactory)); }
        }

        /// <summary>
        /// Looks up typeof(T) in ShapeMap, creates the mapped class through its parameterless
        /// constructor and runs the caller's action inside Initialize. For example, T = ITextBox
        /// yields a new TextBox, and the action receives it cast back to ITextBox.
        /// </summary>
        public static T CreateShape<T>(Action<T> initializeAction) where T : class, IShape
        {
            if (ShapeMap.TryGetValue(typeof(T), out var shapeType))
            {
                // The typed action is wrapped into an Action<IShape> so the shared IShape path can
                // run it; the wrapper casts each shape back to T.
                return Create<IShape>((IShape)Activator.CreateInstance(shapeType),
                    shape => initializeAction((T)shape)) as T;
            }

            // Reached for any T that is not a key in ShapeMap, including concrete classes such as
            // TextBox itself, since only interfaces are listed.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Same lookup as the overload above, with an action that only attaches the new shape to
        /// the slide; no further setup runs.
        /// </summary>
        public static T CreateShape<T>(ISlideBase slide) where T : class, IShape
        {
            return CreateShape<T>((shape => ((IShape) shape).Initialize(slide)));
        }

        /// <summary>
        /// The new() constraint lets the shape come from T's public parameterless constructor;
        /// setup then runs through Initialize against the current project.
        /// </summary>
        public static T Create<T>(Action<T> initializeAction) where T : class, IShape, new()
        {
            return Create(new T(), initializeAction);
        }

        /// <summary>
        /// Uses an existing instance; the batch operation is opened on ProjectProvider.Current
        /// through the two-argument Initialize.
        /// </summary>
        public static T Create<T>(T shape, Action<T> initializeAction) where T : class, IShape
        {
            return Initialize(shape, initializeAction);
        }

        /// <summary>
        /// Like the overload above, but the batch operation is opened on the given project instead
        /// of the current one.
        /// </summary>
        public static T Create<T>(T shape, IProject batchOperationProject, Action<T> initializeAction) where T : class, IShape
        {
            return Initialize(shape, batchOperationProject, initializeAction);
        }

        /// <summary>
        /// Builds a new T and hands it to the instance-and-slide overload, so the slide is attached
        /// before the optional action runs.
        /// </summary>
        public static T Create<T>(ISlideBase slide, Action<T> initializeAction = null) where T : class, IShape, new()
        {
            return Create(new T(), slide, initializeAction);
        }

        /// <summary>
        /// As the previous overload, with the batch operation bound to an explicit project.
        /// </summary>
        public static T Create<T>(ISlideBase slide, IProject batchOperationProject, Action<T> initializeAction = null)
            where T : class, IShape, new()
        {
            return Create(new T(), slide, batchOperationProject, initializeAction);
        }

        /// <summary>
        /// The wrapper runs inside Initialize, so both the slide attach and the caller's action
        /// happen with layout suspended and history paused.
        /// </summary>
        public static T Create<T>(T shape, ISlideBase slide, Action<T> initializeAction = null) where T : class, IShape
        {
            return Create(shape, newShape =>
                                    {
                                        // Runs first so that the caller's action sees a shape
                                        // already attached to the slide.
                                        newShape.Initialize(slide);
                                        // Optional; a null action leaves only the slide attach,
                                        // and the shape is still marked initialized.
                                        initializeAction?.Invoke(newShape);
                                    });
        }

        /// <summary>
        /// Same order as the overload above, slide attach then optional action, but inside a batch
        /// operation on the supplied project.
        /// </summary>
        public static T Create<T>(T shape, ISlideBase slide, IProject batchOperationProject,Action<T> initializeAction = null) where T : class, IShape
        {
            return Initialize(shape, batchOperationProject, newShape =>
                                    {
                                        newShape.Initialize(slide);
                                        initializeAction?.Invoke(newShape);
                                    });
        }

        /// <summary>
        /// Runtime-type form of Create: the instance comes from the reflection-based Create(Type),
        /// then the action runs inside Initialize; the same object is returned.
        /// </summary>
        public static IShape Create(Type shapeType, Action<IShape> initializeAction)
        {
            var shape = Create(shapeType);
            Initialize(shape, initializeAction);
            return shape;
        }

        /// <summary>
        /// Unlike the generic slide overloads, the slide attach here happens before Initialize, so
        /// it runs outside the batch operation and without suspended layout; only the optional
        /// action runs inside them.
        /// </summary>
        public static IShape Create(Type shapeType, ISlideBase slide, Action<IShape> initializeAction = null)
        {
            var shape = Create(shapeType);
            shape.Initialize(slide);
            Initialize(shape, initializeAction);
            return shape;
        }

        /// <summary>
        /// Calls the type's parameterless constructor, public or not, through InvokeMember with
        /// CreateInstance. A type that does not implement IShape fails at the cast. No Initialize
        /// step runs, so IsInitialized keeps whatever the constructor set.
        /// </summary>
        public static IShape Create(Type shapeType)
        {
            return (IShape)shapeType.InvokeMember(null, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic| BindingFlags.CreateInstance, null, null, null);
        }

    /// <summary>
    /// Renderer-to-shape table, filled on the first BasicShapeFromRenderer call and reused
    /// afterwards.
    /// </summary>
    static Dictionary<Type, Type> rendererAndShapeTypesDictionary = null;

        /// <summary>
        /// Rebuilds a basic shape from its renderer: the renderer's exact runtime type selects the
        /// shape class, which is created on the slide. A subclass of a listed renderer does not
        /// match and falls through to the TextBox default.
        /// </summary>
        public static IShape BasicShapeFromRenderer(IShapeRenderer renderer, ISlideBase slide)
        {
            rendererAndShapeTypesDictionary ??= new Dictionary<Type, Type>
           {
               {typeof(ArcShapeRenderer), typeof(ArcShape)},
               {typeof(BevelShapeRenderer), typeof(BevelShape)},
               {typeof(BlockArcShapeRenderer), typeof(BlockArcShape)},
               {typeof(CanShapeRenderer), typeof(CanShape)},
               {typeof(CheckMarkShapeRenderer), typeof(CheckMarkShape)},
               {typeof(ChevronShapeRenderer), typeof(ChevronShape)},
               {typeof(ChordShapeRenderer), typeof(ChordShape)},
               {typeof(CrossShapeRenderer), typeof(CrossShape)},
               {typeof(CubeShapeRenderer), typeof(CubeShape)},
               {typeof(DiagonalStripeShapeRenderer), typeof(DiagonalStripeShape)},
               {typeof(DiamondShapeRenderer), typeof(DiamondShape)},
               {typeof(DivisionShapeRenderer), typeof(DivisionShape)},
               {typeof(DonutShapeRenderer), typeof(DonutShape)},
               {typeof(DownArrowShapeRenderer), typeof(DownArrowShape)},
               {typeof(EqualShapeRenderer), typeof(EqualShape)},
               {typeof(Explosion1ShapeRenderer), typeof(Explosion1Shape)},
               {typeof(Explosion2ShapeRenderer), typeof(Explosion2Shape)},
               {typeof(FoldedCornerShapeRenderer), typeof(FoldedCornerShape)},
               {typeof(FrameShapeRenderer), typeof(FrameShape)},
               {typeof(HalfFrameShapeRenderer), typeof(HalfFrameShape)},
               {typeof(LeftArrowShapeRenderer), typeof(LeftArrowShape)},
               {typeof(LeftRightArrowShapeRenderer), typeof(LeftRightArrowShape)},
               {typeof(LegacyOvalCalloutShapeRenderer), typeof(LegacyOvalCalloutShape)},
               {typeof(LegacyRectangularCalloutShapeRenderer), typeof(LegacyRectangularCalloutShape)},
               {typeof(LegacyRoundedRectangularCalloutShapeRenderer), typeof(LegacyRoundedRectangularCalloutShape)},
               {typeof(LightningBoltShapeRenderer), typeof(LightningBoltShape)},
               {typeof(LineCallout1AccentBarShapeRenderer), typeof(LineCallout1AccentBarShape)},
               {typeof(LineCallout1BorderAndAccentBarShapeRenderer), typeof(LineCallout1BorderAndAccentBarShape)},
               {typeof(LineCallout1NoBorderShapeRenderer), typeof(LineCallout1NoBorderShape)},
               {typeof(LineCallout1ShapeRenderer), typeof(LineCallout1Shape)},
               {typeof(LineCallout2AccentBarShapeRenderer), typeof(LineCallout2AccentBarShape)},
               {typeof(LineCallout2BorderAndAccentBarShapeRenderer), typeof(LineCallout2BorderAndAccentBarShape)},
               {typeof(LineCallout2NoBorderShapeRenderer), typeof(LineCallout2NoBorderShape)},
               {typeof(LineCallout2ShapeRenderer), typeof(LineCallout2Shape)},
               {typeof(LineCallout3AccentBarShapeRenderer), typeof(LineCallout3AccentBarShape)},
               {typeof(LineCallout3BorderAndAccentBarShapeRenderer), typeof(LineCallout3BorderAndAccentBarShape)},
               {typeof(LineCallout3NoBorderShapeRenderer), typeof(LineCallout3NoBorderShape)},
               {typeof(LineCallout3ShapeRenderer), typeof(LineCallout3Shape)},
               {typeof(LShapeRenderer), typeof(LShape)},
               {typeof(MinusShapeRenderer), typeof(MinusShape)},
               {typeof(MoonShapeRenderer), typeof(MoonShape)},
               {typeof(MultiplyShapeRenderer), typeof(MultiplyShape)},
               {typeof(NoSymbolShapeRenderer), typeof(NoSymbolShape)},
               {typeof(NotchedRightArrowShapeRenderer), typeof(NotchedRightArrowShape)},
               {typeof(NotEqualShapeRenderer), typeof(NotEqualShape)},
               {typeof(OvalShapeRenderer), typeof(OvalShape)},
               {typeof(ParallelogramShapeRenderer), typeof(ParallelogramShape)},
               {typeof(PentagonArrowShapeRenderer), typeof(PentagonArrowShape)},
               {typeof(PieShapeRenderer), typeof(PieShape)},
               {typeof(PlaqueShapeRenderer), typeof(PlaqueShape)},
               {typeof(PlusShapeRenderer), typeof(PlusShape)},
               {typeof(PolygonShapeRenderer), typeof(PolygonShape)},
               {typeof(RightArrowShapeRenderer), typeof(RightArrowShape)},
               {typeof(RightTriangleShapeRenderer), typeof(RightTriangleShape)},
               {typeof(RoundDiagonalCornerShapeRenderer), typeof(RoundDiagonalCornerShape)},
               {typeof(RoundedRectangleShapeRenderer), typeof(RoundedRectangleShape)},
               {typeof(RoundSameSideCornerShapeRenderer), typeof(RoundSameSideCornerShape)},
               {typeof(RoundSingleCornerShapeRenderer), typeof(RoundSingleCornerShape)},
               {typeof(SmileyFaceShapeRenderer), typeof(SmileyFaceShape)},
               {typeof(SnipAndRoundSingleCornerShapeRenderer), typeof(SnipAndRoundSingleCornerShape)},
               {typeof(SnipDiagonalCornerShapeRenderer), typeof(SnipDiagonalCornerShape)},
               {typeof(SnipSameSideCornerShapeRenderer), typeof(SnipSameSideCornerShape)},
               {typeof(SnipSingleCornerShapeRenderer), typeof(SnipSingleCornerShape)},
               {typeof(StarShapeRenderer), typeof(StarShape)},
               {typeof(StripedRightArrowShapeRenderer), typeof(StripedRightArrowShape)},
               {typeof(TrapezoidShapeRenderer), typeof(TrapezoidShape)},
               {typeof(TriangleShapeRenderer), typeof(TriangleShape)},
               {typeof(UpArrowShapeRenderer), typeof(UpArrowShape)},
               {typeof(UpDownArrowShapeRenderer), typeof(UpDownArrowShape)}
           };

            // A null renderer or an unlisted renderer type skips this block and yields a plain
            // TextBox.
            if (renderer != null && rendererAndShapeTypesDictionary.TryGetValue(renderer.GetType(), out var shapeType))
            {
                Action<IShape> action = null;
                // Star renderers carry a point count that the generic path would not carry over,
                // so an extra action passes it on.
                if (renderer is IStarShapeRenderer starRenderer)
                {
                    // Runs after Create(Type, slide, action) has already called Initialize(slide),
                    // so the star is set up a second time with its points. The as-cast makes the
                    // action do nothing if the created shape is not a StarShape.
                    action = shape =>
                    {
                        (shape as StarShape)?.Initialize(slide, starRenderer.Points);
                    };
                }
                // For every listed renderer other than a star the action stays null, so only the
                // slide attach and the IsInitialized flag apply.
                return ShapeFactory.Create(shapeType, slide, action);
            }
            // Default for unknown or missing renderers: an empty TextBox on the same slide, with
            // no caller action.
            return ShapeFactory.Create(typeof(TextBox), slide);
        }

        /// <summary>
        /// Backing field for ShapeMap; null until the property's first read.
        /// </summary>
        static Dictionary<Type, Type> shapeMap;

        /// <summary>
        /// Convenience form that opens the batch operation on ProjectProvider.Current.
        /// </summary>
        internal static T Initialize<T>(T shape, Action<T> initializeAction) where T : IShape
        {
            return Initialize(shape, ProjectProvider.Current, initializeAction);
        }

        /// <summary>
        /// Common end point of the creation overloads. The batch operation is opened with history
        /// suspended, so setup changes are not recorded as separate steps, and layout stays
        /// suspended while the action runs.
        /// </summary>
        internal static T Initialize<T>(T shape, IProject batchOperationProject, Action<T> initializeAction) where T : IShape
        {
            using (new BatchOperation("ShapeFactory.Initialize", batchOperationProject, suspendHistory: true, caller: "Initialize"))
            {
                // Paired with the ResumeLayout in the finally block, so layout is resumed even
                // when the action throws.
                shape.SuspendLayout();
                try
                {
                    // A null action is allowed; the shape is then only marked initialized.
                    initializeAction?.Invoke(shape);
                }
                finally
                {
                    // Passes false when resuming layout.
                    shape.ResumeLayout(false);
                }
                // Set only if the action returned normally; when it throws, the exception leaves
                // the using block, the batch operation is disposed and the flag is not set.
                shape.IsInitialized = true;
            }

            return shape;
        }

        
        /// <summary>
        /// Prefers the shared Instances.XContext; when there is none, a temporary empty streaming
        /// context is created and disposed once the shape has been built.
        /// </summary>
        static IShape Create(XElement xelement)
        {
            if (Zaldaren.Instances.XContext is not null)
            {
                return Create(xelement, Zaldaren.Instances.XContext);
            }
            else
            {
                // The using block keeps the temporary context alive only until the shape's
                // constructor and validation have finished.
                using (IXContext context = new Zaldaren.Design.Document.EmptyStreamingContext(false))
                {
                    return Create(xelement, context);
                }
            }
        }

        /// <summary>
        /// Builds a shape from one serialized element. A null context is replaced by a temporary
        /// one, and the method calls itself again, so the second call takes the non-null path.
        /// </summary>
        internal static IShape Create(XElement xelement, IXContext context)
        {
            if (context is null)
            {
                using (context = new Zaldaren.Design.Document.EmptyStreamingContext(false))
                {
                    return Create(xelement, context);
                }
            }

            // Matches only the element's local name, ignoring any namespace, with exact,
            // case-sensitive strings. For example, "roundRect" builds a RoundedRectangleShape
            // while "roundRectPh" builds a RoundedRectanglePlaceholder. Each constructor reads its
            // own data from the element and the context; any other name yields null.
            IShape shape = xelement.Name.LocalName switch
            {
                "arcPath" => new ArcMotionPath(xelement, context),
                "arc" => new ArcShape(xelement, context),
                "arrow" => new ArrowShape(xelement, context),
                "bevel" => new BevelShape(xelement, context),
                "blockArc" => new BlockArcShape(xelement, context),
                "btnPh" => new ButtonPlaceholder(xelement, context),
                "btn" => new ButtonShape(xelement, context),
                "can" => new CanShape(xelement, context),
                "char" => new CharacterShape(xelement, context),
                "checkBox" => new CheckBoxShape(xelement, context),
                "checkMark" => new CheckMarkShape(xelement, context),
                "chevron" => new ChevronShape(xelement, context),
                "chord" => new ChordShape(xelement, context),
                "cloudCallout" => new CloudCalloutShape(xelement, context),
                "combo" => new ComboBox(xelement, context),
                "comboMatch" => new ComboBoxMatching(xelement, context),
                "comboSeq" => new ComboBoxSequence(xelement, context),
                "cross" => new CrossShape(xelement, context),
                "cube" => new CubeShape(xelement, context),
                "curve" => new CurveShape(xelement, context),
                "customPath" => new CustomMotionPath(xelement, context),
                "diaStripe" => new DiagonalStripeShape(xelement, context),
                "diamond" => new DiamondShape(xelement, context),
                "div" => new DivisionShape(xelement, context),
                "donut" => new DonutShape(xelement, context),
                "dblArrow" => new DoubleArrowShape(xelement, context),
                "downArrow" => new DownArrowShape(xelement, context),
                "dragDropPnl" => new DragDropPanel(xelement, context),
                "equal" => new EqualShape(xelement, context),
                "explosion1" => new Explosion1Shape(xelement, context),
                "explosion2" => new Explosion2Shape(xelement, context),
                "foldedCorner" => new FoldedCornerShape(xelement, context),
                "frame" => new FrameShape(xelement, context),
                "freeForm" => new FreeformShape(xelement, context),
                "group" => new Zaldaren.Design.Shapes.Group(xelement, context),
                "halfFrame" => new HalfFrameShape(xelement, context),
                "importedVector" => new ImportedVectorShape(xelement, context),
                "labelDrDwn" => new LabeledDropDown(xelement, context),
                "leftArrow" => new LeftArrowShape(xelement, context),
                "leftRightArrow" => new LeftRightArrowShape(xelement, context),
                "origOvalCallout" => new LegacyOvalCalloutShape(xelement, context),
                "origRectCallout" => new LegacyRectangularCalloutShape(xelement, context),
                "origRoundRectCallout" => new LegacyRoundedRectangularCalloutShape(xelement, context),
                "bolt" => new LightningBoltShape(xelement, context),
                "likertRadio" => new LikertRadio(xelement, context),
                "likertScale" => new LikertScale(xelement, context),
                "likertScaleLabel" => new LikertScaleLabel(xelement, context),
                "lnCall1Bar" => new LineCallout1AccentBarShape(xelement, context),
                "lnCall1BorderBar" => new LineCallout1BorderAndAccentBarShape(xelement, context),
                "lnCall1NoBorder" => new LineCallout1NoBorderShape(xelement, context),
                "lnCall1" => new LineCallout1Shape(xelement, context),
                "lnCall2Bar" => new LineCallout2AccentBarShape(xelement, context),
                "lnCall2BorderBar" => new LineCallout2BorderAndAccentBarShape(xelement, context),
                "lnCall2NoBorder" => new LineCallout2NoBorderShape(xelement, context),
                "lnCall2" => new LineCallout2Shape(xelement, context),
                "lnCall3Bar" => new LineCallout3AccentBarShape(xelement, context),
                "lnCall3BorderBar" => new LineCallout3BorderAndAccentBarShape(xelement, context),
                "lnCall3NoBorder" => new LineCallout3NoBorderShape(xelement, context),
                "lnCall3" => new LineCallout3Shape(xelement, context),
                "linePath" => new LineMotionPath(xelement, context),
                "linePh" => new LinePlaceholder(xelement, context),
                "line" => new LineShape(xelement, context),
                "corner" => new LShape(xelement, context),
                "markerPnl" => new MarkerPanel(xelement, context),
                "markerPic" => new MarkerPicture(xelement, context),
                "marker" => new MarkerShape(xelement, context),
                "markerTextBox" => new MarkerTextBox(xelement, context),
                "markerVid" => new MarkerVideo(xelement, context),
                "matchDragItem" => new MatchingDDDragItem(xelement, context),
                "matchDropArea" => new MatchingDDDropArea(xelement, context),
                "matchDragDropItem" => new MatchingDragDropItem(xelement, context),
                "mergedShape" => new MergedShape(xelement, context),
                "minus" => new MinusShape(xelement, context),
                "moon" => new MoonShape(xelement, context),
                "multiply" => new MultiplyShape(xelement, context),
                "noSymbol" => new NoSymbolShape(xelement, context),
                "notchedRightArrow" => new NotchedRightArrowShape(xelement, context),
                "notEq" => new NotEqualShape(xelement, context),
                "ovalCallout" => new OvalCalloutShape(xelement, context),
                "oval" => new OvalShape(xelement, context),
                "pnl" => new Panel(xelement, context),
                "parallelogram" => new ParallelogramShape(xelement, context),
                "pentagonArrow" => new PentagonArrowShape(xelement, context),
                "pic" => new Picture(xelement, context),
                "pie" => new PieShape(xelement, context),
                "ph" => new Placeholder(xelement, context),
                "plaque" => new PlaqueShape(xelement, context),
                "plus" => new PlusShape(xelement, context),
                "polygon" => new PolygonShape(xelement, context),
                "radio" => new RadioButtonShape(xelement, context),
                "rect" => new RectangleShape(xelement, context),
                "rectCallout" => new RectangularCalloutShape(xelement, context),
                "rightArrow" => new RightArrowShape(xelement, context),
                "rightTriangle" => new RightTriangleShape(xelement, context),
                "roundDiagCorner" => new RoundDiagonalCornerShape(xelement, context),
                "roundRectPh" => new RoundedRectanglePlaceholder(xelement, context),
                "roundRect" => new RoundedRectangleShape(xelement, context),
                "roundRectCallout" => new RoundedRectangularCalloutShape(xelement, context),
                "roundSameSideCorner" => new RoundSameSideCornerShape(xelement, context),
                "roundSingleCorner" => new RoundSingleCornerShape(xelement, context),
                "scribble" => new ScribbleShape(xelement, context),
                "shapePath" => new ShapeMotionPath(xelement, context),
                "smileyFace" => new SmileyFaceShape(xelement, context),
                "snipRoundSingleCorner" => new SnipAndRoundSingleCornerShape(xelement, context),
                "snipDiagCorner" => new SnipDiagonalCornerShape(xelement, context),
                "snipSameSideCorner" => new SnipSameSideCornerShape(xelement, context),
                "snipSingleCorner" => new SnipSingleCornerShape(xelement, context),
                "sound" => new Sound(xelement, context),
                "star" => new StarShape(xelement, context),
                "stripedRightArrow" => new StripedRightArrowShape(xelement, context),
                "swf" => new SWF(xelement, context),
                "textBox" => new TextBox(xelement, context),
                "tts" => new TextToSpeechSound(xelement, context),
                "threesixtyimage" => new ThreeSixtyDegreeImage(xelement, context),
                "threeSixtyDegMediaMarker" => new ThreeSixtyDegreeMediaMarker(xelement, context),
                "threeSixtyDegMediaPanelButton" => new ThreeSixtyDegreeMediaPanelButton(xelement, context),
                "trapezoid" => new TrapezoidShape(xelement, context),
                "triangle" => new TriangleShape(xelement, context),
                "turnPath" => new TurnMotionPath(xelement, context),
                "upArrow" => new UpArrowShape(xelement, context),
                "upDownArrow" => new UpDownArrowShape(xelement, context),
                "svgimage" => new VectorGraphic(xelement, context),
                "video" => new Zaldaren.Design.Shapes.Controls.Video(xelement, context),
                "web" => new Zaldaren.Design.Shapes.WebObjectShape(xelement, context),
                "wordBankDrpSpt" => new WordBankDropSpot(xelement, context),
                "wordBankItem" => new WordBankItem(xelement, context),
                "mathExpression" => new MathEquation(xelement, context),
                "aiAvatarVideo" => new Zaldaren.Design.Shapes.AiAvatars.AiAvatarVideo(xelement, context),
                _ => null
            };
            // Unknown element names return null here without logging.
            if (shape is null)
            {
                return null;
            }

            // Each shape judges its own deserialized state; only shapes that pass are returned.
            if (shape.ValidateInternalState())
            {
                return shape;
            }

            // The name attribute is read with an explicit string cast, which gives null when the
            // attribute is absent, so the warning can still be written for unnamed shapes.
            Logger.Warning("ShapeFactory rejected invalid shape state. XmlShapeName={XmlShapeName}, ShapeType={ShapeType}, ShapeGuid={ShapeGuid}, ShapeId={ShapeId}, XmlShapeDisplayName={XmlShapeDisplayName}, SerializedParentGuid={SerializedParentGuid}, ContextState={ContextState}",
                xelement.Name.LocalName,
                shape.GetType().FullName,
                shape.Guid,
                shape.Id,
                (string)xelement.Attribute("name"),
                shape.SerializedParentGuid,
                context.State);

            // Rejected shapes come back as null, the same result as an unknown element name, so
            // callers cannot tell the two cases apart from the return value.
            return null;
        }
    }
}
