/*
 * Turns the shapes of one imported slide model into design shapes on a target slide, in three
 * passes. CreateSlideShapes first runs CreateStorylineShape for every source shape. That method
 * picks a concrete type from the source ShapeType string, records the old-to-new guid pair with
 * the importer, and copies placeholder, asset, text, formatting, triggers, scoring, type-specific
 * settings, renderer geometry and location. PostProcessShapeGuids then runs over the slide's
 * shapes, and AddChildrenToParents rebuilds the parent-child links through the guid map. The
 * importer carries the shared state: the guid map and CurrentInteraction, which an interaction
 * sets and a later results text box reads.
 */
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.WordTimings;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Model.Text;

using ElbeLia.Shapes;
using ElbeLia.Shapes.Controls;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Timeline;
using Zaldaren.QuizmakerImport.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Design.Properties;
using Zaldaren.Properties;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Design.Shapes.Simple.Equation;
using Zaldaren.Design.Shapes.Simple.StarsAndBanners;
using Zaldaren.Design.Shapes.Simple.Callouts;

using Zaldaren.Design.Shapes.Simple.Arrows;
using Zaldaren.Design.Shapes.Simple.Rectangles;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Design.Shapes.Simple.Lines;
using Zaldaren.ThreeSixty.Design;
using System;
using System.Collections.Generic;
using System.Drawing;
using SlideBase = Zaldaren.QuizmakerImport.Model.SlideBase;

namespace ElbeLia.Import.Quizmaker
{
    /// <summary>
    /// Has only static members, so it keeps no state of its own. Everything that must survive from
    /// one shape to the next lives in the IQMProjectImporter passed along: the guid map filled by
    /// AddGuid and read through GetNewGuid, plus CurrentInteraction. The source shapes are also
    /// changed in place, through Location, Text, PlaceholderType, Autofit, VerticalAlign, WrapText
    /// and Tag.
    /// </summary>
    internal class QMShapeImporter
    {
        /// <summary>
        /// Entry point for one slide. The order of the three passes matters. Every target shape
        /// must exist and have its guid recorded before AddChildrenToParents can resolve a child
        /// guid, so linking comes last.
        /// </summary>
        public static void CreateSlideShapes(SlideBase qmSlide, ISlideBase slide, IQMProjectImporter projectImporter)
        {
            // Shapes are created in the order the source slide lists them. An interaction sets
            // projectImporter.CurrentInteraction during its own creation, so a results text box
            // only sees it if that interaction was created earlier.
            foreach (Zaldaren.QuizmakerImport.Model.Shape qmShape in qmSlide.Shapes)
            {
                CreateStorylineShape(qmShape, slide, qmSlide, projectImporter);
            }
            // post process guids
            foreach (IShape shape in slide.Shapes)
            {
                PostProcessShapeGuids(shape, projectImporter);
            }

            // Runs after every shape has a guid mapping. FindSlShape translates source guids
            // through the importer's map, and that translation works only once every shape of the
            // slide has been created.
            AddChildrenToParents(qmSlide, slide, projectImporter);

        }

        /// <summary>
        /// For each source shape that produced a target shape, this looks up every guid in its
        /// ChildGuids and appends the matching target shapes to the parent's Children, keeping the
        /// source order. A source shape with no target shape is skipped, and so is a child whose
        /// target can't be found. Interaction parents also get each child turned into a compatible
        /// choice, and scrollable parents get their scroll position restored.
        /// </summary>
        private static void AddChildrenToParents(SlideBase qmSlide, ISlideBase slide, IQMProjectImporter projectImporter)
        {

            foreach (Zaldaren.QuizmakerImport.Model.Shape qmShape in qmSlide.Shapes)
            {
                // Resolves the target parent through the guid map. It is null when the source type
                // fell outside the switch in CreateStorylineShape, because no shape was then
                // created or mapped.
                IShape parent = FindSlShape(slide, qmShape, projectImporter);

                if (parent != null)
                {
                    // Only interaction parents get the BeginImporting/EndImporting bracket and the
                    // MakeShapeCompatibleChoice call. For every other parent the try block just
                    // attaches children.
                    IInteractionBaseShape interaction = parent as IInteractionBaseShape;

                    // The finally below calls EndImporting even if adding a child throws, so the
                    // interaction is never left in importing mode.
                    try
                    {
                        if (interaction != null)
                        {
                            // set this so that it doesn't go looking to its subslides for updated values
                            interaction.BeginImporting();
                        }

                        // Children are appended in ChildGuids order, so the target Children list
                        // keeps the source ordering.
                        foreach (var childGuid in qmShape.ChildGuids)
                        {
                            // Two-step lookup: the child guid is first matched to a source shape
                            // on the same slide by FindQmShape, then that source shape's guid is
                            // mapped to the target shape.
                            QuizmakerImport.Model.Shape child = FindQmShape(qmSlide, childGuid);
                            IShape slChild = FindSlShape(slide, child, projectImporter);

                            if (slChild != null)
                            {
                                // Runs before MakeShapeCompatibleChoice, so the child is already
                                // in parent.Children when the interaction adjusts it.
                                parent.Children.Add(slChild);

                                if (interaction != null)
                                {
                                    // Each attached child of an interaction is passed to
                                    // MakeShapeCompatibleChoice right after it is added, one child
                                    // at a time.
                                    interaction.MakeShapeCompatibleChoice(slChild);
                                }
                            }

                        }

                        // The scroll position is set only after all children have been attached,
                        // and only on parents that implement IScrollableControlPrivateData.
                        IScrollableControlPrivateData scrollable = parent as IScrollableControlPrivateData;
                        if (scrollable != null)
                        {
                            scrollable.SetAutoScrollPosition(qmShape.AutoScrollPosition);
                        }
                    }
                    finally
                    {
                        // Pairs with the BeginImporting call above. It is skipped only when the
                        // parent is not an interaction, which is the same condition that skipped
                        // BeginImporting.
                        if (interaction != null)
                        {
                            interaction.EndImporting();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Has an empty body, so the second pass in CreateSlideShapes makes no change to any shape.
        /// </summary>
        public static void PostProcessShapeGuids(IShape s, IQMProjectImporter importer)
        {
        }

        /// <summary>
        /// Creates one target shape for one source shape and copies its data. The switch picks the
        /// concrete type from ShapeType, and some cases also adjust the source first (height,
        /// placeholder type, results text). If a shape was created, the rest runs in a fixed order.
        /// That order is: guid mapping, placeholder, asset, text, formatting, triggers, scoring,
        /// type-specific properties, rotation and location, then renderer. A type string that
        /// matches no case, or a results text box of type 6, 7 or 8, produces no shape and no guid
        /// mapping.
        /// </summary>
        private static void CreateStorylineShape(Zaldaren.QuizmakerImport.Model.Shape qmShape, ISlideBase slide, SlideBase qmSlide, IQMProjectImporter projectImporter)
        {
            IShape shape = null;

            // When the target is a full slide, it becomes its own selected time manager with the
            // LocalUpdate reason. This happens before the factory call and is repeated for every
            // shape.
            ISlide aSlide = slide as ISlide;
            if (aSlide != null)
            {
                aSlide.SetSelectedTimeManager(slide as Zaldaren.Timeline.Interfaces.Model.ITimeManager, Zaldaren.Timeline.Interfaces.Model.TimeManagerChangeReason.LocalUpdate);
            }

            // True means the source asset is brought in through QMAssetImporter.GetAsset after
            // creation. The character and sound cases set it to false because their importers
            // create the asset themselves. For those, only HookUpAssetProperties runs, and only if
            // the new shape already has an asset.
            bool qmShapeAssetIsCopiedForStorylineShape = true;

            bool ignoreOriginalPositions = false;
            
            // Matches the exact, case-sensitive type string. Any value not listed leaves shape
            // null, so the whole block after the switch is skipped for that source shape.
            switch (qmShape.ShapeType)
            {
                #region shapes

                case "ArrowShape":
                    shape = ShapeFactory.Create<ArrowShape>(slide);
                    break;
                case "DoubleArrowShape":
                    shape = ShapeFactory.Create<DoubleArrowShape>(slide);
                    break;
                case "FreeformShape":
                    // Freeform-based shapes are built through an initializer delegate, not the
                    // slide-only overload, so that the source point list reaches Initialize
                    // together with the slide.
                    shape = ShapeFactory.Create<FreeformShape>(s => s.Initialize(slide, qmShape.FreeFormProperties.Points));
                    break;
                // Both names produce a plain LineShape. Only the placeholder mapping after the
                // switch can tell them apart, through PlaceholderType.
                case "LineShape":
                case "LinePlaceholder":
                    shape = ShapeFactory.Create<LineShape>(slide);
                    break;
                case "CurveShape":
                    // CurveShape and ScribbleShape are initialized through a cast to
                    // FreeformShape, using the same source point list as the freeform case.
                    shape = ShapeFactory.Create<CurveShape>(shape1 => ((FreeformShape)shape1).Initialize(slide, qmShape.FreeFormProperties.Points));
                    break;
                case "ScribbleShape":
                    shape = ShapeFactory.Create<ScribbleShape>(shape1 => ((FreeformShape)shape1).Initialize(slide, qmShape.FreeFormProperties.Points));
                    break;

                #endregion

                #region interactions

                case "TrueFalseInteraction":
                    shape = ShapeFactory.Create<TrueFalseInteraction>(slide);
                    break;
                case "MultipleChoiceInteraction":
                    shape = ShapeFactory.Create<MultipleChoiceInteraction>(slide);
                    break;
                case "MultipleResponseInteraction":
                    shape = ShapeFactory.Create<MultipleResponseInteraction>(slide);
                    break;
                case "PickManyInteraction":
                    shape = ShapeFactory.Create<PickManyInteraction>(slide);
                    break;
                case "PickOneInteraction":
                    shape = ShapeFactory.Create<PickOneInteraction>(slide);
                    break;
                case "TextEntryInteraction":
                    shape = ShapeFactory.Create<TextEntryInteraction>(slide);
                    break;
                case "FreeFormTextEntryInteraction":
                    shape = ShapeFactory.Create<FreeFormTextEntryInteraction>(slide);
                    break;
                case "NumericInteraction":
                    shape = ShapeFactory.Create<NumericInteraction>(slide);
                    break;
                case "ShortAnswerInteraction":
                    shape = ShapeFactory.Create<ShortAnswerInteraction>(slide);
                    break;
                case "EssayInteraction":
                    shape = ShapeFactory.Create<EssayInteraction>(slide);
                    break;
                case "HowManyInteraction":
                    shape = ShapeFactory.Create<HowManyInteraction>(slide);
                    break;
                case "ResultsInteraction":
                    // Here the concrete type comes at run time from
                    // ProjectRules.ResultsInteractionType, not from a generic argument. The
                    // initializer only passes the slide.
                    shape = ShapeFactory.Create(Zaldaren.Design.ProjectFile.ProjectRules.ResultsInteractionType, shape1 => shape1.Initialize(slide));
                    break;
                case "FreeFormPickOneInteraction":
                    shape = ShapeFactory.Create<FreeFormPickOneInteraction>(slide);
                    break;
                case "FreeFormPickManyInteraction":
                    shape = ShapeFactory.Create<FreeFormPickManyInteraction>(slide);
                    break;
                case "DragDropInteraction":
                    shape = ShapeFactory.Create<DragDropInteraction>(slide);
                    break;
                case "FreeFormHotspotInteraction":
                    shape = ShapeFactory.Create<FreeFormHotspotInteraction>(slide);
                    break;
                case "HotspotInteraction":
                    shape = ShapeFactory.Create<HotspotInteraction>(slide);
                    break;
                case "LikertInteraction":
                    shape = ShapeFactory.Create<LikertInteraction>(slide);
                    break;
                case "WordBankInteraction":
                    shape = ShapeFactory.Create<WordBankInteraction>(slide);
                    break;
                case "WhichWordInteraction":
                    shape = ShapeFactory.Create<WhichWordInteraction>(slide);
                    break;
                case "SequenceDragDropInteraction":
                    shape = ShapeFactory.Create<SequenceDragDropInteraction>(slide);
                    break;
                case "RankingDragDropInteraction":
                    shape = ShapeFactory.Create<RankingDragDropInteraction>(slide);
                    break;
                case "SequenceDropDownInteraction":
                    shape = ShapeFactory.Create<SequenceDropDownInteraction>(slide);
                    break;
                case "RankingDropDownInteraction":
                    shape = ShapeFactory.Create<RankingDropDownInteraction>(slide);
                    break;
                case "MatchingDragDropInteraction":
                    shape = ShapeFactory.Create<MatchingDragDropInteraction>(slide);
                    break;
                case "MatchingDropDownInteraction":
                    shape = ShapeFactory.Create<MatchingDropDownInteraction>(slide);
                    break;

                #endregion

                #region shape children

                // The cases in this region create the kinds of shape that normally end up as
                // children. AddChildrenToParents attaches them to their parent later, by guid.
                case "InteractionTextEntryBox":
                    shape = ShapeFactory.Create<InteractionTextEntryBox>(slide);
                    break;
                case "TextEntry":
                    shape = ShapeFactory.Create<TextEntry>(slide);
                    break;
                case "DragDropPanel":
                    shape = ShapeFactory.Create<DragDropPanel>(slide);
                    break;
                case "Group":
                    shape = ShapeFactory.Create<Group>(slide);
                    break;
                // A HotspotPicture source becomes an ordinary Picture. Hotspot areas on it come in
                // as separate clickable-area shapes.
                case "Picture":
                case "HotspotPicture":
                    shape = ShapeFactory.Create<Picture>(slide);
                    break;
                // The character importer builds the shape from the character library and the
                // source character properties. Only its Picture result is kept as this slide's
                // shape. Because that importer already supplies the image asset, the copy step
                // after the switch is turned off.
                case "CharacterShape":
                    qmShapeAssetIsCopiedForStorylineShape = false;
                    shape = new ElbeLia.Import.Common.Characters.Importer(
                            new ElbeLia.Import.Common.Characters.ConfigurationFactory(
                                    Zaldaren.ThreeSixty.Facade.Factory.CharacterFactory.CharacterMap,
                                    Zaldaren.ThreeSixty.Facade.Factory.CharacterFactory.PhotographicCharacterFactory.PoseMap,
                                    Zaldaren.ThreeSixty.Facade.Factory.CharacterFactory.IllustratedCharacterFactory.FileNameParser),
                            new ElbeLia.Import.Common.Characters.NameFactory(Zaldaren.ThreeSixty.Facade.Factory.CharacterFactory),
                            new ElbeLia.Import.Common.Characters.ShapeFactory(),
                            Zaldaren.ThreeSixty.Facade.Factory.CharacterFactory.Library)
                        .Import(new ElbeLia.Import.Common.SlideBaseWrapper(slide),
                        new ElbeLia.Import.Quizmaker.Characters.ImportSource(qmShape.CharacterProperties),
                        true)
                        .Picture;

                    break;

                #endregion

                // The braces give the local file its own scope. It holds the temp file path of the
                // source asset, which the sound's Initialize receives through the delegate. The
                // asset copy step is turned off because CompositeSound is built straight from that
                // file.
                case "Sound":
                    {
                        qmShapeAssetIsCopiedForStorylineShape = false;
                        string file = qmShape.Asset.TempFileName;
                        shape = ShapeFactory.Create<ElbeLia.Shapes.CompositeSound>(s => s.Initialize(slide, file));
                    }

                    break;

                #region simple buttons

                case "RadioButtonShape":
                    shape = ShapeFactory.Create<RadioButtonShape>(slide);
                    break;

                case "CheckBoxShape":
                    shape = ShapeFactory.Create<CheckBoxShape>(slide);
                    break;

                #endregion

                #region hotspots

                // Unlike the ClickableArea cases further down, the three hotspot types mark their
                // scoring data Correct as soon as the shape is created.
                // QMScoringDataImporter.ImportScoringData runs afterwards on the same shape.
                case "HotspotOval":
                    shape = ShapeFactory.Create<ClickableAreaOvalShape>(slide);
                    shape.GetScoringDataInstance().Correct = true;
                    break;
                case "HotspotRectangle":
                    shape = ShapeFactory.Create<ClickableAreaRectangleShape>(slide);
                    shape.GetScoringDataInstance().Correct = true;
                    break;
                case "HotspotPolygon":
                    // This is the only freeform case that uses the Create overload taking both the
                    // slide and an initializer.
                    shape = ShapeFactory.Create<ClickableAreaFreeformShape>(slide, s => ((FreeformShape)s).Initialize(slide, qmShape.FreeFormProperties.Points));
                    shape.GetScoringDataInstance().Correct = true;
                    break;

                #endregion

                #region text boxes

                case "Placeholder":
                    shape = ShapeFactory.Create<Placeholder>(slide);
                    break;

                case "ButtonPlaceholder":
                    shape = ShapeFactory.Create<ButtonPlaceholder>(slide);
                    break;

                case "FeedbackTextBox":
                    shape = ShapeFactory.Create<FeedbackTextBox>(slide);
                    break;

                case "FeedBackButtonShape":
                    shape = ShapeFactory.Create<ElbeLia.Shapes.Simple.Buttons.FeedBackButtonShape>(slide);
                    break;

                case "ResultButtonShape":
                    shape = ShapeFactory.Create<ResultButtonShape>(slide);
                    break;

                case "ResultVarTextBox":
                    // Created by interface through CreateShape<ITextBox>, the same way as the
                    // text-box cases further down, not through a concrete generic type.
                    shape = ShapeFactory.CreateShape<ITextBox>(slide);
                    break;

                case "ClickableAreaOvalShape":
                    shape = ShapeFactory.Create<ClickableAreaOvalShape>(slide);
                    break;

                case "ClickableAreaRectangleShape":
                    shape = ShapeFactory.Create<ClickableAreaRectangleShape>(slide);
                    break;

                case "ClickableAreaFreeformShape":
                    shape = ShapeFactory.Create<ClickableAreaFreeformShape>(s => ((FreeformShape)s).Initialize(slide, qmShape.FreeFormProperties.Points));
                    break;

                #endregion

                #region likert

                case "LikertScale":
                    shape = ShapeFactory.Create<LikertScale>(slide);
                    break;
                case "LikertStatement":
                    shape = ShapeFactory.Create<LikertStatement>(slide);
                    break;

                #endregion

                #region word bank

                case "WordBankDropSpotSL":
                    shape = ShapeFactory.Create<WordBankDropSpotSL>(slide);
                    break;

                case "WordBankItem":
                    shape = ShapeFactory.Create<WordBankItem>(slide);
                    break;

                #endregion

                #region sequence

                case "SequenceDragDropItem":
                    shape = ShapeFactory.Create<SequenceDragDropItem>(slide);
                    break;

                #endregion

                #region combo

                case "ComboBoxSequence":
                    shape = ShapeFactory.Create<ComboBoxSequence>(slide);
                    break;
                case "InteractionLabeledDropDown":
                    shape = ShapeFactory.Create<InteractionLabeledDropDown>(slide);
                    break;
                case "ComboBoxMatching":
                    shape = ShapeFactory.Create<ComboBoxMatching>(slide);
                    break;

                #endregion

                #region matching

                // The factory's own children of a new MatchingDragDropItem are deleted and
                // disposed right away. The children stored in the source are attached later by
                // AddChildrenToParents.
                case "MatchingDragDropItem":
                    shape = ShapeFactory.Create<MatchingDragDropItem>(slide);

                    // The loop runs over AsReadOnly() while each child is deleted, so it does not
                    // walk the live Children list it is changing.
                    foreach (var shape1 in shape.Children.AsReadOnly())
                    {
                        shape1.Delete();
                        shape1.Dispose();
                    }
                    break;
                case "MatchingDDDragItem":
                    shape = ShapeFactory.Create<MatchingDDDragItem>(slide);
                    break;

                case "MatchingDDDropArea":
                    shape = ShapeFactory.Create<MatchingDDDropArea>(slide);
                    break;

                #endregion

                #region callouts

                case "RectangularCalloutShape":
                    shape = ShapeFactory.Create<RectangularCalloutShape>(slide);
                    break;
                case "LegacyRectangularCalloutShape":
                    shape = ShapeFactory.Create<LegacyRectangularCalloutShape>(slide);
                    break;
                case "RoundedRectangularCalloutShape":
                    shape = ShapeFactory.Create<RoundedRectangularCalloutShape>(slide);
                    break;
                case "LegacyRoundedRectangularCalloutShape":
                    shape = ShapeFactory.Create<LegacyRoundedRectangularCalloutShape>(slide);
                    break;
                case "OvalCalloutShape":
                    shape = ShapeFactory.Create<OvalCalloutShape>(slide);
                    break;
                case "LegacyOvalCalloutShape":
                    shape = ShapeFactory.Create<LegacyOvalCalloutShape>(slide);
                    break;
                case "CloudCalloutShape":
                    shape = ShapeFactory.Create<CloudCalloutShape>(slide);
                    break;
                case "LineCallout1Shape":
                    shape = ShapeFactory.Create<LineCallout1Shape>(slide);
                    break;
                case "LineCallout2Shape":
                    shape = ShapeFactory.Create<LineCallout2Shape>(slide);
                    break;
                case "LineCallout3Shape":
                    shape = ShapeFactory.Create<LineCallout3Shape>(slide);
                    break;
                case "LineCallout1AccentBarShape":
                    shape = ShapeFactory.Create<LineCallout1AccentBarShape>(slide);
                    break;
                case "LineCallout2AccentBarShape":
                    shape = ShapeFactory.Create<LineCallout2AccentBarShape>(slide);
                    break;
                case "LineCallout3AccentBarShape":
                    shape = ShapeFactory.Create<LineCallout3AccentBarShape>(slide);
                    break;
                case "LineCallout1NoBorderShape":
                    shape = ShapeFactory.Create<LineCallout1NoBorderShape>(slide);
                    break;
                case "LineCallout2NoBorderShape":
                    shape = ShapeFactory.Create<LineCallout2NoBorderShape>(slide);
                    break;
                case "LineCallout3NoBorderShape":
                    shape = ShapeFactory.Create<LineCallout3NoBorderShape>(slide);
                    break;
                case "LineCallout1BorderAndAccentBarShape":
                    shape = ShapeFactory.Create<LineCallout1BorderAndAccentBarShape>(slide);
                    break;
                case "LineCallout2BorderAndAccentBarShape":
                    shape = ShapeFactory.Create<LineCallout2BorderAndAccentBarShape>(slide);
                    break;
                case "LineCallout3BorderAndAccentBarShape":
                    shape = ShapeFactory.Create<LineCallout3BorderAndAccentBarShape>(slide);
                    break;

                #endregion

                #region stars and banners

                case "Explosion1Shape":
                    shape = ShapeFactory.Create<Explosion1Shape>(slide);
                    break;
                case "Explosion2Shape":
                    shape = ShapeFactory.Create<Explosion2Shape>(slide);
                    break;
                case "StarShape":
                    // The star point count is read into a local before the delegate is built, so
                    // Initialize gets that number together with the slide.
                    int points = qmShape.Renderer.StarPoints;
                    shape = ShapeFactory.Create<StarShape>(s => s.Initialize(slide, points));
                    break;

                #endregion

                #region equation

                case "PlusShape":
                    shape = ShapeFactory.Create<PlusShape>(slide);
                    break;

                case "MinusShape":
                    shape = ShapeFactory.Create<MinusShape>(slide);
                    break;

                case "MultiplyShape":
                    shape = ShapeFactory.Create<MultiplyShape>(slide);
                    break;

                case "DivisionShape":
                    shape = ShapeFactory.Create<DivisionShape>(slide);
                    break;

                case "EqualShape":
                    shape = ShapeFactory.Create<EqualShape>(slide);
                    break;

                case "NotEqualShape":
                    shape = ShapeFactory.Create<NotEqualShape>(slide);
                    break;

                #endregion

                #region rectangles

                case "RectangleShape":
                    shape = ShapeFactory.Create<RectangleShape>(slide);
                    break;
                // RoundedRectanglePlaceholder and RoundedRectangleShape both produce a
                // RoundedRectangleShape.
                case "RoundedRectanglePlaceholder":
                case "RoundedRectangleShape":
                    shape = ShapeFactory.Create<RoundedRectangleShape>(slide);
                    break;
                case "SnipSingleCornerShape":
                    shape = ShapeFactory.Create<SnipSingleCornerShape>(slide);
                    break;
                case "SnipSameSideCornerShape":
                    shape = ShapeFactory.Create<SnipSameSideCornerShape>(slide);
                    break;
                case "SnipDiagonalCornerShape":
                    shape = ShapeFactory.Create<SnipDiagonalCornerShape>(slide);
                    break;
                case "SnipAndRoundSingleCornerShape":
                    shape = ShapeFactory.Create<SnipAndRoundSingleCornerShape>(slide);
                    break;
                case "RoundSingleCornerShape":
                    shape = ShapeFactory.Create<RoundSingleCornerShape>(slide);
                    break;
                case "RoundSameSideCornerShape":
                    shape = ShapeFactory.Create<RoundSameSideCornerShape>(slide);
                    break;
                case "RoundDiagonalCornerShape":
                    shape = ShapeFactory.Create<RoundDiagonalCornerShape>(slide);
                    break;

                #endregion

                #region basic shapes

                case "TrapezoidShape":
                    shape = ShapeFactory.Create<TrapezoidShape>(slide);
                    break;

                case "ParallelogramShape":
                    shape = ShapeFactory.Create<ParallelogramShape>(slide);
                    break;

                case "RightTriangleShape":
                    shape = ShapeFactory.Create<RightTriangleShape>(slide);
                    break;

                case "TriangleShape":
                    shape = ShapeFactory.Create<TriangleShape>(slide);
                    break;

                case "OvalShape":
                    shape = ShapeFactory.Create<OvalShape>(slide);
                    break;

                case "DiamondShape":
                    shape = ShapeFactory.Create<DiamondShape>(slide);
                    break;

                case "PolygonShape":
                    // The polygon is first created with its default renderer. The side count from
                    // the source renderer is then written into it through the
                    // IPolygonShapeRenderer cast.
                    shape = ShapeFactory.Create<PolygonShape>(slide);
                    ((IPolygonShapeRenderer)shape.Renderer).Sides = qmShape.Renderer.PolygonSides;
                    break;

                case "PieShape":
                    shape = ShapeFactory.Create<PieShape>(slide);
                    break;

                case "ChordShape":
                    shape = ShapeFactory.Create<ChordShape>(slide);
                    break;

                case "FrameShape":
                    shape = ShapeFactory.Create<FrameShape>(slide);
                    break;

                case "HalfFrameShape":
                    shape = ShapeFactory.Create<HalfFrameShape>(slide);
                    break;

                case "LShape":
                    shape = ShapeFactory.Create<LShape>(slide);
                    break;

                case "DiagonalStripeShape":
                    shape = ShapeFactory.Create<DiagonalStripeShape>(slide);
                    break;

                case "CrossShape":
                    shape = ShapeFactory.Create<CrossShape>(slide);
                    break;

                case "PlaqueShape":
                    shape = ShapeFactory.Create<PlaqueShape>(slide);
                    break;

                case "CanShape":
                    shape = ShapeFactory.Create<CanShape>(slide);
                    break;
                case "CubeShape":
                    shape = ShapeFactory.Create<CubeShape>(slide);
                    break;

                case "BevelShape":
                    shape = ShapeFactory.Create<BevelShape>(slide);
                    break;

                case "DonutShape":
                    shape = ShapeFactory.Create<DonutShape>(slide);
                    break;

                case "NoSymbolShape":
                    shape = ShapeFactory.Create<NoSymbolShape>(slide);
                    break;

                case "BlockArcShape":
                    shape = ShapeFactory.Create<BlockArcShape>(slide);
                    break;

                case "FoldedCornerShape":
                    shape = ShapeFactory.Create<FoldedCornerShape>(slide);
                    break;
                case "SmileyFaceShape":
                    shape = ShapeFactory.Create<SmileyFaceShape>(slide);
                    break;

                case "LightningBoltShape":
                    shape = ShapeFactory.Create<LightningBoltShape>(slide);
                    break;

                case "MoonShape":
                    shape = ShapeFactory.Create<MoonShape>(slide);
                    break;

                case "ArcShape":
                    shape = ShapeFactory.Create<ArcShape>(slide);
                    break;

                case "CheckMarkShape":
                    shape = ShapeFactory.Create<CheckMarkShape>(slide);
                    break;

                #endregion

                #region arrows

                case "RightArrowShape":
                    shape = ShapeFactory.Create<RightArrowShape>(slide);
                    break;
                case "LeftArrowShape":
                    shape = ShapeFactory.Create<LeftArrowShape>(slide);
                    break;
                case "UpArrowShape":
                    shape = ShapeFactory.Create<UpArrowShape>(slide);
                    break;
                case "DownArrowShape":
                    shape = ShapeFactory.Create<DownArrowShape>(slide);
                    break;
                case "LeftRightArrowShape":
                    shape = ShapeFactory.Create<LeftRightArrowShape>(slide);
                    break;
                case "UpDownArrowShape":
                    shape = ShapeFactory.Create<UpDownArrowShape>(slide);
                    break;
                case "StripedRightArrowShape":
                    shape = ShapeFactory.Create<StripedRightArrowShape>(slide);
                    break;
                case "NotchedRightArrowShape":
                    shape = ShapeFactory.Create<NotchedRightArrowShape>(slide);
                    break;
                case "PentagonArrowShape":
                    shape = ShapeFactory.Create<PentagonArrowShape>(slide);
                    break;
                case "ChevronShape":
                    shape = ShapeFactory.Create<ChevronShape>(slide);
                    break;

                #endregion

                // All four names become a plain ITextBox. Two of them also change the source
                // before the shared steps below read it.
                case "CenteredTitleBox":
                case "InteractionTitleTextBox":
                case "TextBox":
                case "TextBoxControl":
                    shape = ShapeFactory.CreateShape<Zaldaren.Design.Shapes.ITextBox>(slide);

                    // A centered title lower than 11 units gets height 29, with X, Y and Width
                    // kept. For example, a height of 8 becomes 29, while 11 or more is left as it
                    // is. The change is written to qmShape.Location, which FixUpLocation later
                    // returns unchanged.
                    if (qmShape.ShapeType == "CenteredTitleBox")
                    {
                        if (qmShape.Location.Height < 11)
                        {
                            qmShape.Location = new RectangleF(qmShape.Location.X, qmShape.Location.Y, qmShape.Location.Width, 29);
                        }
                    }
                    else if (qmShape.ShapeType == "TextBoxControl")
                    {
                        // Rewriting the source PlaceholderType here means the placeholder switch
                        // after this one maps the text box to the Notes placeholder.
                        qmShape.PlaceholderType = (int)QuizmakerImport.PlaceholderType.Notes;
                    }
                    break;

                // Results text box. Types 6, 7 and 8 leave the switch with shape still null, so
                // nothing is created or mapped for them. For other types a text box is always
                // created. Its text is rewritten, and its autofit, alignment, wrap and minimum
                // height set, only when the importer's CurrentInteraction is a results
                // interaction.
                case "QMResultsTextBox":
                    {
                        if (qmShape.ResultsTextBoxType == 7 || qmShape.ResultsTextBoxType == 8 || qmShape.ResultsTextBoxType == 6)
                        {
                            break;
                        }

                        shape = ShapeFactory.CreateShape<Zaldaren.Design.Shapes.ITextBox>(slide);
                        var text = qmShape.Text;
                        // CurrentInteraction was stored by the last interaction created in
                        // SetInteractionProperties' caller, so this depends on that interaction
                        // being imported before the text box.
                        IResultsInteraction interaction = projectImporter.CurrentInteraction as IResultsInteraction;

                        if (interaction != null)
                        {
                            Zaldaren.Design.Publish.IQuiz quizObject = interaction.GetQuiz();

                            // The percent and points variables are looked up by the guids the quiz
                            // holds. For type 3 they are swapped for the pass percent and pass
                            // points variables below.
                            IVariable scorePctVariable = slide.Project.Variables.Find(quizObject.ScorePctGuid);
                            IVariable scorePointsVariable = slide.Project.Variables.Find(quizObject.ScorePointsGuid);

                            if (qmShape.ResultsTextBoxType == 3)
                            {
                                scorePctVariable = slide.Project.Variables.Find(quizObject.PassPctGuid);
                                scorePointsVariable = slide.Project.Variables.Find(quizObject.PassPointsGuid);
                            }

                            // The RTF is loaded into a RichTextBox so that the tokens can be found
                            // in the plain Text and replaced through the selection, which keeps
                            // the surrounding formatting. The control is disposed when the using
                            // block ends.
                            using (var rtf = new System.Windows.Forms.RichTextBox())
                            {
                                rtf.Rtf = text;
                                // Only the first occurrence of each token is replaced. For
                                // example, with a variable named ScorePercent, "Score: <%%>"
                                // becomes "Score: %ScorePercent%%".
                                int location = rtf.Text.IndexOf("<%%>");
                                if (location > -1)
                                {
                                    rtf.SelectionStart = location;
                                    // 4 is the length of the token "<%%>", so exactly the token is
                                    // selected and replaced.
                                    rtf.SelectionLength = 4;
                                    rtf.SelectedText = "%" + scorePctVariable.Name + "%%";
                                }
                                // This search runs on the text as it stands after the percent
                                // replacement. The "<##>" token becomes the points variable name
                                // between single percent signs.
                                location = rtf.Text.IndexOf("<##>");
                                if (location > -1)
                                {
                                    rtf.SelectionStart = location;
                                    rtf.SelectionLength = 4;
                                    rtf.SelectedText = "%" + scorePointsVariable.Name + "%";
                                }
                                location = rtf.Text.IndexOf("<QUIZ TITLE>");
                                if (location > -1)
                                {
                                    rtf.SelectionStart = location;
                                    rtf.SelectionLength = 12; // length of <QUIZ TITLE>
                                    // The quiz title token is replaced with the title of the
                                    // importer's current project.
                                    rtf.SelectedText = projectImporter.CurrentProject.Title;
                                }

                                // The rewritten RTF is stored back on the source, so the text
                                // conversion after the switch works on the replaced text.
                                qmShape.Text = rtf.Rtf;
                            }

                            // These raw values are stored on the source. FormatShape later maps
                            // them through its Autofit and VerticalAlign switches, as for any
                            // other source.
                            qmShape.Autofit = 2;
                            qmShape.VerticalAlign = 1;
                            qmShape.WrapText = true;

                            // A results box lower than 39 units gets height 39. For example, a
                            // height of 20 becomes 39, while 45 is left as it is.
                            if (qmShape.Location.Height < 39)
                            {
                                qmShape.Location = new RectangleF(qmShape.Location.X, qmShape.Location.Y, qmShape.Location.Width, 39);
                            }
                        }
                    }

                    break;

                case "Video":
                    shape = ShapeFactory.Create<Video>(slide);
                    break;

                case "WebObjectShape":
                    shape = ShapeFactory.Create<WebObjectShape>(slide);
                    break;
            }

            // Everything below runs only for a created shape. Source shapes without one are
            // silently skipped and leave no guid mapping behind.
            if (shape != null)
            {
                // The old-to-new guid pair is recorded first, so that GetNewGuid lookups in
                // AddChildrenToParents, GetNewSubSlide and other importers can find this shape.
                projectImporter.AddGuid(qmShape.Guid, shape.Guid);

                // Maps the source's integer placeholder code onto the design enum. An integer that
                // matches no case leaves the value at None, and then no placeholder work is done.
                PlaceholderType placeholderType = PlaceholderType.None;

                switch (qmShape.PlaceholderType)
                {
                    case (int)QuizmakerImport.PlaceholderType.None:
                        placeholderType = PlaceholderType.None;
                        break;

                    case (int)QuizmakerImport.PlaceholderType.CenteredTitle:
                        placeholderType = PlaceholderType.CenteredTitle;
                        break;

                    case (int)QuizmakerImport.PlaceholderType.Title:
                        placeholderType = PlaceholderType.Title;
                        break;

                    case (int)QuizmakerImport.PlaceholderType.Text:
                        placeholderType = PlaceholderType.Text;
                        break;

                    case (int)QuizmakerImport.PlaceholderType.Graphic:
                        placeholderType = PlaceholderType.Graphic;
                        break;

                    case (int)QuizmakerImport.PlaceholderType.Header:
                        placeholderType = PlaceholderType.Header;
                        break;

                    case (int)QuizmakerImport.PlaceholderType.Matching:
                        placeholderType = PlaceholderType.Matching;
                        break;

                    case (int)QuizmakerImport.PlaceholderType.CheckBoxLabel:
                        placeholderType = PlaceholderType.RadioButtonLabel;
                        break;

                    case (int)QuizmakerImport.PlaceholderType.RadioButtonLabel:
                        placeholderType = PlaceholderType.RadioButtonLabel;
                        break;

                    case (int)QuizmakerImport.PlaceholderType.Notes:
                        placeholderType = PlaceholderType.Notes;
                        break;

                    case (int)QuizmakerImport.PlaceholderType.FeedbackBox:
                        placeholderType = PlaceholderType.FeedbackBox;
                        break;

                    case (int)QuizmakerImport.PlaceholderType.Video:
                        placeholderType = PlaceholderType.Video;
                        break;

                    case (int)QuizmakerImport.PlaceholderType.Subtitle:
                        placeholderType = PlaceholderType.Subtitle;
                        break;

                    case (int)QuizmakerImport.PlaceholderType.AnimationText:
                        placeholderType = PlaceholderType.AnimationText;
                        break;

                }

                // Non-placeholder source shapes skip this block. For placeholder shapes there are
                // two paths. A shape that is itself an IPlaceholder gets its default font size
                // from the source. Any other shape is linked to the slide's existing placeholder
                // of the same type, if one exists.
                if (placeholderType != PlaceholderType.None)
                {
                    shape.PlaceholderType = placeholderType;
                    if (shape is IPlaceholder)
                    {
                        shape.SetDefaultFontSize(qmShape.DefaultFontSizeForPlaceholders);
                    }
                    else
                    {
                        IPlaceholder placeholder = slide.GetPlaceholder(placeholderType);
                        if (placeholder != null)
                        {
                            // an external placeholder....add link
                            shape.Placeholder = placeholder.Placeholder;
                            // The owner is cleared after the link is made. If the slide has no
                            // placeholder of that type, the shape keeps only its PlaceholderType.
                            placeholder.Owner = null; // the new shape takes ownership
                        }
                    }
                }

                shape.PlaceHolderSubType = qmShape.PlaceHolderSubType;
                shape.IsLayoutShape = qmShape.IsLayoutShape;
                // Set to true for the formatting steps in between. Near the end of this method it
                // is replaced by the source's own UserDefinedSize.
                shape.UserDefinedSize = true;

                // The source object keeps a reference to the shape created for it.
                qmShape.Tag = shape;

                // Runs only when the source has an asset. For most types the asset is imported and
                // assigned. For character and sound shapes only the properties are copied onto the
                // asset those shapes already have.
                if (qmShape.Asset != null)
                {
                    if (qmShapeAssetIsCopiedForStorylineShape)
                    {
                        shape.Asset = QMAssetImporter.GetAsset(qmShape.Asset, shape.Project as Story);
                    }
                    else
                    // assumed that asset is already copied, for example, characters library
                    {
                        if (shape.Asset != null)
                        {
                            QMAssetImporter.HookUpAssetProperties(shape.Asset, qmShape.Asset);
                        }
                    }
                }
                
                // Text boxes get their source RTF converted for this slide and text box, scaled by
                // the rounded relative font size, with false passed to Convert. Every other shape
                // receives the source text as it is.
                ITextBoxBase textBoxBase = shape as ITextBoxBase;
                if (textBoxBase != null)
                {
                    shape.Text = new TextImportConverter(
                        qmShape.Text,
                        slide,
                        textBoxBase,
                        Size.Round(Zaldaren.Windows.Forms.Spelling.FontScaler.FontRelativeSize)).Convert(false);
                }
                else
                {
                    shape.Text = qmShape.Text;
                }
                
                CreateShapeStates(qmShape, shape);
                // GroupId is copied only when the source has one, so an empty source value never
                // overwrites the shape's own.
                if (!string.IsNullOrEmpty(qmShape.GroupId))
                {
                    shape.GroupId = qmShape.GroupId;
                }
                
                // Formatting comes after the text has been assigned, because FormatShape ends by
                // building paragraphs and applying text defaults to that text.
                FormatShape(qmShape, shape, qmSlide);

                // Triggers are imported with the shape cast to ITriggerProvider. The cast gives
                // null for shapes that don't implement it.
                QMTriggerImporter.ImportTriggers(qmShape.Triggers, shape as ITriggerProvider);

                QMScoringDataImporter.ImportScoringData(qmShape, shape);

                // Numeric, multi-line and max-length settings are copied only for text-entry
                // shapes.
                ITextEntryShape textEntry = shape as ITextEntryShape;
                if (textEntry != null)
                {
                    textEntry.Numeric = qmShape.Numeric;
                    textEntry.MultiLine = qmShape.MultiLine;
                    textEntry.MaxLength = qmShape.MaxLength;
                }

                ICheckedButton checkedButton = shape as ICheckedButton;
                if (checkedButton != null)
                {
                    checkedButton.Checked = qmShape.Checked;
                }

                // For adorned shapes the appearance goes onto the default inner shape that style
                // application uses, not onto the outer shape. If that inner shape is not an
                // IButtonAppearance, nothing is applied.
                if (shape is IButtonAppearance)
                {
                    IButtonAppearance buttonAppearance = null;
                    if (shape is IAdornedShape)
                    {
                        buttonAppearance = AdornedShapeButtonAppearanceStyleApplier.GetDefaultShapeForStyleApplication(shape) as IButtonAppearance;
                    }
                    else
                    {
                        buttonAppearance = shape as IButtonAppearance;
                    }

                    if (buttonAppearance != null)
                    {
                        QMAppearanceImporter.ApplyAppearance(qmShape.ButtonAppearance, buttonAppearance.ButtonAppearance, shape.Project as Story, false, shape);
                    }
                }

                IInteractionBaseShape interaction = shape as IInteractionBaseShape;
                if (interaction != null)
                {
                    // have to do before adding children
                    SetInteractionProperties(qmShape, interaction, projectImporter);
                    // Remembered on the importer so that a later results text box can reach this
                    // interaction's quiz and its score variables.
                    projectImporter.CurrentInteraction = interaction;
                }

                // Each of the following blocks runs only when the new shape implements the
                // matching interface. A shape can match more than one.
                var qmPicture = shape as IPictureShape;
                if (qmPicture != null)
                {
                    HookUpPictureProperties(qmShape.PictureProperties, qmPicture);
                }

                var video = shape as IVideoShape;
                if (video != null)
                {
                    HookUpVideoProperties(qmShape.VideoProperties, video);
                }

                var webObject = shape as IWebObjectShape;
                if (webObject != null)
                {
                    HookUpWebObjectProperties(qmShape.WebObjectProperties, webObject);
                }

                var sound = shape as ISound;
                if (sound != null)
                {
                    HookUpSoundProperties(qmShape.SoundProperties, sound);
                }

                // The factory builds a default likert scale, which is deleted together with its
                // children. The interaction's private field named likertscaleguid is then set by
                // reflection to the scale guid stored on the source. InvokeMember throws
                // MissingFieldException if the runtime type has no such field.
                var likert = shape as ILikertInteractionShape;
                if (likert != null)
                {
                    ILikertScaleShape likertScale = likert.LikertScale;

                    if (likertScale != null)
                    {
                        foreach (var shape1 in likertScale.Children.AsReadOnly())
                        {
                            shape1.Delete();
                            shape1.Dispose();
                        }
                        likertScale.Delete();
                        likertScale.Dispose();
                    }

                    likert.GetType().InvokeMember("likertscaleguid",
                            System.Reflection.BindingFlags.Instance |
                            System.Reflection.BindingFlags.Public |
                            System.Reflection.BindingFlags.NonPublic |
                            System.Reflection.BindingFlags.SetField,
                            null, likert, new object[] { qmShape.LikertScaleGuid });
                }

                // The scale's items are rebuilt from the source. They are cleared first, then one
                // Answer is added per source item, in order, and its fields are filled in after it
                // joins the list.
                var likertScaleShape = shape as ILikertScaleShape;
                if (likertScaleShape != null)
                {
                    likertScaleShape.ShowNumbers = qmShape.ShowNumbers;
                    likertScaleShape.ScaleItems.Clear();
                    foreach (var qmAnswer in qmShape.ScaleItems)
                    {
                        var a = new Zaldaren.Design.Shapes.Answer();
                        likertScaleShape.ScaleItems.Add(a);

                        a.Correct = qmAnswer.Correct;
                        a.IncludeInShuffle = qmAnswer.IncludeInShuffle;
                        a.Points = qmAnswer.Points;
                        a.Text = qmAnswer.Text;
                    }
                    // When the scale has at least one child guid, the first one is taken as the
                    // statement. Its text is copied onto every current child of the scale, then
                    // UpdateScale is called. If no source shape matches that guid, nothing
                    // changes.
                    if (qmShape.ChildGuids.Count > 0)
                    {
                        var statement = FindQmShape(qmSlide, qmShape.ChildGuids[0]);
                        if (statement != null)
                        {
                            foreach (var shape1 in likertScaleShape.Children.AsReadOnly())
                            {
                                shape1.Text = statement.Text;

                            }
                            likertScaleShape.UpdateScale();
                        }
                    }
                }

                // Same pattern as the likert case. The default drop spot is deleted, and the
                // private field named dropspotguid is set by reflection to the source drop spot
                // guid.
                var wordBankInteraction = shape as IWordBankInteractionShape;
                if (wordBankInteraction != null)
                {
                    IWordBankDropSpotShape dropSpot = wordBankInteraction.DropSpot;

                    if (dropSpot != null)
                    {
                        dropSpot.Delete();
                        dropSpot.Dispose();
                    }
                    Type t = wordBankInteraction.GetType();

                    // Reflection with NonPublic does not find private fields that a base class
                    // declares. For a which-word interaction the field is therefore looked up on
                    // the base type.
                    if (wordBankInteraction is IWhichWordInteractionShape)
                    {
                        t = t.BaseType;
                    }

                    t.InvokeMember("dropspotguid",
                            System.Reflection.BindingFlags.Instance |
                            System.Reflection.BindingFlags.Public |
                            System.Reflection.BindingFlags.NonPublic |
                            System.Reflection.BindingFlags.SetField,
                            null, wordBankInteraction, new object[] { qmShape.DropSpotGuid });
                }

                var labeledDropDown = shape as ILabeledDropDownShape;
                if (labeledDropDown != null)
                {
                    labeledDropDown.ComboRightMargin = qmShape.ComboRightMargin;
                }

                // Rotation is set before the location. FixUpLocation returns the source rectangle,
                // which may have been resized earlier in this method.
                shape.Rotation = qmShape.Rotation;
                if (!ignoreOriginalPositions)
                {
                    shape.Location = FixUpLocation(qmShape, shape, slide, projectImporter);
                }

                // Saves the location on the shape's layer once it has been assigned.
                shape.Layer.SaveLocation();

                shape.AltText = qmShape.AltText;
                shape.ZOrder = qmShape.ZOrder;
                shape.Opacity = qmShape.Opacity;
                
                shape.UserDefinedLocation = qmShape.UserDefinedLocation;
                shape.UserPlaceholderLocation = qmShape.UserPlaceholderLocation;
                // Replaces the true set earlier, so the final value always comes from the source.
                shape.UserDefinedSize = qmShape.UserDefinedSize;
                
                // Runs before HookUpRenderer, because for pictures it may put a new renderer in
                // place, whose geometry HookUpRenderer then fills in.
                InitializeRenderer(qmShape, shape);
                HookUpRenderer(qmShape, shape);
                
                var picture = shape as Zaldaren.Design.Shapes.IPictureShape;
                if (picture != null)
                {
                    // force a clear of the preferred location
                    picture.ResetPreferredLocation();
                }
                
                // Applied last, after all other properties are in place.
                SetHiddenDuringConditionalEndTime(qmShape, shape);
            }
        }
        
        /// <summary>
        /// Forwards each key/value pair of the source's HiddenDuringExtendedTime map to the shape.
        /// An empty map changes nothing.
        /// </summary>
        private static void SetHiddenDuringConditionalEndTime(Zaldaren.QuizmakerImport.Model.Shape qmShape, IShape shape)
        {
            foreach (var kvp in qmShape.HiddenDuringExtendedTime)
            {
                shape.SetHiddenDuringConditionalEndTime(kvp.Key, value: kvp.Value);
            }
        }

        /// <summary>
        /// Copies quiz settings onto an interaction inside a BeginImporting/EndImporting bracket
        /// that the finally always closes. Each switch maps a stored integer onto the design enum,
        /// and an integer that matches no case leaves the interaction's current value. Sub-slide
        /// wiring comes last, inside the bracket.
        /// </summary>
        private static void SetInteractionProperties(Zaldaren.QuizmakerImport.Model.Shape qmShape, IInteractionBaseShape interaction, IQMProjectImporter importer)
        {
            interaction.BeginImporting();
            try
            {

                #region switch feedback type

                switch (qmShape.FeedbackType)
                {
                    case (int)FeedbackType.NoFeedback:
                        interaction.FeedbackType = InteractionFeedbackType.NoFeedback;
                        break;

                    case (int)FeedbackType.DisplayedInResults:
                        interaction.FeedbackType = InteractionFeedbackType.DisplayedInResults;
                        break;

                    // The source's display-correct-incorrect value maps to feedback displayed
                    // after each question.
                    case (int)FeedbackType.DisplayCorrectIncorrect:
                        interaction.FeedbackType = InteractionFeedbackType.DisplayedAfterEachQuestion;
                        break;
                }

                #endregion

                #region switch score type

                switch (qmShape.ScoreType)
                {
                    case (int)ScoreType.NoScore:
                        interaction.ScoreType = InteractionScoreType.NoScore;
                        break;

                    case (int)ScoreType.InteractionScore:
                        interaction.ScoreType = InteractionScoreType.InteractionScore;
                        break;

                    case (int)ScoreType.PostSurvey:
                        interaction.ScoreType = InteractionScoreType.PostSurveyScore;
                        break;
                }

                #endregion

                #region switch submission type

                switch (qmShape.SubmissionType)
                {
                    case (int)SubmissionType.NextSlide:
                        interaction.SubmissionType = InteractionSubmissionType.NextSlide;
                        break;

                    case (int)SubmissionType.NextItem:
                        interaction.SubmissionType = InteractionSubmissionType.NextItem;
                        break;

                    case (int)SubmissionType.StayOnItem:
                        interaction.SubmissionType = InteractionSubmissionType.StayOnItem;
                        break;

                    case (int)SubmissionType.SubmitButton:
                        interaction.SubmissionType = InteractionSubmissionType.SubmitButton;
                        break;

                    case (int)SubmissionType.ContinueButton:
                        interaction.SubmissionType = InteractionSubmissionType.ContinueButton;
                        break;

                }

                #endregion

                // The stored integer is cast straight to Keys, so its bits are read as key codes
                // and modifier flags as they stand.
                interaction.ShortcutKeys = (System.Windows.Forms.Keys)qmShape.ShortcutKeys;

                interaction.CorrectPoints = qmShape.CorrectPoints;
                interaction.IncorrectPoints = qmShape.IncorrectPoints;

                interaction.Shuffle = qmShape.Shuffle;

                #region switch attempts

                switch (qmShape.Attempts)
                {
                    case (int)Attempts.OneAttempt:
                        interaction.Attempts = InteractionAttempts.OneAttempt;
                        break;

                    case (int)Attempts.TwoAttempts:
                        interaction.Attempts = InteractionAttempts.TwoAttempts;
                        break;

                    case (int)Attempts.ThreeAttempts:
                        interaction.Attempts = InteractionAttempts.ThreeAttempts;
                        break;

                    case (int)Attempts.FourAttempts:
                        interaction.Attempts = InteractionAttempts.FourAttempts;
                        break;

                    case (int)Attempts.FiveAttempts:
                        interaction.Attempts = InteractionAttempts.FiveAttempts;
                        break;

                    case (int)Attempts.SixAttempts:
                        interaction.Attempts = InteractionAttempts.SixAttempts;
                        break;

                    case (int)Attempts.SevenAttempts:
                        interaction.Attempts = InteractionAttempts.SevenAttempts;
                        break;

                    case (int)Attempts.EightAttempts:
                        interaction.Attempts = InteractionAttempts.EightAttempts;
                        break;

                    case (int)Attempts.NineAttempts:
                        interaction.Attempts = InteractionAttempts.NineAttempts;
                        break;

                    case (int)Attempts.TenAttempts:
                        interaction.Attempts = InteractionAttempts.TenAttempts;
                        break;

                    case (int)Attempts.UnlimitedAttempts:
                        interaction.Attempts = InteractionAttempts.UnlimitedAttempts;
                        break;

                }

                #endregion

                #region switch branch type

                switch (qmShape.BranchType)
                {
                    case (int)BranchType.NextSlide:
                        interaction.BranchType = InteractionBranchType.NextSlide;
                        break;

                    case (int)BranchType.ShowFeedback:
                        interaction.BranchType = InteractionBranchType.ShowFeedback;
                        break;

                    case (int)BranchType.DisplayResults:
                        interaction.BranchType = InteractionBranchType.DisplayResults;
                        break;
                }

                #endregion

                // Only question interactions on full slides change the slide's layout type. A
                // survey interaction sets "Survey Questions", any other sets "Quiz Questions", and
                // results interactions leave it as it is.
                ISlide slide = interaction.Slide as ISlide;

                if (slide != null && !(interaction is IResultsInteraction))
                {
                    if (interaction.IsSurvey)
                    {
                        slide.LayoutSlideType = "Survey Questions";
                    }
                    else
                    {
                        slide.LayoutSlideType = "Quiz Questions";
                    }
                }

                interaction.UserMaySkip = qmShape.UserMaySkip;

                // Drag-and-drop options are copied only when the interaction is a drag-drop
                // interaction. Snap location and return mode follow the same rule as above: an
                // unmatched integer leaves the current value.
                IDragDropInteractionShape dragDrop = interaction as IDragDropInteractionShape;
                if (dragDrop != null)
                {
                    dragDrop.SnapToTargets = qmShape.SnapToTargets;
                    dragDrop.AllowOnlyOneDropItem = qmShape.AllowOnlyOneDropItem;
                    dragDrop.ReturnToStartPoint = qmShape.ReturnToStartPoint;
                    dragDrop.RevealDragOneAtTime = qmShape.RevealDragOneAtTime;
                    dragDrop.RevealOrder = qmShape.RevealOrder;

                    switch (qmShape.SnapLocation)
                    {
                        case (int)SnapLocation.MidPoint:
                            dragDrop.SnapLocation = DragDropSnapLocation.MidPoint;
                            break;

                        case (int)SnapLocation.Targets1:
                            dragDrop.SnapLocation = DragDropSnapLocation.Targets1;
                            break;

                        case (int)SnapLocation.Targets2:
                            dragDrop.SnapLocation = DragDropSnapLocation.Targets2;
                            break;

                        case (int)SnapLocation.Targets3:
                            dragDrop.SnapLocation = DragDropSnapLocation.Targets3;
                            break;

                        case (int)SnapLocation.Targets4:
                            dragDrop.SnapLocation = DragDropSnapLocation.Targets4;
                            break;

                    }
                    
                    switch (qmShape.ReturnMode)
                    {
                        case (int)DropReturnMode.ReturnToStart:
                            dragDrop.ReturnMode = DragDropReturnMode.ReturnToStart;
                            break;

                        case (int)DropReturnMode.ReturnToLastPosition:
                            dragDrop.ReturnMode = DragDropReturnMode.ReturnToLastPosition;
                            break;
                    }
                }

                // Runs inside the importing bracket, after the other settings, so the feedback
                // sub-slides are set while the interaction is still importing.
                HookUpSubSlides(qmShape, interaction, importer);
            }
            finally
            {
                interaction.EndImporting();
            }
        }

        /// <summary>
        /// Up to six feedback sub-slides are connected: results, correct, incorrect, thank-you,
        /// try-again and review. Each source guid is mapped to its new guid. A sub-slide that can't
        /// be found keeps whatever the interaction already had.
        /// </summary>
        private static void HookUpSubSlides(Zaldaren.QuizmakerImport.Model.Shape qmShape, IInteractionBaseShape interaction, IQMProjectImporter importer)
        {
            ISubSlide subslide = GetNewSubSlide(qmShape.ResultsFeedbackSubSlideGuid, interaction, importer);
            if (subslide != null)
            {
                interaction.ResultsFeedbackSubSlide = subslide;
            }

            subslide = GetNewSubSlide(qmShape.CorrectFeedbackSubSlideGuid, interaction, importer);
            if (subslide != null)
            {
                interaction.CorrectFeedbackSubslide = subslide;
            }

            subslide = GetNewSubSlide(qmShape.IncorrectFeedbackSubSlideGuid, interaction, importer);
            if (subslide != null)
            {
                interaction.IncorrectFeedbackSubslide = subslide;
            }

            subslide = GetNewSubSlide(qmShape.ThankYouFeedbackSubSlideGuid, interaction, importer);
            if (subslide != null)
            {
                interaction.ThankYouFeedbackSubslide = subslide;
            }

            subslide = GetNewSubSlide(qmShape.TryAgainFeedbackSubSlideGuid, interaction, importer);
            if (subslide != null)
            {
                interaction.TryAgainFeedbackSubslide = subslide;
            }

            subslide = GetNewSubSlide(qmShape.ReviewFeedbackSubSlideGuid, interaction, importer);
            if (subslide != null)
            {
                interaction.ReviewFeedbackSubslide = subslide;
            }
        }

        /// <summary>
        /// Finds the full slide at the root of the interaction's time tree and looks up the
        /// sub-slide under the new guid for oldGuid. Returns null when that root is not an ISlide
        /// or no sub-slide matches.
        /// </summary>
        private static ISubSlide GetNewSubSlide(Guid oldGuid, IInteractionBaseShape interaction, IQMProjectImporter importer)
        {
            ISlide slide = ((ITimeCollectionItem)interaction).RootTimeParent as ISlide;
            if (slide != null)
            {
                return slide.SubSlides.GetSlide(importer.GetNewGuid(oldGuid));
            }
            return null;
        }

        private static void CreateShapeStates(Zaldaren.QuizmakerImport.Model.Shape qmShape, IShape slShape)
        {
        }

        /// <summary>
        /// Copies appearance, text layout, control styles, timing and animations from the source.
        /// Text settings are applied only to text-box shapes, and only when the shape can be edited
        /// inline or the source is marked editable. Paragraphs are rebuilt at the end for every
        /// text box, whether or not text settings were applied.
        /// </summary>
        private static void FormatShape(Zaldaren.QuizmakerImport.Model.Shape qmShape, IShape shape, SlideBase question, bool applyTextProperties = true)
        {
            // Text properties are applied when the caller allows it and either the shape can be
            // edited inline or the source is marked editable. For example, a shape that is not
            // inline-editable, from a source with Editable false, skips margins, autofit,
            // alignment, wrap, paragraphs and hyperlinks.
            applyTextProperties = applyTextProperties && (shape.CanInlineEdit || qmShape.Editable);

            QMAppearanceImporter.ApplyAppearance(qmShape.Appearance, shape.Appearance, shape.Project as Story, false, shape);

            ITextBoxBase textBoxBase = shape as ITextBoxBase;
            if (textBoxBase != null && applyTextProperties)
            {
                textBoxBase.TextMarginBottom = qmShape.TextMarginB;
                textBoxBase.TextMarginTop = qmShape.TextMarginT;
                textBoxBase.TextMarginRight = qmShape.TextMarginR;
                textBoxBase.TextMarginLeft = qmShape.TextMarginL;
                textBoxBase.TextShadow = qmShape.TextShadow;
                textBoxBase.RightToLeft = qmShape.RightToLeft;

                // Margins are also copied onto the default shape of each state that is a text box,
                // so every state keeps the same text margins. Shadow and direction are not copied
                // to states.
                if (textBoxBase.States.Count > 0)
                {
                    foreach (var state in textBoxBase.States)
                    {
                        ITextBoxBase stateTextBox = state.DefaultShape as ITextBoxBase;

                        if (stateTextBox != null)
                        {
                            stateTextBox.TextMarginBottom = qmShape.TextMarginB;
                            stateTextBox.TextMarginTop = qmShape.TextMarginT;
                            stateTextBox.TextMarginRight = qmShape.TextMarginR;
                            stateTextBox.TextMarginLeft = qmShape.TextMarginL;
                        }
                    }
                }

                // Placeholders take their autofit from the placeholder type, not from the source.
                // A centered title gets AutoSize, a header gets Grow, and every other type gets
                // Shrink.
                IPlaceholder placeholder = textBoxBase as IPlaceholder;

                if (placeholder != null)
                {
                    switch (placeholder.PlaceholderType)
                    {
                        case PlaceholderType.CenteredTitle:
                            textBoxBase.Autofit = Autofit.AutoSize;
                            break;
                        case PlaceholderType.Header:
                            textBoxBase.Autofit = Autofit.Grow;
                            break;
                        default:
                            textBoxBase.Autofit = Autofit.Shrink;
                            break;
                    }

                    // Placeholder defaults (font, style, capitalization, color, alignment,
                    // direction, shadow, zoom and size) are copied only when the source carries
                    // them. Unmatched integers again leave the current value.
                    if (qmShape.PlaceholderDefaults != null)
                    {
                        placeholder.DefaultFontName = qmShape.PlaceholderDefaults.DefaultFontName;
                        placeholder.DefaultFontStyle = (FontStyle)qmShape.PlaceholderDefaults.DefaultFontStyle;

                        switch (qmShape.PlaceholderDefaults.DefaultCapitalizationType)
                        {
                            case (int)Capitalization.None:
                                placeholder.DefaultCapitalizationType = CapitalizationType.None;
                                break;

                            case (int)Capitalization.All:
                                placeholder.DefaultCapitalizationType = CapitalizationType.All;
                                break;

                            case (int)Capitalization.FirstWord:
                                placeholder.DefaultCapitalizationType = CapitalizationType.FirstWord;
                                break;

                            case (int)Capitalization.EachWord:
                                placeholder.DefaultCapitalizationType = CapitalizationType.EachWord;
                                break;
                        }

                        // The stored color is turned into a theme color by QMThemeImporter.
                        placeholder.DefaultForeColor = QMThemeImporter.GetThemeColor(
                            qmShape.PlaceholderDefaults.DefaultForeColor);

                        switch (qmShape.PlaceholderDefaults.DefaultVerticalAlign)
                        {
                            case (int)VerticalAlignment.None:
                                placeholder.DefaultVerticalAlign = VerticalAlign.None;
                                break;

                            case (int)VerticalAlignment.Top:
                                placeholder.DefaultVerticalAlign = VerticalAlign.Top;
                                break;

                            case (int)VerticalAlignment.Middle:
                                placeholder.DefaultVerticalAlign = VerticalAlign.Middle;
                                break;

                            case (int)VerticalAlignment.Bottom:
                                placeholder.DefaultVerticalAlign = VerticalAlign.Bottom;
                                break;
                        }

                        switch (qmShape.PlaceholderDefaults.DefaultHorizontalAlign)
                        {
                            case (int)HorizontalAlignment.None:
                                placeholder.DefaultHorizontalAlign = HorizontalAlign.None;
                                break;

                            case (int)HorizontalAlignment.Left:
                                placeholder.DefaultHorizontalAlign = HorizontalAlign.Left;
                                break;

                            case (int)HorizontalAlignment.Center:
                                placeholder.DefaultHorizontalAlign = HorizontalAlign.Center;
                                break;

                            case (int)HorizontalAlignment.Right:
                                placeholder.DefaultHorizontalAlign = HorizontalAlign.Right;
                                break;

                            case (int)HorizontalAlignment.Justify:
                                placeholder.DefaultHorizontalAlign = HorizontalAlign.Justify;
                                break;
                        }

                        switch (qmShape.PlaceholderDefaults.DefaultTextDirection)
                        {
                            case (int)TextDirection.None:
                                placeholder.DefaultTextDirection = Zaldaren.Enums.TextDirection.None;
                                break;

                            case (int)TextDirection.RotateAllText90:
                                placeholder.DefaultTextDirection = Zaldaren.Enums.TextDirection.RotateAllText90;
                                break;

                            case (int)TextDirection.Vertical:
                                placeholder.DefaultTextDirection = Zaldaren.Enums.TextDirection.Vertical;
                                break;

                            case (int)TextDirection.Vertical270Degrees:
                                placeholder.DefaultTextDirection = Zaldaren.Enums.TextDirection.Vertical270Degrees;
                                break;
                        }

                        placeholder.DefaultTextShadow = qmShape.PlaceholderDefaults.DefaultTextShadow;
                        placeholder.DefaultZoom = qmShape.PlaceholderDefaults.DefaultZoom;

                        placeholder.SetDefaultFontSize(qmShape.PlaceholderDefaults.DefaultFontSize);
                    }
                }
                else
                {
                    #region autofit

                    // Non-placeholder text boxes take autofit and vertical alignment from the
                    // source integers. An integer that matches no case leaves the current setting.
                    switch (qmShape.Autofit)
                    {
                        case (int)QuizmakerImport.TextAutofit.None:
                            textBoxBase.Autofit = Autofit.None;
                            break;

                        case (int)QuizmakerImport.TextAutofit.Shrink:
                            textBoxBase.Autofit = Autofit.Shrink;
                            break;

                        case (int)QuizmakerImport.TextAutofit.Grow:
                            textBoxBase.Autofit = Autofit.Grow;
                            break;

                        case (int)QuizmakerImport.TextAutofit.AutoSize:
                            textBoxBase.Autofit = Autofit.AutoSize;
                            break;
                    }

                    #endregion

                    #region text alignment

                    switch (qmShape.VerticalAlign)
                    {
                        case (int)VerticalAlignment.None:
                            textBoxBase.VerticalAlign = VerticalAlign.None;
                            break;

                        case (int)VerticalAlignment.Top:
                            textBoxBase.VerticalAlign = VerticalAlign.Top;
                            break;

                        case (int)VerticalAlignment.Middle:
                            textBoxBase.VerticalAlign = VerticalAlign.Middle;
                            break;

                        case (int)VerticalAlignment.Bottom:
                            textBoxBase.VerticalAlign = VerticalAlign.Bottom;
                            break;
                    }

                    #endregion
                }

                // Wrap text is skipped for labeled drop-downs and applied to every other text box.
                if (ShouldApplyWrapText(textBoxBase))
                {
                    textBoxBase.WrapText = qmShape.WrapText;
                }

                // Paragraph timing objects are created here. BuildParagraphs at the end of this
                // method then works from them.
                HookUpParagraphs(qmShape, textBoxBase);

                ITextBox textBox = shape as ITextBox;
                if (textBox != null)
                {
                    // Hyperlinks are copied only for full ITextBox shapes, not for every text-box
                    // base.
                    HookUpHyperlinks(qmShape, textBox);
                }
            }

            // Radio buttons and check boxes get a style and a theme-mapped mark color. Both style
            // switches compare against the same RadioButtonStyle values.
            IRadioButtonShape radio = shape as IRadioButtonShape;
            if (radio != null)
            {
                switch (qmShape.RadioButtonStyle)
                {
                    case (int)RadioButtonStyle.None:
                        radio.Style = Zaldaren.Enums.RadioButtonStyle.None;
                        break;

                    case (int)RadioButtonStyle.Standard:
                        radio.Style = Zaldaren.Enums.RadioButtonStyle.Standard;
                        break;

                    case (int)RadioButtonStyle.Pill:
                        radio.Style = Zaldaren.Enums.RadioButtonStyle.Pill;
                        break;

                    case (int)RadioButtonStyle.Rectangle:
                        radio.Style = Zaldaren.Enums.RadioButtonStyle.Rectangle;
                        break;

                    case (int)RadioButtonStyle.RoundedRectangle:
                        radio.Style = Zaldaren.Enums.RadioButtonStyle.RoundedRectangle;
                        break;
                }
                radio.RadioColor = QMThemeImporter.GetThemeColor(qmShape.RadioColor);
            }

            ICheckBoxShape check = shape as ICheckBoxShape;
            if (check != null)
            {
                switch (qmShape.CheckBoxStyle)
                {
                    case (int)RadioButtonStyle.None:
                        check.Style = Zaldaren.Enums.CheckBoxStyle.None;
                        break;

                    case (int)RadioButtonStyle.Standard:
                        check.Style = Zaldaren.Enums.CheckBoxStyle.Standard;
                        break;

                    case (int)RadioButtonStyle.Pill:
                        check.Style = Zaldaren.Enums.CheckBoxStyle.Pill;
                        break;

                    case (int)RadioButtonStyle.Rectangle:
                        check.Style = Zaldaren.Enums.CheckBoxStyle.Rectangle;
                        break;

                    case (int)RadioButtonStyle.RoundedRectangle:
                        check.Style = Zaldaren.Enums.CheckBoxStyle.RoundedRectangle;
                        break;
                }

                check.CheckColor = QMThemeImporter.GetThemeColor(qmShape.CheckColor);
            }

            // For a source with the Normal button style, a placeholder button gets
            // StandardPlaceholder and any other button gets Standard1. The numbered styles map one
            // to one.
            IButtonShape button = shape as IButtonShape;
            if (button != null)
            {
                switch (qmShape.ButtonStyle)
                {
                    case (int)ButtonAppearance.Normal:
                        button.Style = button is IPlaceholder ? Zaldaren.Enums.ButtonStyle.StandardPlaceholder : Zaldaren.Enums.ButtonStyle.Standard1;
                        break;

                    case (int)ButtonAppearance.Standard1:
                        button.Style = Zaldaren.Enums.ButtonStyle.Standard1;
                        break;

                    case (int)ButtonAppearance.Standard2:
                        button.Style = Zaldaren.Enums.ButtonStyle.Standard2;
                        break;

                    case (int)ButtonAppearance.Standard3:
                        button.Style = Zaldaren.Enums.ButtonStyle.Standard3;
                        break;

                    case (int)ButtonAppearance.Standard4:
                        button.Style = Zaldaren.Enums.ButtonStyle.Standard4;
                        break;

                    case (int)ButtonAppearance.Standard5:
                        button.Style = Zaldaren.Enums.ButtonStyle.Standard5;
                        break;

                    case (int)ButtonAppearance.Standard6:
                        button.Style = Zaldaren.Enums.ButtonStyle.Standard6;
                        break;

                }
            }
            

            // Timings and animations are applied to every shape, text or not.
            ApplyTimingsAndEffects(qmShape, shape, question);

            ApplyAnimations(qmShape.Animations, shape.Animations);

            // Called last, after timing and HookUpParagraphs, for every text box, even when text
            // properties were skipped.
            if (textBoxBase != null)
            {
                textBoxBase.BuildParagraphs();
            }
        }

        /// <summary>
        /// Returns the source rectangle as it is. That includes any height changes made in
        /// CreateStorylineShape, and the other parameters don't affect the result.
        /// </summary>
        private static RectangleF FixUpLocation(Zaldaren.QuizmakerImport.Model.Shape qmShape, IShape slShape, ISlideBase slide, IQMProjectImporter projectImporter)
        {
            return qmShape.Location;
        }

        /// <summary>
        /// Linear search over the slide's source shapes that returns the first shape with the given
        /// guid, or null when none matches.
        /// </summary>
        private static Zaldaren.QuizmakerImport.Model.Shape FindQmShape(SlideBase question, Guid guid)
        {
            foreach (Zaldaren.QuizmakerImport.Model.Shape shape in question.Shapes)
            {
                if (shape.Guid == guid)
                {
                    return shape;
                }
            }

            return null;
        }

        /// <summary>
        /// Maps the source guid to its new guid through the importer and asks the slide for that
        /// shape. It relies on AddGuid having been called in CreateStorylineShape.
        /// </summary>
        private static IShape FindSlShape(ISlideBase slide, Zaldaren.QuizmakerImport.Model.Shape qmShape, IQMProjectImporter projectImporter)
        {
            return slide.GetShape(projectImporter.GetNewGuid(qmShape.Guid));
        }

        /// <summary>
        /// Returns false only for labeled drop-downs and true for every other text box.
        /// </summary>
        private static bool ShouldApplyMargins(ITextBoxBase textBox)
        {
            if (textBox is ILabeledDropDownShape)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same rule as ShouldApplyMargins: labeled drop-downs keep their own wrap setting, and
        /// every other text box takes the source value.
        /// </summary>
        private static bool ShouldApplyWrapText(ITextBoxBase textBox)
        {
            if (textBox is ILabeledDropDownShape)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates one ParagraphShape per source paragraph, passing the text box to the
        /// constructor. Each paragraph gets its character range and timing, and the method keeps no
        /// reference to it. A source with no paragraphs adds nothing.
        /// </summary>
        private static void HookUpParagraphs(Zaldaren.QuizmakerImport.Model.Shape qmShape, ITextBoxBase textBox)
        {
            foreach (var qmParagraph in qmShape.Paragraphs)
            {
                var p = new Zaldaren.Design.Shapes.ParagraphShape(textBox)
                {
                    Start = qmParagraph.Start,
                    End = qmParagraph.End
                };
                p.StartTime = qmParagraph.StartTime;
                p.EndTime = qmParagraph.EndTime;
                p.ShowUntilEnd = qmParagraph.ShowUntilEnd;
                p.AlwaysShow = qmParagraph.AlwaysShow;
            }
        }

        /// <summary>
        /// Only picture shapes whose source renderer exists and is valid are affected. The renderer
        /// type name picks a matching renderer from ShapeRendererCreator. Polygon and star
        /// renderers also receive their side or point count. An unknown name gives a null renderer,
        /// and that null is still assigned, which clears any renderer the picture had.
        /// </summary>
        private static void InitializeRenderer(Zaldaren.QuizmakerImport.Model.Shape qmShape, IShape shape)
        {
            Zaldaren.Design.Shapes.IPictureShape picture = shape as Zaldaren.Design.Shapes.IPictureShape;

            if (picture != null && qmShape.Renderer != null && qmShape.Renderer.IsValid)
            {
                IShapeRenderer renderer;
                switch (qmShape.Renderer.TypeName)
                {
                    case "RoundedRectangleShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.RoundedRectangle, picture);
                        break;

                    case "SnipSingleCornerShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.SnipSingleCorner, picture);
                        break;

                    case "SnipSameSideCornerShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.SnipSameSideCorner, picture);
                        break;

                    case "SnipDiagonalCornerShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.SnipDiagonalCorner, picture);
                        break;

                    case "SnipAndRoundSingleCornerShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.SnipAndRoundSingleCorner, picture);
                        break;

                    case "RoundSingleCornerShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.RoundSingleCorner, picture);
                        break;

                    case "RoundSameSideCornerShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.RoundSameSideCorner, picture);
                        break;

                    case "RoundDiagonalCornerShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.RoundDiagonalCorner, picture);
                        break;

                    case "OvalShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.Oval, picture);
                        break;

                    case "TriangleShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.Triangle, picture);
                        break;

                    case "RightTriangleShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.RightTriangle, picture);
                        break;

                    case "ParallelogramShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.Parallelogram, picture);
                        break;

                    case "TrapezoidShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.Trapezoid, picture);
                        break;

                    case "DiamondShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.Diamond, picture);
                        break;

                    case "PolygonShapeRenderer":
                        renderer = ShapeRendererCreator.CreatePolygonShapeRendererForPictureShape(picture, qmShape.Renderer.PolygonSides);
                        break;

                    case "FrameShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.Frame, picture);
                        break;

                    case "HalfFrameShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.HalfFrame, picture);
                        break;

                    case "LShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.LShape, picture);
                        break;

                    case "DiagonalStripeShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.DiagonalStripe, picture);
                        break;

                    case "CrossShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.Cross, picture);
                        break;

                    case "PlaqueShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.Plaque, picture);
                        break;

                    case "CanShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.Can, picture);
                        break;

                    case "CubeShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.Cube, picture);
                        break;

                    case "BevelShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.Bevel, picture);
                        break;

                    case "DonutShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.Donut, picture);
                        break;

                    case "NoSymbolShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.NoSymbol, picture);
                        break;

                    case "FoldedCornerShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.FoldedCorner, picture);
                        break;

                    case "SmileyFaceShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.SmileyFace, picture);
                        break;

                    case "LightningBoltShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.LightningBolt, picture);
                        break;

                    case "MoonShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.Moon, picture);
                        break;

                    case "RightArrowShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.RightArrow, picture);
                        break;

                    case "LeftArrowShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.LeftArrow, picture);
                        break;

                    case "UpArrowShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.UpArrow, picture);
                        break;

                    case "DownArrowShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.DownArrow, picture);
                        break;

                    case "LeftRightArrowShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.LeftRightArrow, picture);
                        break;

                    case "UpDownArrowShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.UpDownArrow, picture);
                        break;

                    case "StripedRightArrowShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.StripedRightArrow, picture);
                        break;

                    case "NotchedRightArrowShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.NotchedRightArrow, picture);
                        break;

                    case "PentagonArrowShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.PentagonArrow, picture);
                        break;

                    case "ChevronShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.Chevron, picture);
                        break;

                    case "PlusShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.Plus, picture);
                        break;

                    case "MinusShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.Minus, picture);
                        break;

                    case "MultiplyShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.Multiply, picture);
                        break;

                    case "DivisionShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.Division, picture);
                        break;

                    case "EqualShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.Equal, picture);
                        break;

                    case "NotEqualShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.NotEqual, picture);
                        break;

                    case "Explosion1ShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.Explosion1, picture);
                        break;

                    case "Explosion2ShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.Explosion2, picture);
                        break;

                    case "StarShapeRenderer":
                        renderer = ShapeRendererCreator.CreateStarShapeRendererForPictureShape(picture, qmShape.Renderer.StarPoints);
                        break;

                    case "RectangularCalloutShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.RectangularCalloutShape, picture);
                        break;

                    case "RoundedRectangularCalloutShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.RoundedRectangularCalloutShape, picture);
                        break;

                    case "OvalCalloutShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.OvalCallout, picture);
                        break;

                    case "LegacyOvalCalloutShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.LegacyOvalCallout, picture);
                        break;

                    case "LegacyRectangularCalloutShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.LegacyRectangularCalloutShape, picture);
                        break;

                    case "LegacyRoundedRectangularCalloutShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.LegacyRoundedRectangularCalloutShape, picture);
                        break;

                    case "LineCallout1ShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.LineCallout1, picture);
                        break;

                    case "LineCallout2ShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.LineCallout2, picture);
                        break;

                    case "LineCallout3ShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.LineCallout3, picture);
                        break;

                    case "LineCallout1AccentBarShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.LineCallout1AccentBar, picture);
                        break;

                    case "LineCallout2AccentBarShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.LineCallout2AccentBar, picture);
                        break;

                    case "LineCallout3AccentBarShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.LineCallout3AccentBar, picture);
                        break;

                    case "LineCallout1NoBorderShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.LineCallout1NoBorder, picture);
                        break;

                    case "LineCallout2NoBorderShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.LineCallout2NoBorder, picture);
                        break;

                    case "LineCallout3NoBorderShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.LineCallout3NoBorder, picture);
                        break;

                    case "LineCallout1BorderAndAccentBarShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.LineCallout1BorderAndAccentBar, picture);
                        break;

                    case "LineCallout2BorderAndAccentBarShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.LineCallout2BorderAndAccentBar, picture);
                        break;

                    case "LineCallout3BorderAndAccentBarShapeRenderer":
                        renderer = ShapeRendererCreator.Create(ShapeRendererType.LineCallout3BorderAndAccentBar, picture);
                        break;

                    default:
                        renderer = null;
                        break;
                }

                // A solid fill is set only when a renderer was created, so a picture whose
                // renderer was cleared keeps its fill type.
                if (renderer != null)
                {
                    picture.Appearance.FillType = FillType.Solid;
                }

                picture.Renderer = renderer;
            }
        }

        /// <summary>
        /// Copies geometry from the source renderer onto whichever renderer interfaces the shape's
        /// renderer implements. One renderer can match several blocks, and each matching block
        /// runs. The offset is copied only when the source says it has one. Nothing is done when
        /// the source renderer is not valid.
        /// </summary>
        private static void HookUpRenderer(Zaldaren.QuizmakerImport.Model.Shape qmShape, IShape shape)
        {
            Zaldaren.QuizmakerImport.Model.Renderer qmRenderer = qmShape.Renderer;

            if (qmRenderer.IsValid)
            {
                if (qmRenderer.HasOffset)
                {
                    IOffsetDrawingShapeRenderer offsetRenderer = shape.Renderer as IOffsetDrawingShapeRenderer;
                    if (offsetRenderer != null)
                    {
                        offsetRenderer.Offset = qmRenderer.Offset;
                    }
                }

                ITriangleShapeRenderer triangle = shape.Renderer as ITriangleShapeRenderer;
                if (triangle != null)
                {
                    triangle.Vertex = qmRenderer.Vertex;
                }

                // Frame renderers take both height and width here. Those that also implement
                // IFrameShapeRenderer get their width set again in the next block.
                IFrameBaseShapeRenderer frameHeight = shape.Renderer as IFrameBaseShapeRenderer;
                if (frameHeight != null)
                {
                    frameHeight.FrameHeight = qmRenderer.FrameHeight;
                    frameHeight.FrameWidth = qmRenderer.FrameWidth;
                }

                IFrameShapeRenderer frame = shape.Renderer as IFrameShapeRenderer;
                if (frame != null)
                {
                    frame.FrameWidth = qmRenderer.FrameWidth;
                }

                IDoubleCornerRectangleShapeRenderer twoCorner = shape.Renderer as IDoubleCornerRectangleShapeRenderer;
                if (twoCorner != null)
                {
                    twoCorner.RightCorner = qmRenderer.RightCorner;
                    twoCorner.LeftCorner = qmRenderer.LeftCorner;
                }

                IArrowBaseShapeRenderer arrow = shape.Renderer as IArrowBaseShapeRenderer;
                if (arrow != null)
                {
                    arrow.HeadWidth = qmRenderer.HeadWidth;
                    arrow.TailHeight = qmRenderer.TailHeight;
                }

                IDivisionShapeRenderer division = shape.Renderer as IDivisionShapeRenderer;
                if (division != null)
                {
                    division.CircleRadius = qmRenderer.DivisionCircleRadius;
                    division.LineHeight = qmRenderer.DivisionLineHeight;
                    division.SpaceHeight = qmRenderer.DivisionSpaceHeight;
                }

                IEqualShapeRenderer equal = shape.Renderer as IEqualShapeRenderer;
                if (equal != null)
                {
                    equal.EqualHeight = qmRenderer.EqualEqualHeight;
                    equal.SpaceHeight = qmRenderer.EqualSpaceHeight;
                }

                IMinusShapeRenderer minus = shape.Renderer as IMinusShapeRenderer;
                if (minus != null)
                {
                    minus.MinusHeight = qmRenderer.MinusMinusHeight;
                }

                IMultiplyShapeRenderer multiply = shape.Renderer as IMultiplyShapeRenderer;
                if (multiply != null)
                {
                    multiply.MultiplyHeight = qmRenderer.MultiplyMultiplyHeight;
                }

                INotEqualShapeRenderer notEqual = shape.Renderer as INotEqualShapeRenderer;
                if (notEqual != null)
                {
                    notEqual.NotEqualHeight = qmRenderer.NotEqualNotEqualHeight;
                    notEqual.SlashAngle = qmRenderer.NotEqualSlashAngle;
                    notEqual.SpaceHeight = qmRenderer.NotEqualSpaceHeight;
                }

                IArcDrawingShapeRenderer arc = shape.Renderer as IArcDrawingShapeRenderer;
                if (arc != null)
                {
                    arc.AngleOne = qmRenderer.ArcAngleOne;
                    arc.AngleTwo = qmRenderer.ArcAngleTwo;
                }

                IPlusShapeRenderer plus = shape.Renderer as IPlusShapeRenderer;
                if (plus != null)
                {
                    plus.PlusHeight = qmRenderer.PlusPlusHeight;
                }

                IPlaqueShapeRenderer plaque = shape.Renderer as IPlaqueShapeRenderer;
                if (plaque != null)
                {
                    plaque.PlaqueWidth = qmRenderer.PlaquePlaqueWidth;
                }

                IRadiusDrawingShapeRenderer radius = shape.Renderer as IRadiusDrawingShapeRenderer;
                if (radius != null)
                {
                    radius.Radius = qmRenderer.Radius;
                }

                ICalloutBaseShapeRenderer calloutBase = shape.Renderer as ICalloutBaseShapeRenderer;
                if (calloutBase != null)
                {
                    calloutBase.Vertex = qmRenderer.CalloutVertex;
                    calloutBase.ShowVertex = qmRenderer.ShowVertex;
                }

                // Callout points are set by index, from 0 up to the source point count minus one.
                // An empty source list sets no points.
                ILineCalloutBaseShapeRenderer lineCalloutBase = shape.Renderer as ILineCalloutBaseShapeRenderer;
                if (lineCalloutBase != null)
                {
                    for (int i = 0; i < qmRenderer.LineCalloutPoints.Count; i++)
                    {
                        lineCalloutBase.SetPoint(i, qmRenderer.LineCalloutPoints[i]);
                    }
                }

                ILegacyCalloutBaseShapeRenderer legacyCalloutBase = shape.Renderer as ILegacyCalloutBaseShapeRenderer;
                if (legacyCalloutBase != null)
                {
                    legacyCalloutBase.Vertex = qmRenderer.CalloutVertex;
                }
                ICrossShapeRenderer cross = shape.Renderer as ICrossShapeRenderer;
                if (cross != null)
                {
                    cross.CrossWidth = qmRenderer.CrossWidth;
                }

                // Rounded-rectangle renderers take the same Radius value as the general radius
                // block above.
                IRoundedRectangleShapeRenderer roundCorners = shape.Renderer as IRoundedRectangleShapeRenderer;
                if (roundCorners != null)
                {
                    roundCorners.Radius = qmRenderer.Radius;
                }

                ISnipSingleCornerShapeRenderer snipCorner = shape.Renderer as ISnipSingleCornerShapeRenderer;

                if (snipCorner != null)
                {
                    snipCorner.Corner = qmRenderer.Corner;
                }
                IFoldedCornerShapeRenderer foldedCorner = shape.Renderer as IFoldedCornerShapeRenderer;

                if (foldedCorner != null)
                {
                    foldedCorner.Corner = qmRenderer.Corner;
                }
                
            }
        }

        /// <summary>
        /// Starts from the shape's own start time and raises it to the parent's start time when the
        /// parent starts later. For example, a shape at 1000 with a parent at 2500 starts at 2500.
        /// A shape without a parent, or whose parent guid isn't on the slide, keeps its own value.
        /// </summary>
        private static int GetStartTime(Zaldaren.QuizmakerImport.Model.Shape qmShape, SlideBase qmSlide)
        {
            int startTime = qmShape.StartTime;

            if (qmShape.ParentGuid != Guid.Empty)
            {
                Zaldaren.QuizmakerImport.Model.Shape parent = FindQmShape(qmSlide, qmShape.ParentGuid);

                if (parent != null && parent.StartTime > startTime)
                {
                    startTime = parent.StartTime;
                }
            }

            return startTime;
        }

        /// <summary>
        /// Clips the duration so that the shape, counted from its own StartTime, ends no later than
        /// its parent and no later than the slide. For example, with start 1000, duration 5000 and
        /// a parent spanning 0 to 4000, the duration becomes 3000. If the slide lasts 3500, 1000 +
        /// 3000 does not pass it, so the duration stays 3000.
        /// </summary>
        private static int GetDuration(Zaldaren.QuizmakerImport.Model.Shape qmShape, SlideBase qmSlide)
        {
            int dur = qmShape.Duration;

            if (qmShape.ParentGuid != Guid.Empty)
            {
                Zaldaren.QuizmakerImport.Model.Shape parent = FindQmShape(qmSlide, qmShape.ParentGuid);

                if (parent != null)
                {
                    int maxDur = parent.StartTime + parent.Duration;
                    if (qmShape.StartTime + dur > maxDur)
                    {
                        dur = maxDur - qmShape.StartTime;
                    }
                }
            }

            // The slide check runs after the parent check, so the shorter of the two limits wins.
            if (qmShape.StartTime + dur > qmSlide.Duration)
            {
                dur = qmSlide.Duration - qmShape.StartTime;
            }

            return dur;
        }

        /// <summary>
        /// Copies lock, visibility, name, pause and show flags. TypeName is copied unless it is one
        /// of the three listed values, in which case the shape keeps the name the factory gave it.
        /// </summary>
        private static void ApplyTimingsAndEffects(Zaldaren.QuizmakerImport.Model.Shape qmShape, IShape shape, SlideBase qmSlide)
        {
            shape.Locked = qmShape.Locked;
            shape.Hidden = qmShape.Hidden;


            if (qmShape.TypeName != "SequenceDragDrop" && qmShape.TypeName != "WordBankList" && qmShape.TypeName != "WordBankDropSpot")
            {
                shape.TypeName = qmShape.TypeName;
            }
            shape.Name = qmShape.Name;
            // Start time and duration are taken from the source only when it has no paragraphs.
            // Text with paragraphs keeps its timing in the paragraph objects that HookUpParagraphs
            // creates.
            if (qmShape.Paragraphs.Count == 0)
            {
                shape.Duration = GetDuration(qmShape, qmSlide);
                shape.StartTime = GetStartTime(qmShape, qmSlide);
            }
            shape.Pause = qmShape.Pause;
            shape.AlwaysShow = qmShape.AlwaysShow;
            shape.ShowUntilEnd = qmShape.ShowUntilEnd;
        }

        /// <summary>
        /// Copies picture adjustments, theme-mapped colors and converted enum values.
        /// </summary>
        private static void HookUpPictureProperties(Zaldaren.QuizmakerImport.Model.PictureProperties pp, IPictureShape picture)
        {
            picture.BrightnessLevel = pp.BrightnessLevel;
            picture.ContrastLevel = pp.ContrastLevel;
            picture.Zoom = pp.Zoom;

            // The crop is applied only when the source is cropped and the picture's current crop
            // rectangle is at least as wide, or at least as tall, as the source crop. For example,
            // a current 400x300 with a source 500x200 passes on height, so the crop is set.
            if (pp.Cropped)
            {
                if (picture.CropRectangle.Width >= pp.CropRectangle.Width || picture.CropRectangle.Height >= pp.CropRectangle.Height)
                {
                    picture.Cropped = true;
                    picture.CropRectangle = pp.CropRectangle;
                }
            }


            picture.RecolorVariation = QMThemeImporter.GetThemeColor(pp.RecolorVariation);
            
            picture.Brightness = QMPictureFormatImporter.PictureBrightnessFromInt(pp.Brightness);
            picture.Contrast = QMPictureFormatImporter.PictureContrastFromInt(pp.Contrast);
            picture.Recolor = QMPictureFormatImporter.PictureRecolorFromInt(pp.Recolor);
            picture.BlendColor = QMThemeImporter.GetThemeColor(pp.BlendColor);
            picture.BlendMode = QMPictureFormatImporter.PictureBlendModeFromInt(pp.BlendMode);

            picture.ColorKey = pp.ColorKey;
        }

        /// <summary>
        /// Copies the sound's duration, loop, mute, play-all and volume values one to one.
        /// </summary>
        private static void HookUpSoundProperties(Zaldaren.QuizmakerImport.Model.SoundProperties sp, ISound sound)
        {
            sound.Duration = sp.Duration;
            sound.Loop = sp.Loop;
            sound.Mute = sp.Mute;
            sound.PlayAll = sp.PlayAll;
            sound.Volume = sp.Volume;
        }

        /// <summary>
        /// Maps the stored video settings onto the video shape. Every switch leaves the current
        /// value when the integer matches no case.
        /// </summary>
        private static void HookUpVideoProperties(Zaldaren.QuizmakerImport.Model.VideoProperties vp, IVideoShape video)
        {
            #region play

            var playMode = vp.Play;
            switch (playMode)
            {
                case (int)PlayMovie.Never:
                    video.Play = PlayMovie.Never;
                    break;
                case (int)PlayMovie.WhenShown:
                    video.Play = PlayMovie.WhenShown;
                    break;
                case (int)PlayMovie.Clicked:
                    video.Play = PlayMovie.Clicked;
                    break;
                case (int)PlayMovie.Ended:
                    video.Play = PlayMovie.Ended;
                    break;
            }

            #endregion

            video.Volume = vp.Volume;
            video.Mute = vp.Mute;
            video.ShowControls = vp.ShowControls;
            video.FullScreen = vp.FullScreen;
            video.Loop = vp.Loop;
            video.Rewind = vp.Rewind;
            video.VideoAsset = (Zaldaren.Design.IVideoAsset)QMAssetImporter.GetAsset(vp.VideoAsset, video.Project as Story);


            #region switch video source type

            // The four stored codes 0 to 3 map to the four source types listed. Any other value
            // leaves the video's source type unchanged.
            var sourceType = vp.VideoSourceType;
            switch (sourceType)
            {
                case 0:
                    video.VideoSourceType = VideoSourceType.Flash;
                    break;

                case 1:
                    video.VideoSourceType = VideoSourceType.MediaPlayer;
                    break;

                case 2:
                    video.VideoSourceType = VideoSourceType.LMSReference;
                    break;

                case 3:
                    video.VideoSourceType = VideoSourceType.QUIMA;
                    break;
            }

            #endregion

            video.FramesPerSecond = vp.FramesPerSecond;
            video.MovieDuration = vp.MovieDuration;
            video.EmbedCode = vp.EmbedCode;
            video.Url = vp.Url;
            video.MovieSize = vp.MovieSize;

            #region switch thumbnail type

            var thumbnailType = vp.ThumbnailType;
            switch (thumbnailType)
            {
                case 0:
                    video.ThumbnailType = ThumbnailType.Default;

                    break;

                case 1:
                    video.ThumbnailType = ThumbnailType.Custom;

                    break;
            }

            #endregion

            #region switch mode

            // Only the Video mode is applied. Any other stored mode leaves the shape's mode as it
            // is.
            if (vp.Mode == (int)Mode.Video)
            {
                video.Mode = VideoMode.Video;
            }


            #endregion

            #region switch player layout

            var displayMode = vp.VideoDisplayMode;
            switch (displayMode)
            {
                case (int)PlayerLayout.Right:
                    video.VideoDisplayMode = VideoDisplayMode.Right;
                    break;
                case (int)PlayerLayout.Below:
                    video.VideoDisplayMode = VideoDisplayMode.Below;
                    break;
            }

            #endregion

            #region switch browser controls

            switch (vp.BrowserControls)
            {
                case (int)BrowserControls.None:
                    video.BrowserControls = BrowserControls.None;
                    break;

                // Both Always and Auto become Auto.
                case (int)BrowserControls.Always:
                case (int)BrowserControls.Auto:
                    video.BrowserControls = BrowserControls.Auto;
                    break;
            }

            #endregion

            video.SetThumbnail(vp.Thumbnail);
            // After the thumbnail is set, the layer's field named backgroundFrameTime is set to 0
            // by reflection. InvokeMember throws MissingFieldException if the layer's type has no
            // such field.
            video.Layer.GetType().InvokeMember("backgroundFrameTime",
                                                       System.Reflection.BindingFlags.Instance |
                                                       System.Reflection.BindingFlags.Public |
                                                       System.Reflection.BindingFlags.NonPublic |
                                                       System.Reflection.BindingFlags.SetField,
                                                       null, video.Layer, new object[] { 0 });

            // The FLV and source assets are imported through QMAssetImporter, the same way as the
            // main video asset above.
            video.FlvAsset = QMAssetImporter.GetAsset(vp.FlvAsset, video.Project as Story);
            video.SourceAsset = QMAssetImporter.GetAsset(vp.SourceAsset, video.Project as Story);
            video.CompressOnPublish = vp.CompressOnPublish;
        }

        /// <summary>
        /// Maps the web object's URL, layout, browser controls, window size, load mode and
        /// thumbnail. An unmatched integer leaves the current value. Here browser controls accept
        /// only None and Auto.
        /// </summary>
        private static void HookUpWebObjectProperties(Zaldaren.QuizmakerImport.Model.WebObjectProperties webObjectProperties, IWebObjectShape webObject)
        {
            webObject.Url = webObjectProperties.Url;

            #region switch player layout

            var displayMode = webObjectProperties.VideoDisplayMode;
            switch (displayMode)
            {
                case (int)PlayerLayout.Right:
                    webObject.VideoDisplayMode = VideoDisplayMode.Right;
                    break;
                case (int)PlayerLayout.Below:
                    webObject.VideoDisplayMode = VideoDisplayMode.Below;
                    break;
            }

            #endregion

            #region switch browser controls

            switch (webObjectProperties.BrowserControls)
            {
                case (int)BrowserControls.None:
                    webObject.BrowserControls = BrowserControls.None;
                    break;

                case (int)BrowserControls.Auto:
                    webObject.BrowserControls = BrowserControls.Auto;
                    break;
            }

            #endregion

            #region switch browser window size

            switch (webObjectProperties.BrowserWindowSize)
            {
                case (int)BrowserWindowSize.Default:
                    webObject.BrowserWindowSize = BrowserWindowSize.Default;
                    break;

                case (int)BrowserWindowSize.Maximized:
                    webObject.BrowserWindowSize = BrowserWindowSize.Maximized;
                    break;

                case (int)BrowserWindowSize.Custom:
                    webObject.BrowserWindowSize = BrowserWindowSize.Custom;
                    break;
            }

            #endregion

            webObject.BrowserSize = webObjectProperties.BrowserSize;

            #region switch load mode

            // Load mode reuses the PlayMovie values, and unlike video play it also accepts
            // Started.
            var loadMode = webObjectProperties.LoadMode;
            switch (loadMode)
            {
                case (int)PlayMovie.Never:
                    webObject.LoadMode = PlayMovie.Never;
                    break;
                case (int)PlayMovie.WhenShown:
                    webObject.LoadMode = PlayMovie.WhenShown;
                    break;
                case (int)PlayMovie.Clicked:
                    webObject.LoadMode = PlayMovie.Clicked;
                    break;
                case (int)PlayMovie.Started:
                    webObject.LoadMode = PlayMovie.Started;
                    break;
            }

            #endregion

            #region switch thumbnail type

            var thumbnailType = webObjectProperties.ThumbnailType;
            switch (thumbnailType)
            {
                case (int)ThumbnailType.Default:
                    webObject.ThumbnailType = ThumbnailType.Default;
                    break;

                case (int)ThumbnailType.Custom:
                    webObject.ThumbnailType = ThumbnailType.Custom;
                    break;
            }

            #endregion

            webObject.Thumbnail = webObjectProperties.Thumbnail;
        }

        /// <summary>
        /// Passes the source's hyperlink table to the Hashtable overload.
        /// </summary>
        private static void HookUpHyperlinks(Zaldaren.QuizmakerImport.Model.Shape qmShape, ITextBox textbox)
        {
            HookUpHyperlinks(qmShape.Hyperlinks, textbox);
        }

        /// <summary>
        /// Adds one hyperlink per table entry whose value is a text hyperlink, then refreshes the
        /// text box's links once with UpdateHyperlinks. An integer key is turned into a guid with
        /// IntToGuid, and a Guid key is used as it is. Any other key gets a new random guid. A null
        /// table changes nothing, and UpdateHyperlinks is not called.
        /// </summary>
        private static void HookUpHyperlinks(System.Collections.Hashtable qmHyperlinks, ITextBox textbox)
        {
            IHyperlinkList hyperlinks = textbox.Hyperlinks;

            if (qmHyperlinks != null)
            {
                System.Collections.IDictionaryEnumerator e = qmHyperlinks.GetEnumerator();

                while (e.MoveNext())
                {
                    Guid hyperlinkGuid = Guid.NewGuid();
                    if (e.Key is Int32)
                    {
                        int guid = (int)e.Key;
                        hyperlinkGuid = CommonUtils.IntToGuid(guid);
                    }
                    else if (e.Key is Guid)
                    {
                        Guid guid = (Guid)e.Key;
                        hyperlinkGuid = guid;
                    }

                    if (e.Value is Zaldaren.QuizmakerImport.Model.TextHyperlink)
                    {
                        var qmLink = (Zaldaren.QuizmakerImport.Model.TextHyperlink)e.Value;

                        ITextHyperlink link = new Zaldaren.Design.TextHyperlink(hyperlinkGuid);

                        link.TriggerGuid = qmLink.TriggerGuid;

                        hyperlinks.Add(link);
                    }
                }

                HyperlinkTable.UpdateHyperlinks(textbox, false);
            }

        }

        private static void SetTriggerOptionOptions(ITriggerBase trigger, Zaldaren.QuizmakerImport.Model.Hyperlink qmLink)
        {
        }

        /// <summary>
        /// Entrance and exit follow the same rule. Codes 0, 1 and 7 clear the animation, codes 2 to
        /// 6 create Fade, Float, Fly, Zoom or Wipe, and any other code leaves the current
        /// animation. A resulting animation then gets its direction (if it has one), its level and
        /// its duration from the stored speed.
        /// </summary>
        private static void ApplyAnimations(Zaldaren.QuizmakerImport.Model.Animations qmAnimations, Zaldaren.Design.Animations.IShapeAnimations animations)
        {
            switch (qmAnimations.EntranceAnimation)
            {
                case 0:  //Animationzation.None:
                    animations.Entrance = null;
                    break;
                case 1:  //Animationzation.Custom:
                    animations.Entrance = null;
                    break;
                case 2:  //Animationzation.FadeIn:

                    // The second argument is false for every entrance animation and true for every
                    // exit animation below.
                    animations.Entrance = Zaldaren.Design.Animations.AnimationCreator.CreateAnimation(Zaldaren.Design.Animations.ShapeAnimation.Fade, false);
                    break;

                case 3:  //Animationzation.Float:
                    animations.Entrance = Zaldaren.Design.Animations.AnimationCreator.CreateAnimation(Zaldaren.Design.Animations.ShapeAnimation.Float, false);
                    break;
                case 4:  //Animationzation.FlyIn:
                    animations.Entrance = Zaldaren.Design.Animations.AnimationCreator.CreateAnimation(Zaldaren.Design.Animations.ShapeAnimation.Fly, false);
                    break;
                case 5:  //Animationzation.Zoom:
                    animations.Entrance = Zaldaren.Design.Animations.AnimationCreator.CreateAnimation(Zaldaren.Design.Animations.ShapeAnimation.Zoom, false);
                    break;
                case 6:  //Animationzation.Wipe:
                    animations.Entrance = Zaldaren.Design.Animations.AnimationCreator.CreateAnimation(Zaldaren.Design.Animations.ShapeAnimation.Wipe, false);
                    break;
                case 7:  //Animationzation.Typewriter:
                    animations.Entrance = null;
                    break;
            }
            // Direction is set only on animations that implement IShapeDirectionAnimation. Level
            // and duration are set on every non-null entrance.
            if (animations.Entrance != null)
            {
                var flyOn = animations.Entrance as Zaldaren.Design.Animations.IShapeDirectionAnimation;
                if (flyOn != null)
                {
                    flyOn.Direction = AnimationDirectionFromInt(qmAnimations.EntranceDirection);
                }
                animations.Entrance.Level = AnimationLevelFromInt(qmAnimations.EntranceLevel);
                animations.Entrance.Duration = Zaldaren.Design.Animations.ShapeAnimationLegacyDeserializer.ConvertAnimationSpeedToSpan(qmAnimations.EntranceSpeed);
            }

            switch (qmAnimations.ExitAnimation)
            {
                case 0:   //Animationzation.None:
                    animations.Exit = null;
                    break;
                case 1:   //Animationzation.Custom:
                    animations.Exit = null;
                    break;
                case 2:   //Animationzation.FadeIn:                    
                    animations.Exit = Zaldaren.Design.Animations.AnimationCreator.CreateAnimation(Zaldaren.Design.Animations.ShapeAnimation.Fade, true);
                    break;
                case 3:   //Animationzation.Float:
                    animations.Exit = Zaldaren.Design.Animations.AnimationCreator.CreateAnimation(Zaldaren.Design.Animations.ShapeAnimation.Float, true);
                    break;
                case 4:   //Animationzation.FlyIn:
                    animations.Exit = Zaldaren.Design.Animations.AnimationCreator.CreateAnimation(Zaldaren.Design.Animations.ShapeAnimation.Fly, true);
                    break;
                case 5:   //Animationzation.Zoom:
                    animations.Exit = Zaldaren.Design.Animations.AnimationCreator.CreateAnimation(Zaldaren.Design.Animations.ShapeAnimation.Zoom, true);
                    break;
                case 6:   //Animationzation.Wipe:
                    animations.Exit = Zaldaren.Design.Animations.AnimationCreator.CreateAnimation(Zaldaren.Design.Animations.ShapeAnimation.Wipe, true);
                    break;
                case 7:   //Animationzation.Typewriter:
                    animations.Exit = null;
                    break;
            }
            if (animations.Exit != null)
            {
                var flyOff = animations.Exit as Zaldaren.Design.Animations.IShapeDirectionAnimation;
                if (flyOff != null)
                {
                    flyOff.Direction = AnimationDirectionFromInt(qmAnimations.ExitDirection);
                }
                animations.Exit.Level = AnimationLevelFromInt(qmAnimations.ExitLevel);
                animations.Exit.Duration = Zaldaren.Design.Animations.ShapeAnimationLegacyDeserializer.ConvertAnimationSpeedToSpan(qmAnimations.ExitSpeed);
            }
        }

        /// <summary>
        /// Codes 1 and 2 map to All and BulletOrParagraph. Code 0 and any other code give
        /// AsOneObject.
        /// </summary>
        private static Zaldaren.Enums.AnimateByLevel AnimationLevelFromInt(int i)
        {
            var z = AnimateByLevel.AsOneObject;

            switch (i)
            {
                case 0:  //other = none = 0
                    z = AnimateByLevel.AsOneObject;
                    break;
                case 1:  //EntrainceLevel.AllAtOnce:
                    z = AnimateByLevel.All;
                    break;
                case 2:  //EntrainceLevel.ByParagraph:
                    z = AnimateByLevel.BulletOrParagraph;
                    break;

            }

            return z;
        }

        /// <summary>
        /// Maps nine stored codes to directions. Codes 3 and 7, and any code not listed, fall back
        /// to Up.
        /// </summary>
        private static Zaldaren.Enums.Direction AnimationDirectionFromInt(int i)
        {
            Zaldaren.Enums.Direction z;

            switch (i)
            {
                case 0: //Direction.Up:
                    z = Direction.Up;
                    break;
                case 1: // Direction.Right:
                    z = Direction.Right;
                    break;
                case 2: //Direction.Down:
                    z = Direction.Down;
                    break;
                case 4: //Direction.DownRight:
                    z = Direction.DownRight;
                    break;
                case 5: //Direction.UpRight:
                    z = Direction.UpRight;
                    break;
                case 6: //Direction.Horizontal:
                    z = Direction.Horizontal;
                    break;
                case 8: //Direction.DownLeft:
                    z = Direction.DownLeft;
                    break;
                case 9: //Direction.Vertical:
                    z = Direction.Vertical;
                    break;
                case 10: //Direction.UpLeft:
                    z = Direction.UpLeft;
                    break;
                default:
                    z = Direction.Up;
                    break;
            }

            return z;
        }

        /// <summary>
        /// Finds the feedback sub-slide that a choice's scoring data points to and fills it with
        /// the source's feedback text. Survey interactions use the Result feedback type, correct
        /// choices use Correct, and all others use Incorrect. Branching type and target come from
        /// the choice's scoring data. Nothing happens when either argument is null, the choice is
        /// not on a full slide, or no sub-slide matches.
        /// </summary>
        private static void FixUpSubSlide(IShape choiceShape, Zaldaren.QuizmakerImport.Model.Shape qmShape, IInteractionBaseShape interaction, System.Collections.Hashtable hyperlinks, Zaldaren.QuizmakerImport.Model.Asset audioAsset)
        {
            if (choiceShape == null || qmShape == null)
            {
                return;
            }

            ISlide slide = choiceShape.Slide as ISlide;

            if (slide != null)
            {
                IScoringData scoring = choiceShape.GetScoringDataInstance();

                ISubSlide feedbackSlide = slide.SubSlides.GetSlide(scoring.FeedbackGuid);

                if (feedbackSlide != null)
                {
                    FeedbackSlideType fst = FeedbackSlideType.Incorrect;

                    if (interaction.IsSurvey)
                    {
                        fst = FeedbackSlideType.Result;
                    }
                    else if (scoring.Correct)
                    {
                        fst = FeedbackSlideType.Correct;
                    }

                    ShapeBranchingType bt = scoring.BranchingData.BranchingType;

                    Guid branchGuid = scoring.BranchingData.BranchGuid;

                    FixUpSubSlide(feedbackSlide, qmShape.FeedbackText, fst, bt, branchGuid, interaction, hyperlinks, audioAsset);
                }
            }
        }

        /// <summary>
        /// Fills a feedback sub-slide. When a hyperlink table is supplied, the text is recolored,
        /// the sub-slide is rebuilt with the feedback type and branch, and the links are re-added.
        /// When an audio asset is supplied, a sound made from its temp file is added to the
        /// sub-slide. A null sub-slide returns at once.
        /// </summary>
        private static void FixUpSubSlide(ISubSlide subSlide, string text, FeedbackSlideType fst, Zaldaren.Enums.ShapeBranchingType bt, Guid branchGuid, IInteractionBaseShape interaction, System.Collections.Hashtable hyperlinks, Zaldaren.QuizmakerImport.Model.Asset audioAsset)
        {
            if (subSlide == null)
            {
                return;
            }

            if (hyperlinks != null)
            {
                // The feedback text box is fetched before FixUpSubslide runs, and that same
                // reference receives the hyperlinks afterwards.
                ITextBox textbox = InteractionBase.GetSubSlideFeedbackTextBox(subSlide);

                text = FixUpSubSlideTextColor(subSlide, text);

                InteractionBase.FixUpSubslide(
                    subSlide,
                    text,
                    fst, bt, branchGuid,
                    null, new List<ITriggerBase>(), interaction);

                if (textbox != null)
                {
                    HookUpHyperlinks(hyperlinks, textbox);
                }
            }

            if (audioAsset != null)
            {
                string file = audioAsset.TempFileName;
                Zaldaren.Design.ShapeFactory.Create<ElbeLia.Shapes.CompositeSound>(s => s.Initialize(subSlide, file));
            }
        }

        /// <summary>
        /// Loads the text into an editor bound to the sub-slide's feedback text box, selects
        /// everything, and applies that text box's default color, font name and point size. It
        /// returns the editor's resulting state. Without a feedback text box the text comes back
        /// unchanged.
        /// </summary>
        private static string FixUpSubSlideTextColor(ISubSlide subSlide, string text)
        {
            ITextBox textbox = InteractionBase.GetSubSlideFeedbackTextBox(subSlide);

            if (textbox != null)
            {
                // The color is resolved against the text box's theme colors and color scheme, so
                // the text gets a concrete color, not a theme reference.
                Color c = textbox.DefaultForeColor.ToColor(textbox.ThemeColors, textbox.ColorScheme);
                string fontName = textbox.DefaultFontName;
                float fontSize = textbox.DefaultFont.SizeInPoints;

                using (Zaldaren.Design.TextEditor textEditor = new TextEditor(textbox as ITextBaseFormat))
                {
                    textEditor.LoadRtfOrState(text);

                    textEditor.Control.SelectAll();

                    ITextFont font = textEditor.Control.Document.Selection.Font;
                    font.ForeColor = (TextColor)c;
                    font.Name = fontName;
                    font.Size = fontSize;

                    text = textEditor.Control.Document.State;
                }
            }

            return text;
        }


    }
}
