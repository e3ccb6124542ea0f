/*
 * Converts the shapes of an Open XML slide, layout or master into scene shapes and records each
 * result for later passes. ImportShape is the entry point. SmartArt frames and groups recurse into
 * it once per child; every other element goes through a chain of Try methods, each of which
 * reports whether it claimed the element. The result then gets names, fill, line, effects, text,
 * picture settings and bounds, and a slide placeholder may be swapped for a concrete text box,
 * picture, media or table shape. Callers must call StartSlidelike and StartSlidePlaceholderTrack
 * before a slide's shapes and DeleteUnusedPlaceholders after them.
 */
#nullable enable
#pragma warning disable CS8618

using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Doubles.IO;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Text;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Model.Text;
using ElbeLia.Import.PowerPoint.OpenXml;
using ElbeLia.Controls;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Office2019.Drawing.SVG;
using DocumentFormat.OpenXml.Packaging;
using Path = System.IO.Path;
using Picture = DocumentFormat.OpenXml.Presentation.Picture;
using PlaceholderValues = DocumentFormat.OpenXml.Presentation.PlaceholderValues;
using Simple = Zaldaren.Design.Shapes.Simple;
using ColorMapImport=ElbeLia.Import.PowerPoint.Colors.ColorMapImport;
using ColorImport=ElbeLia.Import.PowerPoint.Colors.ColorImport;
using FontImport=ElbeLia.Import.PowerPoint.Text.FontImport;
using FontSchemeImport=ElbeLia.Import.PowerPoint.Text.FontSchemeImport;
using ThemelikeImport=ElbeLia.Import.PowerPoint.Themes.ThemelikeImport;
using System;
using System.Collections.Generic;
using System.Linq;

#pragma warning restore CS8618

namespace ElbeLia.Import.PowerPoint.Shapes;

/// <summary>
/// One instance serves a whole import. The imported-shape list, the per-slide shape lists, the
/// pending hyperlinks and the layout placeholder map keep growing across slides. Only the per-part
/// id lookup and the placeholder use counts are replaced when a new slide or part starts.
/// </summary>
internal class ShapeImporter
{
    /// <summary>
    /// Lower bound on the number of children that imported successfully. A group or SmartArt frame
    /// with fewer children yields no shape at all. With the value 1, a group that keeps a single
    /// child still becomes a group, and a group whose children were all skipped or all threw is
    /// skipped itself.
    /// </summary>
    private const int MinimumGroupChildCount = 1;

    private PowerPointImporter PowerPointImporter { get; }
    private PresentationDocument PresentationDocument { get; }
    private OpenXml.PresentationImport PresentationImport { get; }
    /// <summary>
    /// Folder holding the PPTA content. Only TryWebObject reads it, and a null value makes that
    /// method throw for every presenter web object, which aborts that one shape.
    /// </summary>
    private string? PptaContentPath { get; }
    /// <summary>
    /// Supplies the presentation size that ApplyText passes to UpdateSlideSize before text is set.
    /// </summary>
    private ElbeLia.Import.Common.ImportResizeOptions ImportResizeOptions { get; }
    /// <summary>
    /// Only its project's font-scaling flag is read, when ApplyPlaceholderFont converts an imported
    /// font size into a default size.
    /// </summary>
    private IScene ImportedScene { get; }

    public IReadOnlyList<ImportedShape> ImportedShapes => importedShapes;
    /// <summary>
    /// The exposed dictionary is the current field value. StartSlidelike swaps in a new dictionary
    /// instead of clearing the old one, so a reference taken earlier keeps the previous part's
    /// entries.
    /// </summary>
    public IReadOnlyDictionary<long, ImportedShape> SlideImportedShapesById => slideImportedShapesById;
    public IReadOnlyDictionary<ISlide, List<IShape>> StorylineShapeListsBySlide => storylineShapeListsBySlide;
    /// <summary>
    /// Hyperlinks found in text runs are only queued here with their character ranges. Applying
    /// them to the text boxes is left to whoever reads this list after import.
    /// </summary>
    public IReadOnlyList<Actions.PendingHyperlink> PendingHyperlinks => pendingHyperlinks;
    /// <summary>
    /// Filled by CreateRichText for slide and layout text only, never for notes text. The outer key
    /// is the source shape id, the inner key the zero-based paragraph index, and the value is the
    /// paragraph's plain text as read back from the editor.
    /// </summary>
    public IReadOnlyDictionary<long, Dictionary<int, string>> NonNoteParagraphTextByIndexByShapeId => nonNoteParagraphTextByIndexByShapeId;
    
    /// <summary>
    /// Grows across every part of the import and is never reset. A shape whose id repeats stays in
    /// this list twice even though the id dictionary keeps only the last one.
    /// </summary>
    readonly List<ImportedShape> importedShapes = [];
    /// <summary>
    /// Lookup of the current part's imported shapes by source shape id. A later shape with the same
    /// id overwrites the earlier entry.
    /// </summary>
    Dictionary<long, ImportedShape> slideImportedShapesById = [];
    /// <summary>
    /// Filled by CacheMorphData in import order. Presenter web and video objects return from
    /// ImportShape before that call, so they never appear in these lists.
    /// </summary>
    readonly Dictionary<ISlide, List<IShape>> storylineShapeListsBySlide = [];
    /// <summary>
    /// Backing list for PendingHyperlinks. CreateRichText removes any entry that covers exactly the
    /// same shape and character range before it adds a new one, so re-importing a run does not
    /// leave duplicates.
    /// </summary>
    readonly List<Actions.PendingHyperlink> pendingHyperlinks = [];
    /// <summary>
    /// Backing store for NonNoteParagraphTextByIndexByShapeId. Repeated writes for the same shape
    /// and paragraph index overwrite the stored text.
    /// </summary>
    readonly Dictionary<long, Dictionary<int, string>> nonNoteParagraphTextByIndexByShapeId = [];
    /// <summary>
    /// Counts how many source placeholders matched each shape that was already on the current
    /// slide. StartSlidePlaceholderTrack seeds every such shape with zero. TryPlaceholder
    /// increments with the indexer, so a guid that was not seeded makes that increment throw.
    /// DeleteUnusedPlaceholders then removes the shapes still at zero.
    /// </summary>
    Dictionary<Guid, int> slidePlaceholderUseByGuid = [];
    /// <summary>
    /// Placeholders created while importing layouts or masters, keyed by their source context.
    /// Slide import uses this map to learn which layout placeholder a slide placeholder inherits
    /// from. It is never cleared, so layouts must be imported before the slides that need to match
    /// against them.
    /// </summary>
    readonly Dictionary<Placeholders.PlaceholderContext, IPlaceholder> nonSlideStorylinePlaceholdersByContext = [];

    /// <summary>
    /// Only stores its collaborators. No import work happens until ImportShape is called.
    /// </summary>
    public ShapeImporter(PowerPointImporter powerPointImporter, PresentationDocument presentationDocument, OpenXml.PresentationImport presentationImport, string? pptaContentPath, ElbeLia.Import.Common.ImportResizeOptions importResizeOptions, IScene importedScene)
    {
        PowerPointImporter = powerPointImporter;
        PresentationDocument = presentationDocument;
        PresentationImport = presentationImport;
        PptaContentPath = pptaContentPath;
        ImportResizeOptions = importResizeOptions;
        ImportedScene = importedScene;
    }

    /// <summary>
    /// Call at the start of each slide, layout or master so that id lookups never see shapes from
    /// another part.
    /// </summary>
    public void StartSlidelike()
    {
        slideImportedShapesById = [];
    }
    
    /// <summary>
    /// Import the specified shape and return the resulting Storyline shape, or <c>null</c> if it was skipped.
    /// </summary>
    public IShape? ImportShape(ImportShapeContext context)
    {
        // The fallback flag stays NotFallback for SmartArt and groups. Only the TryShape route can
        // report that a preset geometry was replaced by an approximate shape.
        var (themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide) = context;
        var storylineShapeFallback = StorylineShapeFallback.NotFallback;
        IShape? storylineShape;
        // The three routes exclude each other. SmartArt and group import call back into
        // ImportShape for every child, so nesting depth follows the source tree.
        if (shapelike.IsSmartArtGraphicFrame)
            storylineShape = ImportSmartArt(context);
        else if (shapelike.IsGroupShape)
            storylineShape = ImportGroup(context);
        else
            (storylineShape, storylineShapeFallback) = TryShape(context);
        
        // A null shape covers both "no Try method claimed this element" and "claimed but
        // deliberately skipped", such as online video, undefined placeholder types or invalid
        // custom paths. Both cases end in a skip log entry.
        if (storylineShape == null)
        {
            PowerPointImportLog.ShapeSkipped(shapelike);
            return null;
        }

        PowerPointImportLog.ShapeImported(shapelike, storylineShape);
        
        // Every shape imported onto a layout is flagged as a layout shape, whatever route produced
        // it, before any attributes are applied.
        if (storylineSlide is IBaseLayout)
            storylineShape.IsLayoutShape = true;

        // Create a placeholder and return early if this is a presenter web object/video object.
        if (shapelike.IsPresenterWebObject || shapelike.IsPresenterVideoObject)
        {
            // Presenter web and video objects are recorded but skip attributes, placeholder
            // upgrade, the hidden flag and the per-slide shape list. TryWebObject already sets
            // their bounds itself.
            RecordShape(slidelikePart, shapelike, storylineShape);
            return storylineShape;
        }
        
        // Apply PowerPoint shape attributes to storylineShape
        ApplyAttributes(context, storylineShape, storylineShapeFallback);

        // Try to match and upgrade placeholder shapes to the corresponding shape from the slide
        if (storylineShape is IPlaceholderShape placeholderShape && TryPlaceholderUpgrade(context, placeholderShape) is {} upgradedShape)
        {
            // Detach the layout shape
            if (storylineSlide is not IBaseLayout)
                placeholderShape.Owner = null;

            // Apply PowerPoint placeholder attributes to upgradedShape
            ApplyAttributes(context, upgradedShape, StorylineShapeFallback.NotFallback);
            
            // From here on the upgraded shape replaces the placeholder. The hidden flag, the
            // record and the per-slide list all refer to it, and the detached layout placeholder
            // is no longer tracked.
            storylineShape = upgradedShape;
        }

        // The hidden flag is only ever set, never cleared, so a visible source leaves whatever the
        // factory produced.
        if (shapelike.Hidden)
            storylineShape.Hidden = true;

        // Recording after the upgrade means ImportedShape always points at the final shape that
        // stays on the slide.
        RecordShape(slidelikePart, shapelike, storylineShape);

        CacheMorphData(storylineSlide, storylineShape, shapelike);
        
        return storylineShape;
    }

    /// <summary>
    /// Import the PowerPoint group to a Storyline group shape.
    /// </summary>
    Group? ImportGroup(ImportShapeContext context)
    {
        // Children are imported with the same theme, colour map, slide part and target slide. Only
        // the geometry context changes, so their positions are resolved inside the group's
        // transform.
        var (themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide) = context;
        
        if (!shapelike.IsGroupShape)
        {
            // A non-group here means the router and this method disagree. The mismatch is logged
            // and the element is skipped instead of throwing.
            PowerPointImportLog.AssertFail("Shape is not group");
            return null;
        }

        var transformlike = Transformlike.FromShapelike(shapelike);
        // Nesting the group's transform into a child geometry context lets BoundsImport map child
        // coordinates through every enclosing group, however deep the nesting.
        var groupGeometryContext = new GeometryContext(geometryContext, transformlike);
        var storylineShapes = new List<IShape>();
        
        foreach (var childShapelike in Shapelike.FromChildren(shapelike.ParentPart, shapelike, shapelike.AsGroupShapeElement!))
        {
            // Each child is guarded separately. An exception from one child goes to
            // HandleException, and the loop moves on to the next sibling, so one bad child does
            // not lose the whole group.
            try
            {
                PowerPointImportLog.GroupChildShapeStart(childShapelike);
                
                var childContext = new ImportShapeContext(themelikeImport, colorMapImport, slidelikePart, groupGeometryContext, childShapelike, storylineSlide);
                var storylineShape = ImportShape(childContext);

                if (storylineShape != null)
                    storylineShapes.Add(storylineShape);

                // Cancellation is checked after each child. The group is still built from the
                // children imported so far, and the caller sees a partial group rather than none.
                if (PowerPointImporter.Canceled)
                    break;
            }
            catch (Exception e)
            {
                PowerPointImporter.HandleException(e);
            }
        }

        if (storylineShapes.Count < MinimumGroupChildCount)
            return null;
        
        // Create the group
        var group = ShapeFactory.Create<Group>(storylineSlide);
        foreach (var shape in storylineShapes)
            shape.Parent = group;
        
        return group;
    }

    /// <summary>
    /// Import the PowerPoint SmartArt to a Storyline group shape.
    /// </summary>
    Group? ImportSmartArt(ImportShapeContext context)
    {
        // Mirrors ImportGroup, except that the children come from the SmartArt drawing resolved
        // through the package. The frame itself contributes only its transform.
        var (themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide) = context;
        
        if (!shapelike.IsSmartArtGraphicFrame)
        {
            PowerPointImportLog.AssertFail("Shape is not SmartArt");
            return null;
        }
        
        // Logged at information level so that the per-child start entries that follow can be tied
        // to this frame id.
        PowerPointImportLog.Logger.Information("Importing shape ID {ShapeId} as SmartArt shapes...", shapelike.Id);
        
        var transformlike = Transformlike.FromShapelike(shapelike);
        var groupGeometryContext = new GeometryContext(geometryContext, transformlike);
        var storylineShapes = new List<IShape>();
        
        // The children are shapes of the drawing that belongs to the frame. Each one is imported
        // as an ordinary shape, so a child group there would recurse again through ImportShape.
        foreach (var childShapelike in shapelike.SmartArtChildren(PresentationDocument))
        {
            // A failing SmartArt child is handed to HandleException and skipped. The remaining
            // children still form the group.
            try
            {
                PowerPointImportLog.SmartArtChildShapeStart(childShapelike);
                
                var childContext = new ImportShapeContext(themelikeImport, colorMapImport, slidelikePart, groupGeometryContext, childShapelike, storylineSlide);
                var storylineShape = ImportShape(childContext);

                if (storylineShape != null)
                    storylineShapes.Add(storylineShape);

                if (PowerPointImporter.Canceled)
                    break;
            }
            catch (Exception e)
            {
                PowerPointImporter.HandleException(e);
            }
        }

        // When no child survives, the frame yields nothing. ImportShape then logs a skip for the
        // frame itself.
        if (storylineShapes.Count < MinimumGroupChildCount)
            return null;
        
        // Create the group
        var group = ShapeFactory.Create<Group>(storylineSlide);
        foreach (var shape in storylineShapes)
            shape.Parent = group;
        
        return group;
    }

    (IShape? Shape, StorylineShapeFallback StorylineShapeFallback) TryShape(ImportShapeContext context)
    {
        // Groups must be routed by ImportShape, so reaching here with one throws. The order of the
        // chain matters. Placeholders come first, so a picture placeholder is not taken as plain
        // media; then connectors, graphic frames, media and finally other shapes. A Try method
        // that claims the element ends the chain even when its shape is null.
        var (themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide) = context;
        if (shapelike.IsGroupShape)
            throw new Exception("Unexpected group shape");
        
        var (isShape, shape) = TryPlaceholder(context);
        if (isShape)
            return (shape, StorylineShapeFallback.NotFallback);
        (isShape, shape) = TryConnection(context);
        if (isShape)
            return (shape, StorylineShapeFallback.NotFallback);
        (isShape, shape) = TryGraphicFrame(context);
        if (isShape)
            return (shape, StorylineShapeFallback.NotFallback);
        (isShape, shape) = TryMedia(context);
        if (isShape)
            return (shape, StorylineShapeFallback.NotFallback);
        (isShape, shape, var storylineShapeFallback) = TryOtherShape(context);
        if (isShape)
            return (shape, storylineShapeFallback);

        // Nothing claimed the element. ImportShape turns this into a skip.
        return (null, StorylineShapeFallback.NotFallback);
    }

    (bool IsShape, IShape? Shape) TryPlaceholder(ImportShapeContext context)
    {
        // Returns (false, null) for non-placeholders, so later Try methods get a chance. It
        // returns (true, null) for placeholder kinds that are deliberately dropped, and (true,
        // shape) for a reused or newly created placeholder.
        var (themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide) = context;
        
        // Do not import power point web objects as ordinary placeholders.
        if (shapelike.IsPresenterWebObject || shapelike.IsPresenterVideoObject)
            return (false, null);
        
        // An element without placeholder data is not a placeholder, whatever its other flags say.
        var placeholderData = shapelike.PlaceholderData;
        if (placeholderData == null)
            return (false, null);
        
        // A missing type is passed on as null, which the mapping treats as a content placeholder.
        var placeholderType = placeholderData.Type.Nullable();
        var incomingStorylinePlaceholderType = StorylinePlaceholderTypeFromShapelike(placeholderType);
        // Dates, slide numbers, footers, headers, charts, diagrams, slide images and unknown types
        // are claimed but produce no shape. That stops the chain before media or geometry import
        // could pick them up.
        if (incomingStorylinePlaceholderType == PlaceholderType.Undefined)
            return (true, null);
        IPlaceholder? storylinePlaceholder = null;
        var storylineSlideIsLayoutSlide = storylineSlide is IBaseLayout;

        // On an ordinary slide the import first tries to reuse a placeholder already on the target
        // slide instead of creating a duplicate.
        if ( !storylineSlideIsLayoutSlide )
        {
            var slideStorylinePlaceholders = storylineSlide.GetPlaceholders(incomingStorylinePlaceholderType);
            
            // When no placeholder of the exact type exists, content placeholders are tried next.
            // For example, a subtitle with no subtitle slot goes into a content placeholder.
            if (slideStorylinePlaceholders.Count < 1)
                slideStorylinePlaceholders = storylineSlide.GetPlaceholders(PlaceholderType.Content);
            
            storylinePlaceholder = MatchingSlidePlaceholderOrFirst(slidelikePart, slideStorylinePlaceholders, shapelike);
            
            if (storylinePlaceholder != null)
            {
                // Insert the text into the matched placeholder.
                ApplyText(context, (IPlaceholderShape)storylinePlaceholder);
                // Marks the reused placeholder as used so DeleteUnusedPlaceholders keeps it. Two
                // source placeholders that land on the same target shape simply raise its count to
                // two.
                slidePlaceholderUseByGuid[storylinePlaceholder.Guid]++;
            }
        }

        // Layouts always reach this branch, because they never reuse. Slides reach it only when
        // there was nothing to match.
        if (storylinePlaceholder == null)
        {
            // Create the placeholder
            storylinePlaceholder = ShapeFactory.Create<Placeholder>(shape => shape.Initialize(storylineSlide, incomingStorylinePlaceholderType));

            // A factory failure is still treated as claimed, so the element is skipped rather than
            // imported as geometry.
            if (storylinePlaceholder == null)
                return (true, null);

            // We'll want to insert text when creating the storyline placeholder
            ApplyText(context, (IPlaceholderShape)storylinePlaceholder);

            // Placeholders created on a layout or master are remembered by their source context.
            // MatchingSlidePlaceholder can later find which slide placeholder inherits from this
            // one.
            if (storylineSlideIsLayoutSlide)
            {
                var placeholderContext = Placeholders.PlaceholderContext.FromSlidelike(slidelikePart, shapelike);
                nonSlideStorylinePlaceholdersByContext[placeholderContext] = storylinePlaceholder;
            }
            else
            {
                // A placeholder that had to be created on a slide gets linked to the master's
                // first placeholder of the same type. When the master has none, it stays unlinked.
                var masterSlideStorylinePlaceholders = storylineSlide.MasterSlide.GetPlaceholders(incomingStorylinePlaceholderType);
                
                // Just grab the first one.
                if (masterSlideStorylinePlaceholders.Count > 0)
                    storylinePlaceholder.Placeholder = masterSlideStorylinePlaceholders[0];
            }
        }

        if (storylinePlaceholder is IPlaceholderShape placeholderShape)
        {
            // Only picture placeholders get cropping, opacity and recolouring here.
            // ApplyPictureAttributes itself does nothing unless the target is an IPictureShape.
            if (incomingStorylinePlaceholderType == PlaceholderType.Picture)
                ApplyPictureAttributes(PresentationImport.MediaStore, colorMapImport, shapelike, placeholderShape);
        }

        return (true, storylinePlaceholder as IShape);
    }

    /// <summary>
    /// Must run on a freshly prepared slide before its shapes are imported. It replaces the counts
    /// map and seeds every shape currently on the slide with zero uses, asserting that each is a
    /// placeholder.
    /// </summary>
    public void StartSlidePlaceholderTrack(ISlide storylineSlide)
    {
        slidePlaceholderUseByGuid = [];
        foreach (var slideStorylinePlaceholderShape in storylineSlide.Shapes)
        {
            PowerPointImportLog.Assert(slideStorylinePlaceholderShape is IPlaceholderShape, "Shape is not IPlaceholderShape");
            slidePlaceholderUseByGuid[slideStorylinePlaceholderShape.Guid] = 0;
        }
    }

    /// <summary>
    /// Run after a slide's shapes are imported. Every pre-existing shape that no source placeholder
    /// matched is detached by clearing its Owner. Shapes created during import are not in the map
    /// and are left alone.
    /// </summary>
    public void DeleteUnusedPlaceholders(ISlide storylineSlide)
    {
        foreach (var (guid, useCount) in slidePlaceholderUseByGuid)
        {
            if ( useCount == 0 )
                storylineSlide.GetShape(guid).Owner = null;
        }
    }

    /// <summary>
    /// Maps source placeholder kinds onto target placeholder types. For example, null, Object and
    /// Table all become Content, and ClipArt becomes Picture. Every other listed kind returns
    /// Undefined, which TryPlaceholder claims and skips. Unlisted values are logged as errors
    /// before also returning Undefined.
    /// </summary>
    static PlaceholderType StorylinePlaceholderTypeFromShapelike(PlaceholderValues? placeholderType)
    {
        switch (placeholderType)
        {
            case null:
            case PlaceholderValues.Object:
            case PlaceholderValues.Table:
                return PlaceholderType.Content;
            case PlaceholderValues.Title:
            case PlaceholderValues.CenteredTitle:
                return PlaceholderType.Title;
            case PlaceholderValues.SubTitle:
                return PlaceholderType.Subtitle;
            case PlaceholderValues.Body:
                return PlaceholderType.Text;
            case PlaceholderValues.ClipArt:
            case PlaceholderValues.Picture:
                return PlaceholderType.Picture;
            case PlaceholderValues.Media:
                return PlaceholderType.Media;
            case PlaceholderValues.DateAndTime:
            case PlaceholderValues.SlideNumber:
            case PlaceholderValues.Footer:
            case PlaceholderValues.Header:
            case PlaceholderValues.Chart:
            case PlaceholderValues.Diagram:
            case PlaceholderValues.SlideImage:
                return PlaceholderType.Undefined;
            default:
                PowerPointImportLog.Logger.Error("Unexpected placeholder type '{PlaceholderValues}'", placeholderType);
                return PlaceholderType.Undefined;
        }
    }
        
    /// <summary>
    /// Resolves a source placeholder against target placeholders of one type. An empty list gives
    /// null and TryPlaceholder creates a new placeholder. One candidate is taken as it is. With
    /// several candidates the layout-based match is tried, and the first candidate is the last
    /// resort.
    /// </summary>
    IPlaceholder? MatchingSlidePlaceholderOrFirst(Slides.SlidelikePart slidelikePart, List<IPlaceholder> slideStorylinePlaceholders, Shapelike slidePlaceholderShapelike)
    {
        if (!slideStorylinePlaceholders.Any())
            return null;
            
        if (slideStorylinePlaceholders.Count == 1)
            return slideStorylinePlaceholders[0];
            
        // We have multiple placeholders on the slide of the same type, so we need to find the one that matches
        
        var placeholder = MatchingSlidePlaceholder(slidelikePart, slideStorylinePlaceholders, slidePlaceholderShapelike);
        if (placeholder != null)
            return placeholder;
        
        // No slide placeholder was found, just return the first one
        return slideStorylinePlaceholders[0];
    }
        
    /// <summary>
    /// Walks the placeholders of the slide's layout part. For each layout placeholder that matches
    /// the source placeholder and was imported earlier, it looks for a slide candidate whose
    /// inherited Placeholder has the same Guid. The first hit wins. A slide part without an
    /// associated layout throws.
    /// </summary>
    IPlaceholder? MatchingSlidePlaceholder(Slides.SlidelikePart slidelikePart, List<IPlaceholder> slideStorylinePlaceholders, Shapelike slidePlaceholderShapelike)
    {
        var slideLayoutPart = slidelikePart.AssociatedSlideLayoutPart;
        if (slideLayoutPart == null)
            throw new Exception("Cannot get slide layout part");
        var slideLayoutSlidelike = new Slides.SlidelikePart(slideLayoutPart);

        foreach (var layoutPlaceholderShapelike in slideLayoutSlidelike.PlaceholderShapelikes())
        {
            var storylinePlaceholder = NonSlideStorylinePlaceholderMatch(slidelikePart, layoutPlaceholderShapelike, slidePlaceholderShapelike);
            if (storylinePlaceholder == null)
                continue;

            foreach (var slideStorylinePlaceholderShape in slideStorylinePlaceholders)
            {
                if ( slideStorylinePlaceholderShape.Placeholder.Guid == storylinePlaceholder.Guid)
                    return slideStorylinePlaceholderShape;
            }
        }
            
        return null;
    }
        
    /// <summary>
    /// A layout placeholder matches only if both indexes are equal, where both missing also counts
    /// as equal, and TypeMatch accepts both types with a missing type read as Object. The target
    /// placeholder is then looked up by context. The result is null if that layout has not been
    /// imported by this instance.
    /// </summary>
    IPlaceholder? NonSlideStorylinePlaceholderMatch(Slides.SlidelikePart slidelikePart, Shapelike layoutPlaceholderShapelike, Shapelike slidePlaceholderShapelike)
    {
        var layoutPlaceholderNumberIndex = layoutPlaceholderShapelike.PlaceholderData.Index.Nullable();
        var slidePlaceholderNumberIndex = slidePlaceholderShapelike.PlaceholderData.Index.Nullable();

        if (layoutPlaceholderNumberIndex != slidePlaceholderNumberIndex)
            return null;
            
        var layoutPlaceholderType = layoutPlaceholderShapelike.PlaceholderData.Type.Nullable() ?? PlaceholderValues.Object;
        var slidePlaceholderType = slidePlaceholderShapelike.PlaceholderData.Type.Nullable() ?? PlaceholderValues.Object;

        if ( !Placeholders.PlaceholderKey.TypeMatch(layoutPlaceholderType, slidePlaceholderType) )
            return null;

        var context = Placeholders.PlaceholderContext.FromSlidelike(slidelikePart, layoutPlaceholderShapelike);
        return nonSlideStorylinePlaceholdersByContext.GetValueOrDefault(context);
    }

    /// <summary>
    /// Connectors become plain line shapes, chosen by the arrowhead count of the combined line
    /// settings: 0 gives a line, 1 an arrow and 2 a double arrow. Any other count throws, and the
    /// enclosing group loop or the caller handles that exception.
    /// </summary>
    static (bool IsShape, IShape? Shape) TryConnection(ImportShapeContext context)
    {
        var (themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide) = context;
        if (!shapelike.IsConnectionShape)
            return (false, null);
        
        var linePart = shapelike.CombinedLineImport(themelikeImport);
        IShape storylineLineShape = linePart.ArrowheadCount switch
        {
            0 => ShapeFactory.Create<Simple.Lines.LineShape>(storylineSlide),
            1 => ShapeFactory.Create<Simple.Lines.ArrowShape>(storylineSlide),
            2 => ShapeFactory.Create<Simple.Lines.DoubleArrowShape>(storylineSlide),
            _ => throw new Exception("Invalid ArrowheadCount")
        };

        return (true, storylineLineShape);
    }

    /// <summary>
    /// Tables are the only graphic-frame content claimed here. Any other frame falls through to the
    /// media and other-shape checks in TryShape.
    /// </summary>
    static (bool IsShape, IShape? Shape) TryGraphicFrame(ImportShapeContext context)
    {
        var (themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide) = context;
        var (isShape, shape) = TryTable(context);
        if (isShape)
            return (true, shape);
        return (false, null);
    }

    /// <summary>
    /// Only the table's dimensions are set at creation. Columns are counted from the grid, zero
    /// when there is no grid, and rows from the row elements; a 3-column, 4-row table gives
    /// dimensions (3, 4). Cell content is filled later by TableImporter in ApplyAttributes.
    /// </summary>
    static (bool IsShape, IShape? Shape) TryTable(ImportShapeContext context)
    {
        var (themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide) = context;
        
        var table = shapelike.Table;
        if (table == null)
            return (false, null);

        var columnCount = table.TableGrid?.Elements<GridColumn>().Count() ?? 0;
        var rowCount = table.Elements<TableRow>().Count();

        var dimensions = new TableDimensions((uint)columnCount, (uint)rowCount);
        var storylineTable = ShapeFactory.Create<ElbeLia.Shapes.Controls.Tables.TableShape>(shape => shape.Initialize(storylineSlide, dimensions));
            
        return (true, storylineTable);
    }

    (bool IsShape, IShape? Shape) TryMedia(ImportShapeContext context)
    {
        // Only picture elements are considered. Characters are tried first because their images
        // would otherwise pass the static-image test. Presenter objects are tried before PNG and
        // SVG, and audio last. The first method that claims the element ends the chain.
        var (themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide) = context;
        if (!shapelike.IsPicture)
            return (false, null);
        
        var (isShape, shape) = TryCharacter(context);
        if (isShape)
            return (true, shape);
        (isShape, shape) = TryWebObject(context);
        if (isShape)
            return (true, shape);
        (isShape, shape) = TryVideoObject(context);
        if (isShape)
            return (true, shape);
        (isShape, shape) = TryPng(context);
        if (isShape)
            return (true, shape);
        (isShape, shape) = TrySvg(context);
        if (isShape)
            return (true, shape);
        (isShape, shape) = TryVideo(context);
        if (isShape)
            return (true, shape);
        (isShape, shape) = TryAudio(context);
        if (isShape)
            return (true, shape);
        
        return (false, null);
    }
    
    (bool IsShape, IShape? Shape) TryCharacter(ImportShapeContext context)
    {
        // The character's PNG path is required. Without one the method throws instead of skipping.
        // A null result from the character importer is still a claim, so the picture is dropped
        // rather than imported as a plain image.
        var (themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide) = context;
        if (!shapelike.IsCharacter)
            return (false, null);
        
        var blip = shapelike.AsPicture.BlipFill?.Blip;
        var mediaStore = PresentationImport.MediaStore;
        var pngPath = mediaStore.PngPathFromBlip(shapelike.ParentPart, blip);
        if (string.IsNullOrEmpty(pngPath))
            throw new Exception("Cannot get PNG path");

        var factory = new Import.Common.Characters.Importer(
            new Import.Common.Characters.ConfigurationFactory(
                Zaldaren.ThreeSixty.Facade.Factory.CharacterFactory.CharacterMap,
                Zaldaren.ThreeSixty.Facade.Factory.CharacterFactory.PhotographicCharacterFactory.PoseMap, 
                Zaldaren.ThreeSixty.Facade.Factory.CharacterFactory.IllustratedCharacterFactory.FileNameParser
            ), 
            new Import.Common.Characters.NameFactory(Zaldaren.ThreeSixty.Facade.Factory.CharacterFactory),
            new Import.Common.Characters.ShapeFactory(),
            Zaldaren.ThreeSixty.Facade.Factory.CharacterFactory.Library
        );
        // The source pairs the element with its extracted PNG and a checker built from the same
        // element, so the importer can recognise the character from either.
        var importSource = new Characters.ImportSource(shapelike, pngPath, new Characters.LegacyChecker(shapelike));
        var slideWrapper = new Import.Common.SlideBaseWrapper(storylineSlide);
        var characterResult = factory.Import(slideWrapper, importSource, false);

        return (true, (IShape?)characterResult?.Picture);
    }

    (bool IsShape, IShape? Shape) TryWebObject(ImportShapeContext context)
    {
        // Reads the web object's settings from the PPTA content, not from the slide XML.
        // ImportShape returns before ApplyAttributes for these objects, so bounds, timing and load
        // mode are all set here.
        var (themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide) = context;
        if (!shapelike.IsPresenterWebObject)
            return (false, null);
        
        if (PptaContentPath == null)
            throw new Exception("Cannot create web object without PPTA file");

        // Get the needed data from the PPTA file.
        var webObject = Studio.WebObjectImport.Create(PptaContentPath, PresentationImport, shapelike);
        // A web object that cannot be read from the PPTA content is claimed and skipped.
        if (webObject == null)
            return (true, null);

        // An address that NormalizeAddress rejects is logged as a failed assertion and the object
        // is skipped.
        var webPath = NormalizeAddress(webObject.Address);
        if (webPath == null)
        {
            PowerPointImportLog.AssertFail("Invalid address");
            return (true, null);
        }
        
        // Size.Empty stands for "no preferred size" when the object carries no custom window size.
        // BrowserSize is only overwritten when a custom size exists.
        var preferredSize = webObject.CustomWindowSize ?? Size.Empty;
        var storylineShape = ShapeFactory.CreateShape<IWebObjectShape>(shape => shape.Initialize(storylineSlide, webPath, preferredSize));

        // When the object ships with local files, the packaged content becomes the shape's asset.
        if (webObject.LocalFilesZipPptaContentFilePathAndName != null)
            storylineShape.Asset = storylineShape.Assets.CreateAsset(webObject.LocalFilesZipPptaContentFilePathAndName);

        storylineShape.VideoDisplayMode = webObject.VideoDisplayMode;
        storylineShape.BrowserControls = webObject.BrowserControls ?? BrowserControls.Default;
        storylineShape.BrowserWindowSize = webObject.BrowserWindowSize ?? default;
        if (webObject.CustomWindowSize != null)
            storylineShape.BrowserSize = webObject.CustomWindowSize.Value;

        // Bounds come from the same geometry context as every other shape, so web objects inside
        // groups are positioned correctly.
        var boundsImport = new BoundsImport(slidelikePart, geometryContext, shapelike);
        storylineShape.Location = boundsImport.Bounds;
        storylineShape.StartTime = webObject.DelayAppearance;
        storylineShape.LoadMode = webObject.PlayMovie;

        return (true, storylineShape);
    }

    (bool IsShape, IShape? Shape) TryVideoObject(ImportShapeContext context)
    {
        // Creation is delegated entirely to the importer. Because ImportShape returns early for
        // these objects, any placement happens in that call.
        var (themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide) = context;
        if (!shapelike.IsPresenterVideoObject)
            return (false, null);

        var videoShape = PowerPointImporter.StartCreateVideoObjectShape(context);
        return (true, videoShape);
    }

    /// <summary>
    /// Trims the address first. Absolute http, https and file addresses are returned unchanged. A
    /// rooted path is expanded with GetFullPath. Any other text counts as host-relative: the part
    /// before the first slash or colon must be a valid host name, and then the http scheme is
    /// prefixed. Text whose leading part is not a host name, such as one containing spaces, returns
    /// null.
    /// </summary>
    static string? NormalizeAddress(string address)
    {
        address = address.Trim();
        if (Uri.TryCreate(address, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeFile))
            return address;
        if (Path.IsPathRooted(address))
            return Path.GetFullPath(address);

        var hostName = address.Split('/', ':')[0];
        return Uri.CheckHostName(hostName) == UriHostNameType.Unknown ? null : $"http://{address}";
    }

    (bool IsShape, IShape? Shape) TryPng(ImportShapeContext context)
    {
        // Claims static images that are not SVG. A missing PNG path throws rather than skipping,
        // so the failure surfaces through the caller's exception handling.
        var (themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide) = context;
        
        if (!shapelike.IsStaticImage || shapelike.IsSvg)
            return (false, null);
        
        var blip = shapelike.AsPicture.BlipFill?.Blip;
        var mediaStore = PresentationImport.MediaStore;
        var pngPath = mediaStore.PngPathFromBlip(shapelike.ParentPart, blip);
        if (string.IsNullOrEmpty(pngPath))
            throw new Exception("Cannot get PNG path");

        var storylineShape = ShapeFactory.CreateShape<IPictureShape>(shape => shape.Initialize(storylineSlide, pngPath));

        return (true, storylineShape);
    }

    (bool IsShape, IShape? Shape) TrySvg(ImportShapeContext context)
    {
        // SVG pictures become vector shapes. A picture flagged as SVG whose SVG reference cannot
        // be resolved throws here.
        var (themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide) = context;

        if (!shapelike.IsSvg)
            return (false, null);
        
        var svgPath = SvgPath(PresentationImport.MediaStore, shapelike.ParentPart, shapelike.AsPicture);
        if (string.IsNullOrEmpty(svgPath))
            throw new Exception("Cannot get SVG path");

        var storylineShape = ShapeFactory.CreateShape<IVectorGraphicShape>(shape => shape.Initialize(storylineSlide, svgPath));
        return (true, storylineShape);
    }
    
    /// <summary>
    /// The SVG reference is searched among all descendants of the blip, not only its direct
    /// children. A null picture throws, and a missing blip or SVG blip returns null. A blip whose
    /// path the media store cannot produce throws.
    /// </summary>
    static string? SvgPath(Media.MediaStore mediaStore, OpenXmlPart part, Picture? picture)
    {
        if (picture == null)
            throw new ArgumentNullException(nameof(picture));
        
        if (picture.BlipFill?.Blip is not { } blip)
            return null;

        if ( blip.Descendants<SVGBlip>().FirstOrDefault() is not { } svgBlip )
            return null;

        var svgPath = mediaStore.SvgPathFromSvgBlip(part, svgBlip);
        if (string.IsNullOrEmpty(svgPath))
            throw new Exception("Cannot get SVG path");

        return svgPath;
    }

    (bool IsShape, IShape? Shape) TryVideo(ImportShapeContext context)
    {
        // Local video is converted through the media store into an MP4 path. Online video is
        // claimed and skipped. Closed captions are attached only when a video shape was actually
        // created.
        var (themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide) = context;
        
        if (!shapelike.IsNonPresenterVideo)
            return (false, null);

        if (shapelike.IsNonPresenterOnlineVideo)
            return (true, null);
        
        var mp4Path = PresentationImport.MediaStore.Mp4PathFromShapelike(PowerPointImporter, shapelike.ParentPart, shapelike);
        if (mp4Path == null)
            throw new Exception("Cannot get video path");

        var storylineVideo = PowerPointImporter.CreateVideoShape(context, mp4Path);
        if ( storylineVideo != null )
            ApplyVideoClosedCaptions(context, storylineVideo);
        return (true, storylineVideo);
    }
    
    /// <summary>
    /// Any failure while attaching captions is passed to HandleException, so a bad caption part
    /// never costs the audio shape itself. Captions are attached only to the concrete Sound type.
    /// </summary>
    void ApplyAudioClosedCaptions(ImportShapeContext context, Zaldaren.Design.Shapes.ISound storylineShape)
    {
        var (themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide) = context;
        try
        {
            if (storylineShape is not Zaldaren.Design.Shapes.Sound audioShape)
            {
                PowerPointImportLog.AssertFail("Storyline shape does not have the expected type");
                return;
            }

            var vttPathAndName = ExtractClosedCaptions(shapelike);
            if (vttPathAndName == null)
                return;
            
            audioShape.ClosedCaptionsAsset = CreateClosedCaptionsAsset(storylineSlide, vttPathAndName);
        }
        catch (Exception e)
        {
            PowerPointImporter.HandleException(e);
        }
    }

    /// <summary>
    /// Same as the audio version, for the concrete Video type. A shape of another IVideoShape type
    /// is logged and left without captions.
    /// </summary>
    void ApplyVideoClosedCaptions(ImportShapeContext context, Zaldaren.Design.Shapes.Controls.IVideoShape storylineShape)
    {
        var (themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide) = context;
        try
        {
            if (storylineShape is not Zaldaren.Design.Shapes.Controls.Video videoShape)
            {
                PowerPointImportLog.AssertFail("Storyline shape does not have the expected type");
                return;
            }
            
            var vttPathAndName = ExtractClosedCaptions(shapelike);
            if ( vttPathAndName == null )
                return;
            
            videoShape.ClosedCaptionsAsset = CreateClosedCaptionsAsset(storylineSlide, vttPathAndName);
        }
        catch (Exception e)
        {
            PowerPointImporter.HandleException(e);
        }
    }

    /// <summary>
    /// Copies the shape's closed-caption part out of the package into the import temp folder. Only
    /// a part ending in .vtt, compared without regard to case, is accepted. Other extensions and
    /// unreadable streams are logged and yield null.
    /// </summary>
    string? ExtractClosedCaptions(Shapelike shapelike)
    {
        var closedCaptionsPart = shapelike.ClosedCaptionsPart();
        if ( closedCaptionsPart == null )
            return null;
            
        var extension = Path.GetExtension(closedCaptionsPart.Uri.ToString());
        if (string.Compare(extension, ".VTT", StringComparison.OrdinalIgnoreCase) != 0)
        {
            PowerPointImportLog.AssertFail("Unexpected closed captions extension '" + extension + "'");
            return null;
        }

        using var closedCaptionsStream = closedCaptionsPart.GetStream();
        if (closedCaptionsStream == null)
        {
            PowerPointImportLog.AssertFail("Cannot get closed captions part stream");
            return null;
        }
            
        var closedCaptionsTempFolder = Path.Combine(PowerPointImporter.ImportTempPath, "ClosedCaptions");
        // CreateDirectory does nothing when the folder already exists, so repeated captions share
        // one folder.
        System.IO.Directory.CreateDirectory(closedCaptionsTempFolder);
            
        // A random file name keeps captions from different shapes from overwriting each other in
        // the shared folder.
        var fileName = Utilities.RandomFileName(extension);
        var destinationPath = Path.Combine(closedCaptionsTempFolder, fileName);
        using var fileStream = Zaldaren.Configuration.Instances.FileSystem.FileCreate(destinationPath);
            
        // Rewinding ensures the whole part is copied, even if the stream was handed over at a
        // non-zero position.
        closedCaptionsStream.Seek(0, System.IO.SeekOrigin.Begin);
        closedCaptionsStream.CopyTo(fileStream);

        return destinationPath;
    }
    
    /// <summary>
    /// Wraps the extracted caption file as an asset of the slide's project through the caption file
    /// service.
    /// </summary>
    IAsset CreateClosedCaptionsAsset(ISlide storylineSlide, string sourcePathName)
    {
        if (sourcePathName == null)
            throw new ArgumentNullException(nameof(sourcePathName));
        
        var fileService = new ClosedCaptionsFileService(storylineSlide.Project, new PathWrapper(), Zaldaren.Configuration.Instances.FileSystem);
        return fileService.CreateClosedCaptionsAsset(sourcePathName, null);
    }

    (bool IsShape, IShape? Shape) TryAudio(ImportShapeContext context)
    {
        // Audio is resolved through the media store, and a missing path throws. Captions are
        // attached only when the importer returned a sound shape.
        var (themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide) = context;
        
        if (!shapelike.IsAudio)
            return (false, null);
        
        var mp3Path = PresentationImport.MediaStore.AudioPathFromShapelike(PowerPointImporter, shapelike.ParentPart, shapelike);
        if (mp3Path == null)
            throw new Exception("Cannot get audio path");
            
        var storylineShape = PowerPointImporter.CreateSoundShape(storylineSlide, mp3Path);
        if ( storylineShape != null )
            ApplyAudioClosedCaptions(context, storylineShape);
        return (true, storylineShape);
    }

    /// <summary>
    /// Try to import other shape types that are not handled by the other methods.
    /// </summary>
    (bool IsShape, IShape? Shape, StorylineShapeFallback StorylineShapeFallback) TryOtherShape(ImportShapeContext context)
    {
        // Only plain shape elements reach the text box and geometry checks. The text box check
        // runs first, so a text box with preset geometry still becomes a text box.
        var (themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide) = context;
        
        if (!shapelike.IsShape)
            return (false, null, StorylineShapeFallback.NotFallback);
        
        var (isShape, shape) = TryTextbox(context);
        if (isShape)
            return (true, shape, StorylineShapeFallback.NotFallback);
        (isShape, shape, var storylineShapeFallback) = TryGeometry(context);
        if (isShape)
            return (true, shape, storylineShapeFallback);
        return (false, null, StorylineShapeFallback.NotFallback);
    }

    /// <summary>
    /// Claims non-placeholder text boxes. An equation fallback becomes a plain rectangle instead,
    /// because ApplyText skips such shapes and a text box would stay empty.
    /// </summary>
    static (bool IsShape, IShape? Shape) TryTextbox(ImportShapeContext context)
    {
        var (themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide) = context;
        
        if (!shapelike.IsTextbox || shapelike.IsPlaceholder)
            return (false, null);
        
        var storylineShape = shapelike.ContentChoice != ContentChoice.EquationFallback ? ShapeFactory.CreateShape<ITextBox>(context.StorylineSlide) : CreateRectangle(context);
        return (true, storylineShape);
    }

    (bool IsShape, IShape? Shape, StorylineShapeFallback StorylineShapeFallback) TryGeometry(ImportShapeContext context)
    {
        // On layouts and masters, a placeholder that reached this point is left unclaimed instead
        // of being drawn as geometry. Custom geometry is checked before presets.
        var (themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide) = context;
        if (slidelikePart.IsSlidePart == false && shapelike.IsPlaceholder)
            return (false, null, StorylineShapeFallback.NotFallback);
        
        if (shapelike.CustomGeometry is { } customGeometry)
        {
            // A custom path that fails validation yields null, but the element is still claimed,
            // so it is skipped rather than falling back to a preset.
            var mergedShape = CreateMergedShape(customGeometry, storylineSlide);
            return (true, mergedShape, StorylineShapeFallback.NotFallback);
        }
            
        if (shapelike.PresetGeometry is not { } presetGeometry)
            return (false, null, StorylineShapeFallback.NotFallback);
        
        // Preset geometry without a readable preset value is logged and skipped.
        if (presetGeometry.Preset.Nullable() is not { } shapeType)
        {
            PowerPointImportLog.AssertFail("Cannot get shape type");
            return (true, null, StorylineShapeFallback.NotFallback);
        }

        // Callout presets have their own mapping and are tried first. Everything else goes through
        // the general preset table, which never returns null for the type.
        var (isShape, shape) = TryCalloutPresetGeometry(context, shapeType);
        if (isShape)
            return (true, shape, StorylineShapeFallback.NotFallback);
        (isShape, shape, var storylineShapeFallback) = TryShapePresetGeometry(context, shapeType);
        if (isShape)
            return (true, shape, storylineShapeFallback);
        
        return (false, null, StorylineShapeFallback.NotFallback);
    }
    
    /// <summary>
    /// The path built from the custom geometry is handed straight to the merged-shape renderer as a
    /// union. The cast assumes the factory gave a MergedShapeRenderer.
    /// </summary>
    static Simple.MergedShape? CreateMergedShape(CustomGeometry customGeometry, ISlide storylineSlide)
    {
        var graphicsPath = GraphicsPathFromCustomGeometry(customGeometry);
        if (!GraphicsPathIsValid(graphicsPath))
            return null;

        return ShapeFactory.Create<Simple.MergedShape>(storylineSlide, storylineShape =>
        {
            storylineShape.MergeAction = Simple.MergeShapeAction.Union;
            storylineShape.FromFreeformImport = true;
            ((Simple.MergedShapeRenderer)storylineShape.Renderer).MergedPath = graphicsPath;
        });
    }

    /// <summary>
    /// A path needs at least one point and normalised bounds of at least one unit in both
    /// directions. For example, a path through (0,0) and (10,0) has height 0 and is rejected, so
    /// straight custom lines are not imported this way.
    /// </summary>
    public static bool GraphicsPathIsValid(GraphicsPath graphicsPath)
    {
        if (graphicsPath.PointCount < 1)
            return false;
        var rect = ImagingHelper.NormalizeRectangle(graphicsPath.GetBounds());
        if (rect.Height < 1f || rect.Width < 1f)
            return false;
        return true;
    }
    
    /// <summary>
    /// Builds one GraphicsPath from every path in the list. The current point starts at the origin
    /// for each path and after each close command. Move commands close the open figure before
    /// moving, so each subpath becomes its own figure. Element types that are not handled are
    /// ignored.
    /// </summary>
    static GraphicsPath GraphicsPathFromCustomGeometry(CustomGeometry customGeometry)
    {
        var graphicsPath = new GraphicsPath();
        foreach (var path in customGeometry.PathList!.Elements<DocumentFormat.OpenXml.Drawing.Path>())
        {
            var lastPoint = new PointF();
            foreach (var pathContent in path.Elements())
            {
                if (pathContent is MoveTo moveTo)
                {
                    // GDI+ CloseFigure joins an open figure back to its start, so a subpath ended
                    // only by a later move is closed as well.
                    graphicsPath.CloseFigure();
                    lastPoint = moveTo.Point!.PointFromDrawingPoint();
                }
                else if (pathContent is LineTo lineTo)
                {
                    var point = lineTo.Point!.PointFromDrawingPoint();
                    graphicsPath.AddLine(lastPoint.X, lastPoint.Y, point.X, point.Y);
                    lastPoint = point;
                }
                else if (pathContent is ArcTo arcTo)
                {
                    // The arc helper returns the path's real last point, so the next segment
                    // starts where the arc actually ended.
                    lastPoint = AddArcTo(graphicsPath, lastPoint, arcTo);
                }
                else if (pathContent is CubicBezierCurveTo cubicBezierCurveTo)
                {
                    lastPoint = AddCubicBezierCurveTo(graphicsPath, lastPoint, cubicBezierCurveTo);
                }
                else if (pathContent is QuadraticBezierCurveTo quadraticBezierCurveTo)
                {
                    lastPoint = AddQuadraticBezierCurveTo(graphicsPath, lastPoint, quadraticBezierCurveTo);
                }
                else if (pathContent is CloseShapePath)
                {
                    graphicsPath.CloseFigure();
                    // After a close, the next drawing command without a move starts from the
                    // origin.
                    lastPoint = new PointF();
                }
            }
        }

        return graphicsPath;
    }

    /// <summary>
    /// Radii are parsed as floats and both angles are converted by DegreesFromAngle. The current
    /// point and the two radii are passed as AddArc's rectangle arguments. Attribute text that is
    /// not a plain number makes Parse throw.
    /// </summary>
    static PointF AddArcTo(GraphicsPath graphicsPath, PointF startPoint, ArcTo arcTo)
    {
        var width = float.Parse(arcTo.WidthRadius!.Nullable()!);
        var height = float.Parse(arcTo.HeightRadius!.Nullable()!);
        var startAngle = OpenXml.OpenXmlTypes.DegreesFromAngle(int.Parse(arcTo.StartAngle!.Nullable()!));
        var sweepAngle = OpenXml.OpenXmlTypes.DegreesFromAngle(int.Parse(arcTo.SwingAngle!.Nullable()!));
        graphicsPath.AddArc(startPoint.X, startPoint.Y, width, height, startAngle, sweepAngle);
        return graphicsPath.PathPoints.Last();
    }

    /// <summary>
    /// Expects exactly three point children: two control points and the end point. Any other count
    /// throws. The end point becomes the new current point.
    /// </summary>
    static PointF AddCubicBezierCurveTo(GraphicsPath graphicsPath, PointF startPoint, CubicBezierCurveTo curveTo)
    {
        var scratch = curveTo.PointFsFromDrawingPointChildren().ToList();
        if (scratch.Count != 3)
            throw new Exception("Unexpected cubic bezier control point count");
        var controlPoint1 = scratch[0];
        var controlPoint2 = scratch[1];
        var endPoint = scratch[2];
        graphicsPath.AddBezier(startPoint, controlPoint1, controlPoint2, endPoint);
        return endPoint;
    }

    /// <summary>
    /// Expects exactly two point children, the control point and the end point.
    /// </summary>
    static PointF AddQuadraticBezierCurveTo(GraphicsPath graphicsPath, PointF startPoint, QuadraticBezierCurveTo curveTo)
    {
        var scratch = curveTo.PointFsFromDrawingPointChildren().ToList();
        if (scratch.Count != 2)
            throw new Exception("Unexpected quadratic bezier control point count");
        var controlPoint = scratch[0];
        var endPoint = scratch[1];
        // Converts the quadratic control point into two cubic control points, each two-thirds of
        // the way from an end point toward the control point. For start (0,0), control (10,10)
        // and end (20,0), this yields cubic controls (6.67,6.67) and (13.33,6.67).
        var controlPoint1 = PointBetween(startPoint, controlPoint, 2f / 3f);
        var controlPoint2 = PointBetween(endPoint, controlPoint, 2f / 3f);
        graphicsPath.AddBezier(startPoint, controlPoint1, controlPoint2, endPoint);
        return endPoint;
    }

    /// <summary>
    /// Linear interpolation from pointStart toward pointEnd: t = 0 gives the start and t = 1 the
    /// end. For example, from (0,0) to (4,2) with t = 0.5 gives (2,1).
    /// </summary>
    static PointF PointBetween(PointF pointStart, PointF pointEnd, float t)
    {
        var deltaX = (pointEnd.X - pointStart.X) * t;
        var deltaY = (pointEnd.Y - pointStart.Y) * t;
        return new PointF(pointStart.X + deltaX, pointStart.Y + deltaY);
    }
    
    /// <summary>
    /// Returns (false, null) for non-callout presets, so the general preset table is tried next.
    /// Callouts are initialised with only the target slide.
    /// </summary>
    static (bool IsShape, IShape? Shape) TryCalloutPresetGeometry(ImportShapeContext context, ShapeTypeValues shapeType)
    {
        var (themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide) = context;

        var calloutType = StorylineCalloutTypeFromShapeType(shapeType);
        if (calloutType == null)
            return (false, null);
        
        var storylineShape = ShapeFactory.Create(calloutType, calloutShape => calloutShape.Initialize(storylineSlide));
        return (true, storylineShape);
    }
    
    /// <summary>
    /// Maps the sixteen callout presets: three plain, three accent-bar, three bordered, three with
    /// border and accent bar, plus rectangle, rounded rectangle, oval and cloud. Any other value
    /// gives null.
    /// </summary>
    static Type? StorylineCalloutTypeFromShapeType(ShapeTypeValues shapeType)
    {
        return shapeType switch
        {
            ShapeTypeValues.Callout1 => typeof(Simple.Callouts.LineCallout1NoBorderShape),
            ShapeTypeValues.Callout2 => typeof(Simple.Callouts.LineCallout2NoBorderShape),
            ShapeTypeValues.Callout3 => typeof(Simple.Callouts.LineCallout3NoBorderShape),
            ShapeTypeValues.AccentCallout1 => typeof(Simple.Callouts.LineCallout1AccentBarShape),
            ShapeTypeValues.AccentCallout2 => typeof(Simple.Callouts.LineCallout2AccentBarShape),
            ShapeTypeValues.AccentCallout3 => typeof(Simple.Callouts.LineCallout3AccentBarShape),
            ShapeTypeValues.BorderCallout1 => typeof(Simple.Callouts.LineCallout1Shape),
            ShapeTypeValues.BorderCallout2 => typeof(Simple.Callouts.LineCallout2Shape),
            ShapeTypeValues.BorderCallout3 => typeof(Simple.Callouts.LineCallout3Shape),
            ShapeTypeValues.AccentBorderCallout1 => typeof(Simple.Callouts.LineCallout1BorderAndAccentBarShape),
            ShapeTypeValues.AccentBorderCallout2 => typeof(Simple.Callouts.LineCallout2BorderAndAccentBarShape),
            ShapeTypeValues.AccentBorderCallout3 => typeof(Simple.Callouts.LineCallout3BorderAndAccentBarShape),
            ShapeTypeValues.WedgeRectangleCallout => typeof(Simple.Callouts.RectangularCalloutShape),
            ShapeTypeValues.WedgeRoundRectangleCallout => typeof(Simple.Callouts.RoundedRectangularCalloutShape),
            ShapeTypeValues.WedgeEllipseCallout => typeof(Simple.Callouts.OvalCalloutShape),
            ShapeTypeValues.CloudCallout => typeof(Simple.Callouts.CloudCalloutShape),
            _ => null
        };
    }
    
    (bool IsShape, IShape? Shape, StorylineShapeFallback StorylineShapeFallback) TryShapePresetGeometry(ImportShapeContext context, ShapeTypeValues presetShapeType)
    {
        // Creates the mapped type by reflection and calls its Initialize with the slide, followed
        // by any side or point count. For example, Hexagon becomes a PolygonShape initialised with
        // (slide, 6). OptionalParamBinding lets the shorter argument list bind to an Initialize
        // overload with optional parameters.
        var (themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide) = context;
        
        var (shapeType, storylineShapeFallback) = StorylineShapeTypeFromPresetShapeType(presetShapeType);
        if (shapeType == null)
            return (false, null, StorylineShapeFallback.NotFallback);
        
        const System.Reflection.BindingFlags execBindingFlags = System.Reflection.BindingFlags.InvokeMethod
                                                                | System.Reflection.BindingFlags.Public
                                                                | System.Reflection.BindingFlags.NonPublic
                                                                | System.Reflection.BindingFlags.Instance
                                                                | System.Reflection.BindingFlags.OptionalParamBinding;
        // The slide always comes first in the argument list. ShapeParamsFromShapeType appends
        // nothing for types that take no extra arguments.
        var shapeParams = new List<object>(1) { storylineSlide };
        shapeParams.AddRange(ShapeParamsFromShapeType(presetShapeType));
        var storylineShape = ShapeFactory.Create(shapeType, shape => shape.GetType().InvokeMember("Initialize", execBindingFlags, null, shape, shapeParams.ToArray()));

        return (true, storylineShape, storylineShapeFallback);
    }

    /// <summary>
    /// Direct equivalents return NotFallback. Every other value, including null, is logged and
    /// mapped to an approximate shape flagged PresetGeometryFallback, which makes
    /// ApplyBoundsAndAdjustments skip the preset adjustments. This method never returns a null
    /// type.
    /// </summary>
    public static (Type? ShapeType, StorylineShapeFallback) StorylineShapeTypeFromPresetShapeType(ShapeTypeValues? shapeType)
    {
        var type = shapeType switch
        {
            ShapeTypeValues.Line => typeof(Simple.Lines.LineShape),
            ShapeTypeValues.LineInverse => typeof(Simple.Lines.LineShape),
            ShapeTypeValues.Triangle => typeof(Simple.Basic.TriangleShape),
            ShapeTypeValues.RightTriangle => typeof(Simple.Basic.RightTriangleShape),
            ShapeTypeValues.Rectangle => typeof(Simple.Rectangles.RectangleShape),
            ShapeTypeValues.Diamond => typeof(Simple.Basic.DiamondShape),
            ShapeTypeValues.Parallelogram => typeof(Simple.Basic.ParallelogramShape),
            ShapeTypeValues.Trapezoid => typeof(Simple.Basic.TrapezoidShape),
            ShapeTypeValues.NonIsoscelesTrapezoid => typeof(Simple.Basic.TrapezoidShape),
            ShapeTypeValues.Pentagon => typeof(Simple.Basic.PolygonShape),
            ShapeTypeValues.Hexagon => typeof(Simple.Basic.PolygonShape),
            ShapeTypeValues.Heptagon => typeof(Simple.Basic.PolygonShape),
            ShapeTypeValues.Octagon => typeof(Simple.Basic.PolygonShape),
            ShapeTypeValues.Decagon => typeof(Simple.Basic.PolygonShape),
            ShapeTypeValues.Dodecagon => typeof(Simple.Basic.PolygonShape),
            ShapeTypeValues.Star4 => typeof(Simple.StarsAndBanners.StarShape),
            ShapeTypeValues.Star5 => typeof(Simple.StarsAndBanners.StarShape),
            ShapeTypeValues.Star6 => typeof(Simple.StarsAndBanners.StarShape),
            ShapeTypeValues.Star7 => typeof(Simple.StarsAndBanners.StarShape),
            ShapeTypeValues.Star8 => typeof(Simple.StarsAndBanners.StarShape),
            ShapeTypeValues.Star10 => typeof(Simple.StarsAndBanners.StarShape),
            ShapeTypeValues.Star12 => typeof(Simple.StarsAndBanners.StarShape),
            ShapeTypeValues.Star16 => typeof(Simple.StarsAndBanners.StarShape),
            ShapeTypeValues.Star24 => typeof(Simple.StarsAndBanners.StarShape),
            ShapeTypeValues.Star32 => typeof(Simple.StarsAndBanners.StarShape),
            ShapeTypeValues.RoundRectangle => typeof(Simple.Rectangles.RoundedRectangleShape),
            ShapeTypeValues.Round1Rectangle => typeof(Simple.Rectangles.RoundSingleCornerShape),
            ShapeTypeValues.Round2SameRectangle => typeof(Simple.Rectangles.RoundSameSideCornerShape),
            ShapeTypeValues.Round2DiagonalRectangle => typeof(Simple.Rectangles.RoundDiagonalCornerShape),
            ShapeTypeValues.SnipRoundRectangle => typeof(Simple.Rectangles.SnipAndRoundSingleCornerShape),
            ShapeTypeValues.Snip1Rectangle => typeof(Simple.Rectangles.SnipSingleCornerShape),
            ShapeTypeValues.Snip2SameRectangle => typeof(Simple.Rectangles.SnipSameSideCornerShape),
            ShapeTypeValues.Snip2DiagonalRectangle => typeof(Simple.Rectangles.SnipDiagonalCornerShape),
            ShapeTypeValues.Plaque => typeof(Simple.Basic.PlaqueShape),
            ShapeTypeValues.Ellipse => typeof(Simple.Basic.OvalShape),
            ShapeTypeValues.HomePlate => typeof(Simple.Arrows.PentagonArrowShape),
            ShapeTypeValues.Chevron => typeof(Simple.Arrows.ChevronShape),
            ShapeTypeValues.Pie => typeof(Simple.Basic.PieShape),
            ShapeTypeValues.BlockArc => typeof(Simple.Basic.BlockArcShape),
            ShapeTypeValues.Donut => typeof(Simple.Basic.DonutShape),
            ShapeTypeValues.NoSmoking => typeof(Simple.Basic.NoSymbolShape),
            ShapeTypeValues.RightArrow => typeof(Simple.Arrows.RightArrowShape),
            ShapeTypeValues.LeftArrow => typeof(Simple.Arrows.LeftArrowShape),
            ShapeTypeValues.UpArrow => typeof(Simple.Arrows.UpArrowShape),
            ShapeTypeValues.DownArrow => typeof(Simple.Arrows.DownArrowShape),
            ShapeTypeValues.StripedRightArrow => typeof(Simple.Arrows.StripedRightArrowShape),
            ShapeTypeValues.NotchedRightArrow => typeof(Simple.Arrows.NotchedRightArrowShape),
            ShapeTypeValues.LeftRightArrow => typeof(Simple.Arrows.LeftRightArrowShape),
            ShapeTypeValues.UpDownArrow => typeof(Simple.Arrows.UpDownArrowShape),
            ShapeTypeValues.Cube => typeof(Simple.Basic.CubeShape),
            ShapeTypeValues.Can => typeof(Simple.Basic.CanShape),
            ShapeTypeValues.LightningBolt => typeof(Simple.Basic.LightningBoltShape),
            ShapeTypeValues.Moon => typeof(Simple.Basic.MoonShape),
            ShapeTypeValues.SmileyFace => typeof(Simple.Basic.SmileyFaceShape),
            ShapeTypeValues.IrregularSeal1 => typeof(Simple.StarsAndBanners.Explosion1Shape),
            ShapeTypeValues.IrregularSeal2 => typeof(Simple.StarsAndBanners.Explosion2Shape),
            ShapeTypeValues.FoldedCorner => typeof(Simple.Basic.FoldedCornerShape),
            ShapeTypeValues.Bevel => typeof(Simple.Basic.BevelShape),
            ShapeTypeValues.Frame => typeof(Simple.Basic.FrameShape),
            ShapeTypeValues.HalfFrame => typeof(Simple.Basic.HalfFrameShape),
            ShapeTypeValues.Corner => typeof(Simple.Basic.LShape),
            ShapeTypeValues.DiagonalStripe => typeof(Simple.Basic.DiagonalStripeShape),
            ShapeTypeValues.Chord => typeof(Simple.Basic.ChordShape),
            ShapeTypeValues.Arc => typeof(Simple.Basic.ArcShape),
            ShapeTypeValues.Plus => typeof(Simple.Equation.PlusShape),
            ShapeTypeValues.MathPlus => typeof(Simple.Equation.PlusShape),
            ShapeTypeValues.MathMinus => typeof(Simple.Equation.MinusShape),
            ShapeTypeValues.MathMultiply => typeof(Simple.Equation.MultiplyShape),
            ShapeTypeValues.MathDivide => typeof(Simple.Equation.DivisionShape),
            ShapeTypeValues.MathEqual => typeof(Simple.Equation.EqualShape),
            ShapeTypeValues.MathNotEqual => typeof(Simple.Equation.NotEqualShape),
            _ => null
        };
        
        if (type != null)
            return (type, StorylineShapeFallback.NotFallback);
        
        // Fallbacks...
        
        PowerPointImportLog.Logger.Warning("Replacing preset shape '{ShapeType}' with fallback", shapeType);

        // The range patterns rely on the enum's declared order: every connector member from
        // StraightConnector1 to CurvedConnector5 becomes a straight line.
        if ( shapeType is >= ShapeTypeValues.StraightConnector1 and <= ShapeTypeValues.CurvedConnector5 )
            return (typeof(Simple.Lines.LineShape), StorylineShapeFallback.PresetGeometryFallback);
        if ( shapeType == ShapeTypeValues.LeftArrowCallout )
            return (typeof(Simple.Arrows.LeftArrowShape), StorylineShapeFallback.PresetGeometryFallback);
        if ( shapeType == ShapeTypeValues.RightArrowCallout )
            return (typeof(Simple.Arrows.RightArrowShape), StorylineShapeFallback.PresetGeometryFallback);
        if ( shapeType == ShapeTypeValues.UpArrowCallout )
            return (typeof(Simple.Arrows.UpArrowShape), StorylineShapeFallback.PresetGeometryFallback);
        if ( shapeType == ShapeTypeValues.DownArrowCallout )
            return (typeof(Simple.Arrows.DownArrowShape), StorylineShapeFallback.PresetGeometryFallback);
        if ( shapeType == ShapeTypeValues.LeftRightArrowCallout )
            return (typeof(Simple.Arrows.LeftRightArrowShape), StorylineShapeFallback.PresetGeometryFallback);
        if ( shapeType == ShapeTypeValues.UpDownArrowCallout )
            return (typeof(Simple.Arrows.UpDownArrowShape), StorylineShapeFallback.PresetGeometryFallback);
        if ( shapeType == ShapeTypeValues.QuadArrowCallout )
            return (typeof(Simple.Rectangles.RectangleShape), StorylineShapeFallback.PresetGeometryFallback);
        if ( shapeType is ShapeTypeValues.LeftCircularArrow or ShapeTypeValues.CurvedLeftArrow )
            return (typeof(Simple.Arrows.LeftArrowShape), StorylineShapeFallback.PresetGeometryFallback);
        if ( shapeType is ShapeTypeValues.BentArrow or ShapeTypeValues.CurvedRightArrow or ShapeTypeValues.SwooshArrow )
            return (typeof(Simple.Arrows.RightArrowShape), StorylineShapeFallback.PresetGeometryFallback);
        if ( shapeType is ShapeTypeValues.BentUpArrow or ShapeTypeValues.CurvedUpArrow )
            return (typeof(Simple.Arrows.UpArrowShape), StorylineShapeFallback.PresetGeometryFallback);
        if ( shapeType is ShapeTypeValues.UTurnArrow or ShapeTypeValues.CircularArrow or ShapeTypeValues.CurvedDownArrow )
            return (typeof(Simple.Arrows.DownArrowShape), StorylineShapeFallback.PresetGeometryFallback);
        // Round or irregular outlines such as teardrops, clouds, gears and round flowchart symbols
        // are approximated by an oval.
        if ( shapeType is ShapeTypeValues.Teardrop or ShapeTypeValues.PieWedge
            or ShapeTypeValues.LeftUpArrow or ShapeTypeValues.LeftRightUpArrow or ShapeTypeValues.QuadArrow
            or ShapeTypeValues.LeftRightCircularArrow or ShapeTypeValues.Sun or ShapeTypeValues.Cloud
            or ShapeTypeValues.EllipseRibbon or ShapeTypeValues.EllipseRibbon2
            or ShapeTypeValues.FlowChartTerminator or ShapeTypeValues.FlowChartConnector
            or ShapeTypeValues.FlowChartSummingJunction or ShapeTypeValues.FlowChartOr or ShapeTypeValues.FlowChartMagneticTape
            or ShapeTypeValues.Gear6 or ShapeTypeValues.Gear9 )
            return (typeof(Simple.Basic.OvalShape), StorylineShapeFallback.PresetGeometryFallback);
        if ( shapeType == ShapeTypeValues.FlowChartDecision )
            return (typeof(Simple.Basic.DiamondShape), StorylineShapeFallback.PresetGeometryFallback);
        if ( shapeType == ShapeTypeValues.FlowChartInputOutput )
            return (typeof(Simple.Basic.ParallelogramShape), StorylineShapeFallback.PresetGeometryFallback);
        if ( shapeType == ShapeTypeValues.FlowChartManualOperation )
            return (typeof(Simple.Basic.TrapezoidShape), StorylineShapeFallback.PresetGeometryFallback);
        if ( shapeType is ShapeTypeValues.FlowChartExtract or ShapeTypeValues.FlowChartMerge )
            return (typeof(Simple.Basic.TriangleShape), StorylineShapeFallback.PresetGeometryFallback);
        
        // Brackets, ribbons, waves, most flowchart symbols, action buttons and chart-like presets
        // are approximated by a rectangle. The ranges again depend on the enum order.
        if ( shapeType is ShapeTypeValues.Heart
            or (>= ShapeTypeValues.LeftBracket and <= ShapeTypeValues.BracePair)
            or ShapeTypeValues.Ribbon or ShapeTypeValues.Ribbon2
            or (>= ShapeTypeValues.LeftRightRibbon and <= ShapeTypeValues.DoubleWave)
            or ShapeTypeValues.FlowChartProcess
            or (>= ShapeTypeValues.FlowChartPredefinedProcess and <= ShapeTypeValues.FlowChartMultidocument)
            or ShapeTypeValues.FlowChartPreparation or ShapeTypeValues.FlowChartManualInput
            or ShapeTypeValues.FlowChartPunchedCard or ShapeTypeValues.FlowChartPunchedTape
            or ShapeTypeValues.FlowChartCollate or ShapeTypeValues.FlowChartSort
            or ShapeTypeValues.FlowChartOfflineStorage or ShapeTypeValues.FlowChartOnlineStorage
            or (>= ShapeTypeValues.FlowChartMagneticDisk and <= ShapeTypeValues.ActionButtonMovie)
            or ShapeTypeValues.Funnel
            or (>= ShapeTypeValues.CornerTabs and <= ShapeTypeValues.ChartPlus) )
            return (typeof(Simple.Rectangles.RectangleShape), StorylineShapeFallback.PresetGeometryFallback);
        
        // A preset missing from every list still gets a rectangle, with a second warning that
        // names it.
        PowerPointImportLog.Logger.Warning("Unexpected preset shape type '{ShapeType}'", shapeType);
        return (typeof(Simple.Rectangles.RectangleShape), StorylineShapeFallback.PresetGeometryFallback);
    }

    /// <summary>
    /// Create parameters to initialize the shape.
    /// This is needed for Polygon and Star StorylineShapeTypes.
    /// </summary>
    public static List<object> ShapeParamsFromShapeType(ShapeTypeValues? shapeType)
    {
        // Returns the side count for polygons and the point count for stars, and an empty list for
        // every other type. For example, Octagon gives [8] and Star24 gives [24]. The order of the
        // values must match the parameters of the target Initialize after the slide.
        var shapeDataList = new List<object>();
        if ( shapeType == ShapeTypeValues.Pentagon )
            shapeDataList.Add(5);
        else if ( shapeType == ShapeTypeValues.Hexagon )
            shapeDataList.Add(6);
        else if ( shapeType == ShapeTypeValues.Heptagon )
            shapeDataList.Add(7);
        else if ( shapeType == ShapeTypeValues.Octagon )
            shapeDataList.Add(8);
        else if ( shapeType == ShapeTypeValues.Decagon )
            shapeDataList.Add(10);
        else if ( shapeType == ShapeTypeValues.Dodecagon )
            shapeDataList.Add(12);
        else if ( shapeType == ShapeTypeValues.Star4 )
            shapeDataList.Add(4);
        else if ( shapeType == ShapeTypeValues.Star5 )
            shapeDataList.Add(5);
        else if ( shapeType == ShapeTypeValues.Star6 )
            shapeDataList.Add(6);
        else if ( shapeType == ShapeTypeValues.Star7 )
            shapeDataList.Add(7);
        else if ( shapeType == ShapeTypeValues.Star8 )
            shapeDataList.Add(8);
        else if ( shapeType == ShapeTypeValues.Star10 )
            shapeDataList.Add(10);
        else if ( shapeType == ShapeTypeValues.Star12 )
            shapeDataList.Add(12);
        else if ( shapeType == ShapeTypeValues.Star16 )
            shapeDataList.Add(16);
        else if ( shapeType == ShapeTypeValues.Star24 )
            shapeDataList.Add(24);
        else if ( shapeType == ShapeTypeValues.Star32 )
            shapeDataList.Add(32);
        // An empty list means the shape's Initialize is called with the slide alone.
        return shapeDataList;
    }

    /// <summary>
    /// Builds a rectangle the same reflective way as the preset path, with only the slide as
    /// argument. Equation fallbacks use it.
    /// </summary>
    static IShape CreateRectangle(ImportShapeContext context)
    {
        var (themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide) = context;

        var type = typeof(Simple.Rectangles.RectangleShape);
        const System.Reflection.BindingFlags execBindingFlags = System.Reflection.BindingFlags.InvokeMethod
                                                                | System.Reflection.BindingFlags.Public
                                                                | System.Reflection.BindingFlags.NonPublic
                                                                | System.Reflection.BindingFlags.Instance
                                                                | System.Reflection.BindingFlags.OptionalParamBinding;
        var shapeParams = new List<object>(1) { storylineSlide };
        
        return ShapeFactory.Create(type, shape => shape.GetType().InvokeMember("Initialize", execBindingFlags, null, shape, shapeParams.ToArray()));
    }
    
    /// <summary>
    /// Check if another shape can be found on the slide's slide layout part that is of the same type and position
    /// and use that shape instead.
    /// </summary>
    IShape? TryPlaceholderUpgrade(ImportShapeContext context, IPlaceholderShape slideStorylinePlaceholder)
    {
        // Layout placeholders are never upgraded. On slides, the text box upgrade is tried first,
        // then picture and media, then table. The first one that claims the placeholder wins, even
        // when it returns no shape.
        var (themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide) = context;
        if (slideStorylinePlaceholder.Slide is IBaseLayout)
            return null;
        
        (bool isShape, IShape? shape) = TryPlaceholderTextBoxUpgrade(context, slideStorylinePlaceholder);
        if (isShape)
            return shape;
        (isShape, shape) = TryPlaceholderPictureUpgrade(context, slideStorylinePlaceholder);
        if (isShape)
            return shape;
        (isShape, shape) = TryPlaceholderTableUpgrade(context, slideStorylinePlaceholder);
        if (isShape)
            return shape;
        
        return null;
    }

    /// <summary>
    /// Runs only when the source carries text. If the placeholder still shows its default prompt,
    /// the upgrade is claimed with no shape, so the placeholder stays and the picture and table
    /// upgrades are not tried.
    /// </summary>
    static (bool IsUpgraded, ITextBox? TextBox) TryPlaceholderTextBoxUpgrade(ImportShapeContext context, IPlaceholderShape slideStorylinePlaceholder)
    {
        var (themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide) = context;
        
        if (!shapelike.ContainsText)
            return (false, null);

        var slidePlaceholderText = slideStorylinePlaceholder.PlainText;
        var defaultPlaceholderText = slideStorylinePlaceholder.Slide.GetDefaultPlaceholderText(slideStorylinePlaceholder.PlaceholderType);
        if (slidePlaceholderText.Equals(defaultPlaceholderText))
            return (true, null);

        // The new text box stays linked to the same layout placeholder and takes over its
        // appearance, text, wrapping and all four margins before the placeholder is detached.
        var storylineTextBox = ShapeFactory.CreateShape<ITextBox>(slideStorylinePlaceholder.Slide);
        storylineTextBox.SetPlaceholder(slideStorylinePlaceholder as IPlaceholder);
        storylineTextBox.Appearance.CopyFrom(slideStorylinePlaceholder.Appearance);
        storylineTextBox.Text = slideStorylinePlaceholder.Text;
        storylineTextBox.WrapText = slideStorylinePlaceholder.WrapText;
        storylineTextBox.TextMarginLeft = slideStorylinePlaceholder.TextMarginLeft;
        storylineTextBox.TextMarginRight = slideStorylinePlaceholder.TextMarginRight;
        storylineTextBox.TextMarginTop = slideStorylinePlaceholder.TextMarginTop;
        storylineTextBox.TextMarginBottom = slideStorylinePlaceholder.TextMarginBottom;

        // Detach the placeholder that was a match in the original slide
        slideStorylinePlaceholder.Owner = null;

        return (true, storylineTextBox);
    }
    
    (bool IsPlaceholderPictureUpgrade, IShape?) TryPlaceholderPictureUpgrade(ImportShapeContext context, IPlaceholderShape slideStorylinePlaceholder)
    {
        // Dispatches on the source media kind. Each kind claims the upgrade even when its importer
        // yields no shape, so the placeholder is then kept as it is.
        var (themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide) = context;
        
        if (shapelike.IsCharacter)
        {
            return UpgradeCharacterPlaceholder(context);
        }

        if (shapelike.IsNonPresenterVideo)
        {
            return UpgradeVideoPlaceholder(context);
        }

        if (shapelike.IsAudio)
        {
            return UpgradeAudioPlaceholder(context);
        }

        if (shapelike.IsStaticImage)
        {
            if (!shapelike.IsSvg)
            {
                return UpgradeNonSvgPicturePlaceholder(context, slideStorylinePlaceholder);
            }
            return UpgradeSvgPicturePlaceholder(context);
        }

        return (false, null);
    }

    (bool IsUpgraded, IShape? Shape) UpgradeCharacterPlaceholder(ImportShapeContext context)
    {
        // Reuses the normal character import. A null shape leaves the placeholder in place.
        var shape = TryCharacter(context).Shape;
        return (true, shape);
    }

    (bool IsUpgraded, IShape? Shape) UpgradeVideoPlaceholder(ImportShapeContext context)
    {
        // Reuses the normal video import, including its exceptions for missing paths and the
        // caption step.
        var shape = TryVideo(context).Shape;
        return (true, shape);
    }

    (bool IsUpgraded, IShape? Shape) UpgradeAudioPlaceholder(ImportShapeContext context)
    {
        // Reuses the normal audio import, including caption attachment.
        var shape = TryAudio(context).Shape;
        return (true, shape);
    }

    (bool IsUpgraded, IShape? Shape) UpgradeSvgPicturePlaceholder(ImportShapeContext context)
    {
        // A missing SVG still counts as handled, so the placeholder is kept instead of trying
        // other upgrades.
        var svgShape = TrySvg(context).Shape;
        if ( svgShape == null )
            return (true, null);

        svgShape.Appearance.CopyFrom(svgShape.Appearance);

        // Bounds, flips and rotation are applied right away, so the vector shape sits where the
        // source picture was.
        ApplyBoundsAndAdjustments(context, svgShape, StorylineShapeFallback.NotFallback);
        
        return (true, svgShape);
    }

    (bool IsUpgraded, IShape? Shape) UpgradeNonSvgPicturePlaceholder(ImportShapeContext context, IPlaceholderShape slideStorylinePlaceholder)
    {
        // The picture is initialised from the placeholder itself and the extracted PNG path, so it
        // stays linked to the layout slot. A picture without a blip is logged and no upgrade shape
        // is produced.
        var (themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide) = context;

        var blip = shapelike.AsPicture.BlipFill?.Blip;
        if (blip == null)
        {
            PowerPointImportLog.AssertFail("Cannot get Blip");
            return (true, null);
        }
        
        var pngPath = PresentationImport.MediaStore.PngPathFromBlip(shapelike.ParentPart, blip);
        var pictureShape = ShapeFactory.CreateShape<IPictureShape>(shape => shape.Initialize(slideStorylinePlaceholder as IPlaceholder, pngPath));

        pictureShape.Appearance.CopyFrom(slideStorylinePlaceholder.Appearance);
        
        ApplyBoundsAndAdjustments(context, pictureShape, StorylineShapeFallback.NotFallback);
        
        return (true, pictureShape);
    }

    /// <summary>
    /// Only a source table produces an upgrade. Other graphic frames leave the placeholder
    /// unchanged.
    /// </summary>
    static (bool IsShape, IShape? Shape) TryPlaceholderTableUpgrade(ImportShapeContext context, IPlaceholderShape slideStorylinePlaceholder)
    {
        var (themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide) = context;

        var shape = TryGraphicFrame(context).Shape;
        if (shape == null)
            return (false, null);
        
        return (true, shape);
    }

    /// <summary>
    /// Slide parts get a zero-based index from their slide number, so slide 1 is stored as 0.
    /// Layouts and masters store null. The list keeps every record, and the id dictionary keeps
    /// only the latest per id.
    /// </summary>
    void RecordShape(Slides.SlidelikePart slidelikePart, Shapelike shapelike, IShape storylineShape)
    {
        var slide = slidelikePart.IsSlidePart ? new int?(OpenXmlHelper.NumberFromSlidePart(slidelikePart.AsSlidePart) - 1) : null;
        var importedShape = new ImportedShape(slide, slidelikePart, shapelike, storylineShape);
        
        importedShapes.Add(importedShape);
        slideImportedShapesById[shapelike.Id] = importedShape;
    }

    /// <summary>
    /// Source names that start with two exclamation marks, compared ordinally, are copied into
    /// TypeName, overriding the value ApplyAttributes set earlier. Every shape that reaches this
    /// point is appended to its slide's list, and the list is created on first use.
    /// </summary>
    void CacheMorphData(ISlide storylineSlide, IShape storylineShape, Shapelike shapelike)
    {
        var shapeName = shapelike.Name;
        if ( shapeName != null && shapeName.StartsWith("!!", StringComparison.Ordinal) )
        {
            storylineShape.TypeName = shapeName;
        }

        if (!storylineShapeListsBySlide.ContainsKey(storylineSlide))
            storylineShapeListsBySlide[storylineSlide] = [];

        storylineShapeListsBySlide[storylineSlide].Add(storylineShape);
    }
    
    /// <summary>
    /// Text is applied before bounds because autofit resizing in ApplyBoundsAndAdjustments reads
    /// the final plain text. Table cells are filled before bounds so the move notification at the
    /// end sees a complete table.
    /// </summary>
    void ApplyAttributes(ImportShapeContext context, IShape storylineShape, StorylineShapeFallback storylineShapeFallback)
    {
        var (themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide) = context;
        
        // Store shape name and element type
        
        var shapeName = shapelike.TypeName;
        // Empty source values leave the shape's existing type name, name and alt text untouched.
        if (!string.IsNullOrEmpty(shapeName))
            storylineShape.TypeName = shapeName;
            
        var name = shapelike.Name;
        if (!string.IsNullOrEmpty(name))
            storylineShape.Name = name;
            
        var altText = shapelike.Description;
        if (!string.IsNullOrEmpty(altText))
            storylineShape.AltText = altText;

        if (storylineShape is Simple.Callouts.ICalloutSpecialBaseShape calloutShape)
        {
            // In PowerPoint call outs respect the quick style "Colored Fill, Accent 1"
            var quickStyles = QuickStyles.Load();
            calloutShape.Appearance.QuickStyle = quickStyles[QuickStyles.ColoredFillAccent1];
        }
        
        // Appearance runs before text, so text import sees the shape's fill and line already in
        // place.
        ApplyAppearance(context, storylineShape);
        
        ApplyText(context, storylineShape);
        
        if (storylineShape is ElbeLia.Shapes.Controls.Tables.ITableShape tableShape)
        {
            new Tables.TableImporter(this, PresentationImport).ImportTable(context, tableShape);
        }
            
        ApplyPictureAttributes(PresentationImport.MediaStore, colorMapImport, shapelike, storylineShape);
        
        ApplyBoundsAndAdjustments(context, storylineShape, storylineShapeFallback);

        // The move notification is raised after the location is set, letting the table react to
        // its final position.
        if (storylineShape is ElbeLia.Shapes.Controls.Tables.ITableShape movedTableShape)
        {
            movedTableShape.OnMoved(MoveReason.Programmatic);
        }
    }

    /// <summary>
    /// Fill comes first, then the line when the source or its style provides one, then effects. A
    /// shape without line data keeps the factory's line.
    /// </summary>
    void ApplyAppearance(ImportShapeContext context, IShape storylineShape)
    {
        var (themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide) = context;
        
        // Style the shape fill
        ApplyShapeFill(context, storylineShape);

        // Style the shape line
        var linePart = shapelike.CombinedLineImport(themelikeImport);
        if (linePart != null)
            ApplyLine(colorMapImport, storylineSlide, storylineShape.Appearance, linePart);
        
        // Apply applicable Storyline effects
        ApplyEffect(themelikeImport, colorMapImport, shapelike, storylineShape);
    }
    
    /// <summary>
    /// Groups and SmartArt frames get the default fill, because their children carry the visible
    /// fills. For other shapes the walk starts at the shape and climbs through parent shapes. A
    /// group fill means "use the parent's fill", so the walk continues. For example, a child with a
    /// group fill inside a solid-filled group takes that solid fill.
    /// </summary>
    void ApplyShapeFill(ImportShapeContext context, IShape storylineShape)
    {
        var (themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide) = context;
        if (shapelike.IsGroupShape || shapelike.IsSmartArtGraphicFrame)
        {
            storylineShape.Appearance.FillType = FillType.Default;
            return;
        }
            
        // Get the first fill image part in the hierarchy
        Fills.FillImport? fillImport = null;
        for (var ancestorShapelike = shapelike; ancestorShapelike != null; ancestorShapelike = ancestorShapelike.ParentShapelike)
        {
            fillImport = ancestorShapelike.FillImportFromShapeProperties(PresentationImport.MediaStore) ?? ancestorShapelike.FillImportFromStyleMatrixReference(themelikeImport);
            // Only the starting shape consults its placeholder chain, and only when neither its
            // own properties nor its style reference gave a fill.
            if (fillImport == null && ancestorShapelike == shapelike && ancestorShapelike.IsPlaceholder)
            {
                var placeholderChain = new Placeholders.PlaceholderChain(slidelikePart, ancestorShapelike);
                fillImport = placeholderChain.LastFillImport(PresentationImport.MediaStore, themelikeImport);
            }
            if (fillImport == null || fillImport is Fills.GroupFillImport)
            {
                fillImport = null;
                continue;
            }
            break;
        }
        
        // A null fill import reaches the helper when the whole chain ends without a concrete fill.
        Fills.FillHelper.ApplyFillImport(colorMapImport, storylineSlide, false, storylineShape.Appearance, fillImport);
    }
        
    /// <summary>
    /// Effects are resolved from the shape and its ancestors. Groups and SmartArt frames get none.
    /// Each property is assigned only when it differs from the current value.
    /// </summary>
    void ApplyEffect(ThemelikeImport themelikeImport, ColorMapImport colorMapImport, Shapelike shapelike, IShape storylineShape)
    {
        if (shapelike.IsGroupShape || shapelike.IsSmartArtGraphicFrame)
            return;
        
        var effectImport = EffectImport.FromShapelikeAndAncestors(themelikeImport, shapelike);
        if (effectImport == null)
            return;
        
        if ( storylineShape.Appearance.ReflectionType != effectImport.ReflectionType )
            storylineShape.Appearance.ReflectionType = effectImport.ReflectionType;
        
        if ( storylineShape.Appearance.SoftEdgeType != effectImport.SoftEdgeType )
            storylineShape.Appearance.SoftEdgeType = effectImport.SoftEdgeType;
        
        if (effectImport.GlowImport != null)
            ApplyGlow(colorMapImport, storylineShape, effectImport.GlowImport);

        if (effectImport.ShadowImport != null)
            ApplyShadow(colorMapImport, storylineShape, effectImport.ShadowImport);
    }

    /// <summary>
    /// An explicit "none" glow switches the glow off. For other glows, colour and spread are set
    /// only when the resolved type is Default.
    /// </summary>
    static void ApplyGlow(ColorMapImport colorMapImport, IShape shape, GlowImport glowImport)
    {
        if (glowImport.IsNone)
        {
            shape.Appearance.GlowType = GlowType.None;
            return;
        }
            
        var glowType = glowImport.ToGlowType(colorMapImport);
        if ( shape.Appearance.GlowType != glowType )
            shape.Appearance.GlowType = glowType;
        
        if ( glowType == GlowType.Default )
        {
            shape.Appearance.GlowColor = glowImport.ColorImport.ToThemeColor(colorMapImport);
            shape.Appearance.GlowSpread = glowImport.GlowSpread;
        }
    }

    /// <summary>
    /// Setting a preset resets the other shadow properties. So the preset is applied first, and the
    /// explicit angle, distance, blur, colour and size are written over it, each only when it
    /// differs. A "none" preset hides the shadow and returns early.
    /// </summary>
    void ApplyShadow(ColorMapImport colorMapImport, IShape shape, ShadowImport shadowImport)
    {
        if (shadowImport.Preset == ShadowPreset.None)
        {
            shape.Appearance.Shadow.Visible = false;
            shape.Appearance.Shadow.Preset = ShadowPreset.None;
            return;
        }
        shape.Appearance.Shadow.Visible = true;

        // NOTE: Only change the shadow preset if all of the other values are unchanged. Doing so will reset the values of those other properties when changed.
        var otherValueChanged = false;
        
        if ( shape.Appearance.Shadow.Preset != shadowImport.Preset )
            shape.Appearance.Shadow.Preset = shadowImport.Preset;
        
        if (shape.Appearance.Shadow.Angle != shadowImport.Angle)
        {
            shape.Appearance.Shadow.Angle = shadowImport.Angle;
            otherValueChanged = true;
        }
        
        if (shape.Appearance.Shadow.Distance != shadowImport.Distance)
        {
            shape.Appearance.Shadow.Distance = shadowImport.Distance;
            otherValueChanged = true;
        }
        
        if (shape.Appearance.Shadow.Blur != shadowImport.BlurRadius)
        {
            shape.Appearance.Shadow.Blur = shadowImport.BlurRadius;
            otherValueChanged = true;
        }
        
        var shadowColor = shadowImport.ColorImport.ToThemeColor(colorMapImport);
        if (shape.Appearance.Shadow.Color != shadowColor)
        {
            shape.Appearance.Shadow.Color = shadowColor;
            otherValueChanged = true;
        }
        
        if (shadowImport is OuterShadowImport outerShadowImport)
        {
            // Outer shadow size arrives as a fraction and is scaled by 100. For example, 1.0
            // becomes 100.
            var size = outerShadowImport.Size * 100;
            if (shape.Appearance.Shadow.Size != size)
            {
                shape.Appearance.Shadow.Size = size;
                otherValueChanged = true;
            }
        }
        
        // The preset is reapplied only when none of the explicit values had to change, so it
        // cannot wipe out an explicit value written above.
        if ( !otherValueChanged && shape.Appearance.Shadow.Preset != shadowImport.Preset )
            shape.Appearance.Shadow.Preset = shadowImport.Preset;
    }

    /// <summary>
    /// Equation fallbacks and shapes without a text body get no text. Placeholders take their list
    /// styles and text-frame defaults from the placeholder chain. Other shapes use the styles
    /// inside their own body. Frame settings are layered as defaults, then the placeholder chain,
    /// then the shape's own body properties.
    /// </summary>
    void ApplyText(ImportShapeContext context, IShape storylineShape)
    {
        var (themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide) = context;

        if (shapelike.ContentChoice == ContentChoice.EquationFallback)
            return;

        var shapeFontReference = shapelike?.FontReference;
        var styleFontImport = shapeFontReference == null ? null : new FontImport(shapeFontReference, null, null, null);
        
        var textBodylike = shapelike?.TextBodylike;
        if (textBodylike == null)
            return;

        Text.TextFrameImport? placeholderTextFrameImport;
        Text.NonListAndListStyles textBodyListStyles;
        if (shapelike!.IsPlaceholder)
        {
            var placeholderChain = new Placeholders.PlaceholderChain(slidelikePart, shapelike);
            textBodyListStyles = placeholderChain.CombinedTextBodyListStyles();
            placeholderTextFrameImport = placeholderChain.CombinedTextFrameImport();
        }
        else
        {
            // Handle "List Paragraph" type shapes that only list their list levels in the text body list styles
            textBodyListStyles = new Text.NonListAndListStyles(textBodylike);

            placeholderTextFrameImport = null;
        }
        
        var defaultTextFrameImport = Text.TextFrameImport.Inherited(Text.TextFrameImport.PowerPointDefaults(), placeholderTextFrameImport);
        var textFrameImport = new Text.TextFrameImport(textBodylike.BodyProperties, shapelike.PlaceholderData);
        var combinedTextFrameImport = Text.TextFrameImport.Inherited(defaultTextFrameImport, textFrameImport);

        var textBox = storylineShape as ITextBox;
        var textBoxBase = storylineShape as ITextBoxBase;
        // For layout placeholders only the first paragraph is used, both for the rich text and for
        // the defaults loop below.
        var isLayoutPlaceholder = storylineShape.Slide is IBaseLayout && storylineShape is IPlaceholderShape;

        // Import paragraph-level formatting.
        var richText = CreateRichText(context, null, styleFontImport, textBodylike, textBodyListStyles, textBox, isLayoutPlaceholder);

        // Apply the paragraph fonts and alignment to the shape defaults
        var allCapitalized = true;
        var paragraphs = textBodylike.TextBodyElement.Elements<DocumentFormat.OpenXml.Drawing.Paragraph>().ToList();
        if (paragraphs.Any())
        {
            var paragraphIndex = 0;
            foreach (var paragraph in paragraphs)
            {
                if (isLayoutPlaceholder && paragraphIndex > 0)
                    break;

                var paragraphListStyle = Text.ParagraphAndFontStyle.FromParagraph(paragraph);
                var listLevel = shapelike.EffectiveListLevel(paragraphListStyle?.ParagraphStyle?.RawListLevel);
                var paragraphAndFontStyle = Text.ParagraphAndFontStyle.NonLocal(PresentationImport, slidelikePart, shapelike, listLevel);
                var fontImport = Text.FontImport.Inherited(paragraphAndFontStyle?.FontImport, styleFontImport);
                var textBodyStyle = textBodyListStyles.StyleByListLevel(listLevel);
                var listFontImport = Text.FontImport.Inherited(fontImport, textBodyStyle?.FontImport);
                // The paragraph's own font settings are merged only at list level 0. Deeper levels
                // stop at the list style.
                var paragraphFontImport = listLevel == 0 ? Text.FontImport.Inherited(listFontImport, paragraphListStyle.FontImport) : listFontImport;

                foreach (var runlike in Text.Runlike.FromParagraph(paragraph))
                {
                    if (runlike is not Text.TextOrFieldRun textOrFieldRun)
                        continue;

                    foreach (var scriptTypeRun in textOrFieldRun.ScriptTypeRuns)
                    {
                        var runFontImport = Text.FontImport.Inherited(paragraphFontImport, scriptTypeRun?.FontImport);
                        if (runFontImport.CapitalizationType is not (CapitalizationType.AllCaps or CapitalizationType.SmallCaps))
                            allCapitalized = false;
                        // ApplyPlaceholderFont acts only on layout placeholders and paragraph 0,
                        // so for other shapes this loop only updates the capitalisation flag.
                        ApplyPlaceholderFont(themelikeImport, colorMapImport, storylineShape, runFontImport, scriptTypeRun.ScriptType, paragraphIndex);
                    }
                }

                // Layout placeholders set the default alignment, other text boxes the current one.
                // Each paragraph overwrites the previous value, so with three paragraphs on a
                // slide the third paragraph's alignment is the one that stays.
                if (textBoxBase != null)
                {
                    var paragraphStyle = Text.ParagraphStyle.Inherited(paragraphAndFontStyle.ParagraphStyle, paragraphListStyle.ParagraphStyle);
                    if (textBoxBase is IPlaceholderShape && storylineSlide is IBaseLayout)
                    {
                        if (textBoxBase.DefaultHorizontalAlign != paragraphStyle.HorizontalAlign)
                            textBoxBase.DefaultHorizontalAlign = paragraphStyle.HorizontalAlign;
                    }
                    else if (textBoxBase.HorizontalAlign != paragraphStyle.HorizontalAlign)
                    {
                        textBoxBase.HorizontalAlign = paragraphStyle.HorizontalAlign;
                    }
                }

                paragraphIndex++;
            }
        }

        // Set the shape text after we apply all of the paragraph styles because
        // the paragraph-level formatting is needed to calculate the initial size of the Storyline shape text
        storylineShape.UpdateSlideSize(ImportResizeOptions.PresentationSize);
        
        // The frame settings go first because the converter and the margin step need autofit,
        // direction and wrapping already in place.
        if (textBoxBase != null)
        {
            ApplyTextFrame(shapelike, textBoxBase, combinedTextFrameImport);
            
            if (!string.IsNullOrEmpty(richText))
            {
                // The converter turns the editor state into the text box's own text format.
                var importer = new TextImportConverter(richText, storylineSlide, textBoxBase);
                textBoxBase.Text = importer.Convert(true);

                // Must do this after setting the text because the text can have hard-coded insets specified
                // which needs to be used when sizing the shape to fit the text
                if (!string.IsNullOrEmpty(richText))
                    ApplyTextFrameMargins(textBoxBase, combinedTextFrameImport);
            }
            
            // Apply the text frame settings to placeholders on layout slides
            if (textBoxBase is IPlaceholderShape && storylineSlide is IBaseLayout)
            {
                // Apply text frame alignments
                ApplyDefaultTextFrame(textBoxBase, combinedTextFrameImport);

                // A layout placeholder whose first-paragraph runs are all caps or small caps gets
                // all caps as its default capitalisation.
                if (allCapitalized)
                    storylineShape.DefaultCapitalizationType = CapitalizationType.AllCaps;
            }
        }
    }

    /// <summary>
    /// Acts only on layout placeholders, only for paragraph 0, and only with a font. A font name is
    /// used only when installed. Size is converted with the slide size and the project's scaling
    /// flag. If assigning the style throws, the closest style the font offers is used.
    /// </summary>
    void ApplyPlaceholderFont(ThemelikeImport themelikeImport, ColorMapImport colorMapImport, IShape shape, FontImport? fontImport, Text.ScriptType scriptType, int paragraphNodeIndex)
    {
        if (!(shape is IPlaceholderShape && shape.Slide is IBaseLayout) || fontImport == null || paragraphNodeIndex != 0)
            return;

        var defaultFontName = fontImport.Name(themelikeImport.FontSchemeImport, scriptType, true);
        if (defaultFontName != null && shape.DefaultFontName != defaultFontName && Zaldaren.Drawing.Text.Fonts.IsInstalled(defaultFontName))
            shape.DefaultFontName = defaultFontName;
            
        if (fontImport.Size != null && (shape.GetDefaultFontSize()) != fontImport.Size.Value)
            shape.SetDefaultFontSize(FontScaler.GetUnscaledFontSize(fontImport.Size.Value, shape.Slide.Size, ImportedScene.Project.UseNewFontScaling));

        var defaultFontColor = fontImport.TextColorImport?.ToThemeColor(colorMapImport);
        if (defaultFontColor != null)
        {
            if (shape.DefaultForeColor != defaultFontColor)
                shape.DefaultForeColor = defaultFontColor.Value;
        }
            
        // Check if the styles are the same or update them if not
        try
        {
            if (shape.DefaultFontStyle != fontImport.FontStyle)
                shape.DefaultFontStyle = fontImport.FontStyle;
        }
        catch
        {
            // Default font style is supposed to be that of the default font...
            // but if we cannot assign it, lets just find the best match...
            using var defaultFont = FindBestAvailableFont(themelikeImport.FontSchemeImport, fontImport, scriptType);
            if (shape.DefaultFontStyle != defaultFont.Style)
                shape.DefaultFontStyle = defaultFont.Style;
        }
    }
        
    /// <summary>
    /// Selects from paragraphBeginChar to the current end of the text. That range holds only this
    /// paragraph, because the line end has not been appended yet. For example, with 30 characters
    /// and the paragraph starting at 22, characters 22 to 29 are selected.
    /// </summary>
    static void ApplyParagraphStyle(ColorMapImport colorMapImport, bool isNotesText, ISlide storylineSlide, ITextControl textControl, Text.ParagraphStyle paragraphStyle, ColorImport? paragraphTextColorImport, ColorImport? runTextColorImport, int paragraphBeginChar)
    {
        var paragraphLength = textControl.Document.GetTextLength() - paragraphBeginChar;
        textControl.Select(paragraphBeginChar, paragraphLength);
        
        if (paragraphStyle.TextAlign.HasValue)
            textControl.Document.Selection.Paragraph.Alignment = paragraphStyle.TextAlign;
        if (paragraphStyle.RightToLeft.HasValue)
            textControl.Document.Selection.Paragraph.RightToLeft = paragraphStyle.RightToLeft;
        
        // must do bullets before indents because placement is based on indent

        ApplyBulletStyle(colorMapImport, isNotesText, storylineSlide, textControl, paragraphStyle, paragraphTextColorImport, runTextColorImport, paragraphLength);
        ApplyIndentStyle(textControl, paragraphStyle);
    }
    
    /// <summary>
    /// Called after the line end is appended, but the length passed in was measured earlier, so the
    /// selection covers the paragraph's text without its break.
    /// </summary>
    static void ApplyLineSpacing(ITextControl textControl, IThemeFonts themeFonts, Text.ParagraphStyle paragraphStyle, int paragraphBeginChar, int paragraphLength)
    {
        textControl.Select(paragraphBeginChar, paragraphLength);
        var textPara = textControl.Document.Selection.Paragraph;
        
        // space before and after
        
        if (paragraphStyle.SpaceBefore.HasValue)
            textPara.SpaceBefore = paragraphStyle.SpaceBefore;
        if (paragraphStyle.SpaceAfter.HasValue)
            textPara.SpaceAfter = paragraphStyle.SpaceAfter;
        
        // line spacing
        if (paragraphStyle.LineSpacingImport != null)
        {
            // The line-spacing import is normalised against the control and the slide's theme
            // fonts into a rule and an amount before both are set together.
            var importConverted = Text.PowerPointLineSpacingNormalizer.Normalize(textControl, themeFonts, paragraphStyle.LineSpacingImport);
            textPara.LineSpacingRule = importConverted.LineSpacingRule;
            textPara.LineSpacing = importConverted.SpaceWithin;
        }
    }

    /// <summary>
    /// Runs only for picture shapes whose source is a picture element. It sets the renderer that
    /// the picture metadata selects, opacity from transparency, a crop rectangle and any
    /// recolouring. For example, transparency 30 gives opacity 70.
    /// </summary>
    static void ApplyPictureAttributes(Media.MediaStore mediaStore, ColorMapImport colorMapImport, Shapelike shapelike, IShape storylineShape)
    {
        if (storylineShape is not IPictureShape storylinePictureShape)
            return;

        if (!shapelike.IsPicture)
        {
            PowerPointImportLog.AssertFail("Unexpected Shapelike type");
            return;
        }
            
        // Apply the appropriate renderer type if necessary
        var pictureShapeMeta = new ElbeLia.Import.PowerPoint.Shapes.PictureShapeMeta(shapelike);
        var shapeRenderer = pictureShapeMeta.ShapeRenderer(storylineShape);
        if (shapeRenderer != null)
            storylineShape.Renderer = shapeRenderer;

        var blipFill = shapelike.Element.GetFirstChild<DocumentFormat.OpenXml.Presentation.BlipFill>();
        if (blipFill != null)
        {
            var blipFilllike = new ElbeLia.Import.PowerPoint.Fills.BlipFilllike(blipFill);
            var pictureFillImport = Fills.PictureFillImport.CreateWithPicture(blipFilllike, shapelike.ParentPart, mediaStore);
            
            // set Transparency 
            storylinePictureShape.Opacity = 100 - pictureFillImport.Transparency;

            // set clip rectangle
            var relativeRectangleImport = pictureFillImport.SourceRectangle;
            // Cropping runs only when at least one edge is above zero. The edges are fractions of
            // the image size. For example, left 0.1 and right 0.2 on a 200-wide image give x = 20
            // and width 0.7 × 200 = 140.
            if (relativeRectangleImport?.AnyAboveZero == true)
            {
                // Negative crops are clamped to zero.

                var left = Math.Max(relativeRectangleImport.Left, 0);
                var right = Math.Max(relativeRectangleImport.Right, 0);
                var top = Math.Max(relativeRectangleImport.Top, 0);
                var bottom = Math.Max(relativeRectangleImport.Bottom, 0);

                var width = storylinePictureShape.ImageBounds.Width;
                var height = storylinePictureShape.ImageBounds.Height;
                
                var cropRect = new RectangleF(
                    left * width,
                    top * height,
                    (1 - left - right) * width,
                    (1 - top - bottom) * height
                );
                storylinePictureShape.CropRectangle = cropRect;
            }
            
            // carry across picture colorisation/watermark effects
            var pictureImport = pictureFillImport.PictureImport;
            var recolorImport = pictureImport?.RecolorImport;
            // Recolouring is applied only when the picture import carries one.
            recolorImport?.Apply(colorMapImport, storylinePictureShape);
        }
    }

    /// <summary>
    /// The layer's location is saved before anything moves. Groups keep their location. Autofit
    /// text boxes shrink or grow to their text unless they are empty or show the default prompt.
    /// Preset adjustments are skipped for fallback shapes, whose handles do not correspond. Flips
    /// are applied before rotation.
    /// </summary>
    void ApplyBoundsAndAdjustments(ImportShapeContext context, IShape storylineShape, StorylineShapeFallback storylineShapeFallback)
    {
        var (themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide) = context;
        // bounds
        ((Layer)storylineShape.Layer).SaveLocation();
        var boundsImport = new BoundsImport(slidelikePart, geometryContext, shapelike);
        if (!(storylineShape is IGroup))
            storylineShape.Location = boundsImport.Bounds;
        if (storylineShape is ITextBoxBase {Autofit: Autofit.Shape} textBoxBase && !string.IsNullOrEmpty(textBoxBase.PlainText) && (textBoxBase is not IPlaceholderShape placeholderShape || textBoxBase.PlainText != storylineSlide.GetDefaultPlaceholderText(placeholderShape.PlaceholderType)))
            textBoxBase.ResizeToFitText();
        // The aspect lock is copied from the source even for groups, whose location is left
        // unchanged.
        storylineShape.LockAspectRatio = boundsImport.LockAspectRatio;
        
        // shape adjustments
        if (shapelike.PresetGeometry?.Preset.Nullable() is { } shapeType && storylineShapeFallback == StorylineShapeFallback.NotFallback)
        {
            // Adjustment values are applied against the imported bounds, so handle positions scale
            // with the shape's final size.
            var adjustmentsImport = new AdjustmentsImport(shapelike);
            ShapeAdjustHelper.Apply(shapeType, storylineShape, adjustmentsImport.Values, boundsImport.Bounds);
        }
        // flip
        if (boundsImport.HorizontalFlip)
            storylineShape.FlipHorizontal();
        if (boundsImport.VerticalFlip)
            storylineShape.FlipVertical();
        // rotation
        if (boundsImport.Rotation != 0)
            storylineShape.SetRotation(boundsImport.Rotation);
    }

    /// <summary>
    /// A hidden line sets the line type to none and stops there. Solid and gradient fills set the
    /// matching type and colours. Other fill kinds keep the current line type. The line style is
    /// assigned whenever the line is visible.
    /// </summary>
    void ApplyLine(ColorMapImport colorMapImport, ISlide storylineSlide, IAppearance appearance, LineImport lineImport)
    {
        // Visibility
        if (lineImport.Visible == false)
        {
            if (appearance.LineType != LineType.None)
                appearance.LineType = LineType.None;
            return;
        }
            
        if (lineImport.FillImport is Fills.SolidFillImport solidFillImport)
        {
            if (appearance.LineType != LineType.Solid)
                appearance.LineType = LineType.Solid;
            var solidLineColor = solidFillImport.ColorImport.ToThemeColor(colorMapImport);
            if (appearance.SolidLine.Color != solidLineColor)
                appearance.SolidLine.Color = solidLineColor;
        }
        else if (lineImport.FillImport is Fills.GradientFillImport gradientFillImport)
        {
            if (appearance.LineType != LineType.Gradient)
                appearance.LineType = LineType.Gradient;
            Fills.FillHelper.ApplyGradientFillImport(colorMapImport, storylineSlide, appearance.GradientLine, gradientFillImport);
        }
            
        // LineStyle
        appearance.LineStyle = lineImport.ToLineStyle();
    }

    /// <summary>
    /// Builds the text in a temporary editor and returns its serialised state, or an empty string
    /// when there are no paragraphs. Notes mode is on when a notes part with a master is given: it
    /// uses the notes theme and styles, skips colours and hyperlinks, and stores no paragraph text.
    /// The editor is disposed even on failure.
    /// </summary>
    public string? CreateRichText(ImportShapeContext context, NotesSlidePart? notesSlidePart, FontImport? styleFontImport, Text.TextBodylike textBodylike, Text.NonListAndListStyles textBodyListStyles, ITextBox? storylineTextBox, bool firstParagraphOnly)
    {
        var (themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide) = context;

        var isNotesText = false;
        
        var textThemelikeImport = themelikeImport;
        var notesParagraphTextByIndexByShapeId = nonNoteParagraphTextByIndexByShapeId;
        
        var notesMasterPart = notesSlidePart?.NotesMasterPart;
        if ( notesMasterPart != null )
        {
            isNotesText = true;
            
            var themelikePart = Themes.ThemelikePart.FromNotesMasterPart(notesMasterPart, notesSlidePart);
            if (themelikePart != null)
                textThemelikeImport = new Themes.ThemelikeImport(PresentationImport, themelikePart);

            notesParagraphTextByIndexByShapeId = null;
        }

        // The zero-based slide index, or null off slides, is carried in each pending hyperlink.
        var shapeOrder = slidelikePart.IsSlidePart ? new int?(OpenXmlHelper.NumberFromSlidePart(slidelikePart.AsSlidePart) - 1) : null;

        var paragraphs = textBodylike.Paragraphs.ToList();
        if (!paragraphs.Any())
            return string.Empty;
        var textEditor = new TextEditor();
        try
        {
            var count = paragraphs.Count;
            var paragraphIndex = 0;
            
            foreach (var paragraph in paragraphs)
            {
                // With firstParagraphOnly, later paragraphs are ignored entirely, so layout
                // placeholders hold only their first line.
                if (firstParagraphOnly && paragraphIndex > 0)
                    break;
                
                var paragraphListStyle = Text.ParagraphAndFontStyle.FromParagraph(paragraph);
                var listLevel = shapelike!.EffectiveListLevel(paragraphListStyle?.ParagraphStyle?.RawListLevel);
                var paragraphAndFontStyle = isNotesText ? Text.ParagraphAndFontStyle.NotesNonLocal(PresentationImport, notesMasterPart, shapelike, listLevel) : Text.ParagraphAndFontStyle.NonLocal(PresentationImport, slidelikePart, shapelike, listLevel);
                var fontImport = Text.FontImport.Inherited(paragraphAndFontStyle?.FontImport, styleFontImport);
                
                var textBodyStyle = textBodyListStyles.StyleByListLevel(listLevel);
                // Fonts are layered as style reference, then inherited placeholder or master
                // style, then body list style, then the paragraph's own settings. Unlike
                // ApplyText, the paragraph's own settings apply at every list level here.
                var paragraphFontImport = Text.FontImport.Inherited(Text.FontImport.Inherited(fontImport, textBodyStyle?.FontImport), paragraphListStyle.FontImport);

                // The paragraph's start offset is taken before any run is appended and anchors
                // every later selection for this paragraph.
                var paragraphBeginChar = textEditor.Control.Document.GetTextLength();
                Text.ScriptTypeRun? firstScriptTypeRun = null;
                var runlikes = Text.Runlike.FromParagraph(paragraph);
                
                foreach (var runlike in runlikes)
                {
                    switch (runlike)
                    {
                        case Text.BreakImport breakImport:
                        {
                            var breakFontImport = Text.FontImport.Inherited(paragraphFontImport, breakImport.FontImport);
                            // A line break inside a paragraph is a carriage return with the
                            // break's own font, which keeps it distinct from the newline used
                            // between paragraphs.
                            var lineBreak = '\r'.ToString();
                            FinishLine(textThemelikeImport, colorMapImport, isNotesText, storylineSlide, textEditor.Control, breakFontImport, lineBreak);
                            
                            break;
                        }
                        case Text.TextOrFieldRun textOrFieldRun:
                        {
                            // The offset is recorded before the run's script pieces are appended,
                            // so the hyperlink covers all of them. For example, 12 characters
                            // before and a 5-character run give start 12 and count 5.
                            var lastCharacter = textEditor.Control.Document.GetTextLength();
                            
                            foreach (var scriptTypeRun in textOrFieldRun.ScriptTypeRuns)
                            {
                                if ( firstScriptTypeRun == null )
                                    firstScriptTypeRun = scriptTypeRun;
                                AddRunText(textThemelikeImport, colorMapImport, isNotesText, storylineSlide, textEditor.Control, paragraphFontImport, scriptTypeRun);
                            }
                            
                            if (!isNotesText && storylineTextBox != null && Actions.ActionImport.RunPropertiesHasAction(textOrFieldRun.RunProperties))
                            {
                                var addedCharacterCount = textEditor.Control.Document.GetTextLength() - lastCharacter;
                                
                                // The anchor run (first text control run)
                                var anchorScriptTypeRun = textOrFieldRun.ScriptTypeRuns.FirstOrDefault();
                                // The hyperlink keeps the colour of the run's first piece only
                                // when the run asks for it. Otherwise it passes no colour.
                                var textColorImport = textOrFieldRun.UseRunColorForHyperlinks ? anchorScriptTypeRun?.FontImport?.TextColorImport : null;
                                
                                // Remove "ghost" hyperlinks that cover the same characters as this run.
                                pendingHyperlinks.RemoveAll(hyperlink => hyperlink.ContainingShapelike.Id == shapelike.Id && hyperlink.StartCharacterIndex == lastCharacter && hyperlink.CharacterCount == addedCharacterCount);
                                
                                // The hyperlink is queued against the text box and character
                                // range, not applied now, because the final text is set on the
                                // shape later.
                                var pendingHyperlink = new Actions.PendingHyperlink(colorMapImport, shapeOrder, storylineSlide, shapelike, textOrFieldRun.RunProperties, textColorImport, storylineTextBox, lastCharacter, addedCharacterCount);

                                pendingHyperlinks.Add(pendingHyperlink);
                            }
                            
                            break;
                        }
                    }
                }
                var paragraphLength = textEditor.Control.Document.GetTextLength() - paragraphBeginChar;

                var paragraphStyle = Text.ParagraphStyle.Inherited(paragraphAndFontStyle?.ParagraphStyle, textBodyStyle?.ParagraphStyle);
                paragraphStyle = Text.ParagraphStyle.Inherited(paragraphStyle, paragraphListStyle.ParagraphStyle);
                
                // Paragraph style is applied before the line end is appended, so the selection
                // spans only this paragraph's characters.
                ApplyParagraphStyle(colorMapImport, isNotesText, storylineSlide, textEditor.Control, paragraphStyle, paragraphFontImport.TextColorImport, firstScriptTypeRun?.FontImport?.TextColorImport, paragraphBeginChar);

                Text.FontImport? lineEndFontImport = null;
                // An empty paragraph takes its line-end font from the end-of-paragraph run
                // properties, so blank lines keep their size.
                if (!runlikes.Any())
                {
                    var endParagraphRunProperties = paragraph.GetFirstChild<EndParagraphRunProperties>();
                    var endParagraphFontImport = endParagraphRunProperties == null ? null : new Text.FontImport(endParagraphRunProperties);
                    lineEndFontImport = Text.FontImport.Inherited(paragraphFontImport, endParagraphFontImport);
                }

                // Paragraphs are separated by a newline, and the last one gets none. With three
                // paragraphs, indexes 0 and 1 end with a newline.
                var lineEnd = paragraphIndex < count - 1 ? "\n" : null;
                FinishLine(textThemelikeImport, colorMapImport, isNotesText, storylineSlide, textEditor.Control, lineEndFontImport, lineEnd);
                
                ApplyLineSpacing(textEditor.Control, storylineSlide.ThemeFonts, paragraphStyle, paragraphBeginChar, paragraphLength);

                // Slide and layout text is recorded per shape and paragraph as the plain text read
                // back from the editor selection.
                if (notesParagraphTextByIndexByShapeId != null && shapelike != null)
                {
                    textEditor.Control.Select(paragraphBeginChar, paragraphLength);
                    var paragraphText = textEditor.Control.Document.Selection.Text;
                    StoreParagraphText(notesParagraphTextByIndexByShapeId, shapelike.Id, paragraphIndex, paragraphText);
                }
                
                paragraphIndex++;
            }
            return textEditor.Control.Document.State;
        }
        finally
        {
            ((IDisposable)textEditor)?.Dispose();
        }
    }
        
    /// <summary>
    /// Appends the piece, selects exactly the appended characters and applies the paragraph font
    /// overlaid with the piece's own font for its script.
    /// </summary>
    static void AddRunText(ThemelikeImport themelikeImport, ColorMapImport colorMapImport, bool isNotesText, ISlide storylineSlide, ITextControl textControl, FontImport? paragraphFontImport, Text.ScriptTypeRun scriptTypeRun)
    {
        var paragraphEnd = textControl.Document.GetTextLength();
        textControl.Document.AppendText(scriptTypeRun.Text);
        var textLength = textControl.Document.GetTextLength() - paragraphEnd;
        textControl.Select(paragraphEnd, textLength);
        var fontImport = Text.FontImport.Inherited(paragraphFontImport, scriptTypeRun.FontImport);
        ApplyFontToTextControlSelection(themelikeImport.FontSchemeImport, colorMapImport, isNotesText, storylineSlide, textControl, fontImport, scriptTypeRun.ScriptType);
    }

    /// <summary>
    /// Appends the optional line end and formats only what was appended, as Latin script. With no
    /// line end but a font, a zero-length selection at the end gets the font.
    /// </summary>
    static void FinishLine(ThemelikeImport themelikeImport, ColorMapImport colorMapImport, bool isNotesText, ISlide storylineSlide, ITextControl textControl, FontImport? fontImport, string? lineEnd)
    {
        var paragraphEnd = textControl.Document.GetTextLength();
        if (lineEnd != null)
            textControl.Document.AppendText(lineEnd);
        if (fontImport == null)
            return;
        var textLength = textControl.Document.GetTextLength() - paragraphEnd;
        textControl.Select(paragraphEnd, textLength);
        ApplyFontToTextControlSelection(themelikeImport.FontSchemeImport, colorMapImport, isNotesText, storylineSlide, textControl, fontImport, Text.ScriptType.Latin);
    }

    /// <summary>
    /// Creates the inner dictionary on first use per shape. Writing the same paragraph index again
    /// overwrites the earlier text.
    /// </summary>
    static void StoreParagraphText(Dictionary<long, Dictionary<int, string>> paragraphTextByIndexByShapeId, long shapeId, int paragraphIndex, string paragraphText)
    {
        if (!paragraphTextByIndexByShapeId.TryGetValue(shapeId, out var paragraphTextByIndex))
        {
            paragraphTextByIndex = [];
            paragraphTextByIndexByShapeId[shapeId] = paragraphTextByIndex;
        }
        paragraphTextByIndex[paragraphIndex] = paragraphText;
    }

    /// <summary>
    /// Re-selects a paragraph by offset and length, then applies bullets without colour hints and
    /// indents, in that order, since bullet placement depends on the indent.
    /// </summary>
    static void FixupParagraphStyle(ColorMapImport colorMapImport, bool isNotesText, ISlide storylineSlide, ITextControl textControl, Text.ParagraphStyle paragraphStyle, int paragraphBeginChar, int paragraphLength)
    {
        textControl.Select(paragraphBeginChar, paragraphLength);
        // must do bullets before indents because placement is based on indent
        ApplyBulletStyle(colorMapImport, isNotesText, storylineSlide, textControl, paragraphStyle, null, null, paragraphLength);
        ApplyIndentStyle(textControl, paragraphStyle);
    }

    /// <summary>
    /// Empty paragraphs and styles without bullets are left alone. Numbering start is set only
    /// above 1. Relative size is stored as a rounded percentage, so 0.75 becomes 75. Bullet colour
    /// outside notes is the explicit bullet colour unless the text colour is requested, otherwise
    /// the first run's colour, then the paragraph colour, then black.
    /// </summary>
    static void ApplyBulletStyle(ColorMapImport colorMapImport, bool isNotesText, ISlide storylineSlide, ITextControl textControl, Text.ParagraphStyle paragraphStyle, ColorImport? paragraphTextColorImport, ColorImport? runTextColorImport, int paragraphLength)
    {
        if (paragraphLength <= 0)
            return;
        
        var textPara = textControl.Document.Selection.Paragraph;
        if (paragraphStyle.BulletImport == null)
            return;

        textPara.SetNumberingFormat(paragraphStyle.BulletImport.NumberingFormat);

        var numberingStart = paragraphStyle.BulletImport.NumberingStart;
        if (numberingStart > 1)
            textPara.ListStart = numberingStart;

        if (paragraphStyle.BulletImport.RelativeSize != null)
        {
            var size = paragraphStyle.BulletImport.RelativeSize.Value * 100;
            textPara.ListSizePercent = (int)Math.Round(size);
        }

        if (!isNotesText)
        {
            // list item colors
            ThemeColor? bulletColor = null;
            if (paragraphStyle.BulletImport.BulletColor != null && !paragraphStyle.BulletImport.UseTextColor)
                bulletColor = paragraphStyle.BulletImport.BulletColor.ToThemeColor(colorMapImport);
            else
                bulletColor = runTextColorImport?.ToThemeColor(colorMapImport) ?? paragraphTextColorImport?.ToThemeColor(colorMapImport) ?? ThemeColor.FromColor(Color.Black);

            if (bulletColor != null)
                textPara.ListColor = (TextColor)bulletColor.Value.ToColor(storylineSlide.ThemeColors, storylineSlide.ColorScheme);
        }

        // Only use the bullet font if it is installed
        if (Zaldaren.Drawing.Text.Fonts.IsInstalled(paragraphStyle.BulletImport.BulletFontName))
            textPara.BulletFont = paragraphStyle.BulletImport.BulletFontName;

        // Handles any special bullet characters
        if (paragraphStyle.BulletImport.BulletCharacter != null)
            textPara.BulletChar = paragraphStyle.BulletImport.BulletCharacter;
    }

    /// <summary>
    /// The first-line indent is computed as the left margin plus the relative first-line indent.
    /// For example, a left margin of 36 and a relative indent of -18 give 18. The indent level is
    /// always assigned.
    /// </summary>
    static void ApplyIndentStyle(ITextControl textControl, Text.ParagraphStyle paragraphStyle)
    {
        var textPara = textControl.Document.Selection.Paragraph;
        
        if (paragraphStyle.LeftMargin != null || paragraphStyle.RelativeFirstLineIndent != null)
            textPara.FirstLineIndent = paragraphStyle.LeftMargin.GetValueOrDefault() + paragraphStyle.RelativeFirstLineIndent.GetValueOrDefault();
        if (paragraphStyle.LeftMargin != null)
            textPara.LeftIndent = paragraphStyle.LeftMargin;
        if (paragraphStyle.RightMargin != null)
            textPara.RightIndent = paragraphStyle.RightMargin;

        textPara.IndentLevel = paragraphStyle.IndentLevel;
    }
    
    /// <summary>
    /// An alignment of NotSet keeps the current horizontal alignment. Only SmartArt shapes supply a
    /// rotation. Between 45 and 135 degrees text becomes Vertical90, and between -45 and -135 it
    /// becomes Vertical270. At 30 degrees the frame's own direction stays. WordWrap must have a
    /// value, or .Value throws.
    /// </summary>
    static void ApplyTextFrame(Shapelike shapelike, ITextBoxBase textBoxBase, Text.TextFrameImport textFrameImport)
    {
        if (textBoxBase.Autofit != textFrameImport.Autofit)
            textBoxBase.Autofit = textFrameImport.Autofit;
        if (textBoxBase.HorizontalAlign != textFrameImport.HorizontalAlign && textFrameImport.HorizontalAlign != HorizontalAlign.NotSet)
            textBoxBase.HorizontalAlign = textFrameImport.HorizontalAlign;
        if (textBoxBase.VerticalAlign != textFrameImport.VerticalAlign)
            textBoxBase.VerticalAlign = textFrameImport.VerticalAlign;

        // Change text orientation to match rotation.  Vertical is 90 degrees, Vertical 270 is -90 degrees (because we normalise all angles to -180 to 180).
        var textDirection = textFrameImport.TextDirection;
        var shapeRotation = OpenXml.OpenXmlTypes.DegreesFromAngle(shapelike.AsSmartArtShape?.Transform2D?.Rotation);
        if (shapeRotation != null)
        {
            if (shapeRotation > 45 && shapeRotation < 135)
                textDirection = TextDirection.Vertical90;
            else if (shapeRotation < -45 && shapeRotation > -135)
                textDirection = TextDirection.Vertical270;
        }
        
        if (textBoxBase.TextDirection != textDirection)
            textBoxBase.TextDirection = textDirection;
        
        textBoxBase.WrapText = textFrameImport.WordWrap!.Value;
    }

    /// <summary>
    /// All four margins must have values, as .Value throws on null. The inherited defaults are what
    /// normally supply them.
    /// </summary>
    static void ApplyTextFrameMargins(ITextBoxBase textBoxBase, Text.TextFrameImport textFrameImport)
    {
        textBoxBase.TextMarginLeft = textFrameImport.LeftMargin!.Value;
        textBoxBase.TextMarginRight = textFrameImport.RightMargin!.Value;
        textBoxBase.TextMarginTop = textFrameImport.TopMargin!.Value;
        textBoxBase.TextMarginBottom = textFrameImport.BottomMargin!.Value;
    }
    
    /// <summary>
    /// Sets the defaults used by layout placeholders. As with the current alignment, NotSet leaves
    /// the default horizontal alignment unchanged.
    /// </summary>
    static void ApplyDefaultTextFrame(ITextBoxBase textBoxBase, Text.TextFrameImport textFrameImport)
    {
        if (textBoxBase.DefaultHorizontalAlign != textFrameImport.HorizontalAlign && textFrameImport.HorizontalAlign != HorizontalAlign.NotSet)
            textBoxBase.DefaultHorizontalAlign = textFrameImport.HorizontalAlign;
        if (textBoxBase.DefaultVerticalAlign != textFrameImport.VerticalAlign)
            textBoxBase.DefaultVerticalAlign = textFrameImport.VerticalAlign;
        if (textBoxBase.DefaultTextDirection != textFrameImport.TextDirection)
            textBoxBase.DefaultTextDirection = textFrameImport.TextDirection;
    }

    /// <summary>
    /// Any exception while setting name, size, spacing or style switches the selection to the
    /// closest available variant of the default font. Outside notes, the text colour falls back to
    /// black and highlight is set only when one is imported. Small caps becomes all caps.
    /// </summary>
    static void ApplyFontToTextControlSelection(FontSchemeImport fontSchemeImport, ColorMapImport colorMapImport, bool isNotesText, ISlide storylineSlide, ITextControl textControl, FontImport fontImport, Text.ScriptType scriptType)
    {
        var textFont = textControl.Document.Selection.Font;

        try
        {
            var fontName = fontImport.StorylineThemeFontReferenceOrName(fontSchemeImport, storylineSlide, scriptType);
            if (fontName != null)
                textFont.Name = fontName;
            if (fontImport.Size != null)
                textFont.Size = fontImport.Size;
            if (fontImport.Spacing != null)
                textFont.Spacing = fontImport.Spacing;
            if (fontImport.Bold != null)
                textFont.Bold = fontImport.Bold;
            if (fontImport.Italic != null)
                textFont.Italic = fontImport.Italic;
            if (fontImport.Underline != null)
                textFont.Underline = fontImport.Underline;
            if (fontImport.StrikeOut != null)
                textFont.StrikeThrough = fontImport.StrikeOut;
        }
        catch (Exception)
        {
            // Can't find the font so we use the fallback instead.
            var updatedFontImport = new FontImport(fontImport, Zaldaren.Drawing.Text.Fonts.DefaultFont);
            using var bestAvailableFont = FindBestAvailableFont(fontSchemeImport, updatedFontImport, scriptType);
            textFont.SetFont(bestAvailableFont);
        }

        if (!isNotesText)
        {
            TextColor foreColor = Color.Black;
            if (storylineSlide != null)
            {
                var themeColor = fontImport.TextColorImport?.ToThemeColor(colorMapImport);
                var themeColorWithEffects = themeColor?.ToTextColorWithEffects(storylineSlide.ThemeColors, storylineSlide.ColorScheme);
                if (themeColorWithEffects != null)
                    foreColor = themeColorWithEffects.Value;
            }
            textFont.ForeColor = foreColor;
            
            TextColor? backColor = default(TextColor);
            if (storylineSlide != null && fontImport.HighlightColorImport != null)
            {
                var themeColor = fontImport.HighlightColorImport?.ToThemeColor(colorMapImport);
                var themeColorWithEffects = themeColor?.ToTextColorWithEffects(storylineSlide.ThemeColors, storylineSlide.ColorScheme);
                if (themeColorWithEffects != null)
                    backColor = themeColorWithEffects.Value;
            }
            if (backColor != null)
                textFont.BackColor = backColor;
        }
            
        if (fontImport.Subscript != null)
            textFont.Subscript = fontImport.Subscript;

        if (fontImport.Superscript != null)
            textFont.Superscript = fontImport.Superscript;

        var capitalizationType = fontImport.CapitalizationType == CapitalizationType.SmallCaps ? CapitalizationType.AllCaps : fontImport.CapitalizationType;
        textFont.SetCapitalizationType(capitalizationType);
    }
    
    /// <summary>
    /// Does nothing without a slide or a colour. Otherwise it sets only the selection's text
    /// colour, resolved through the slide's theme colours and scheme.
    /// </summary>
    public static void ApplyFontColorToTextControlSelection(ColorMapImport colorMapImport, ISlide storylineSlide, ITextControl textControl, ColorImport? colorImport)
    {
        if (storylineSlide == null || colorImport == null)
            return;
        
        var themeColor = colorImport?.ToThemeColor(colorMapImport);
        var themeColorWithEffects = themeColor?.ToTextColorWithEffects(storylineSlide.ThemeColors, storylineSlide.ColorScheme);
        if (themeColorWithEffects != null)
            textControl.Document.Selection.Font.ForeColor = themeColorWithEffects.Value;
    }

    /// <summary>
    /// The size falls back to 18 and the name to a fixed family. The requested style is tried with
    /// one extra flag added (bold, then italic, underline, strikeout), then each single style, and
    /// finally the default font. For example, a request for Italic in a family offering Bold Italic
    /// returns Bold Italic. The caller owns the returned Font.
    /// </summary>
    static Font FindBestAvailableFont(FontSchemeImport fontSchemeImport, FontImport fontImport, Text.ScriptType scriptType)
    {
        var fontName = fontImport.Name(fontSchemeImport, scriptType, true) ?? "Calibri";
        
        using var fontFamily = new FontFamily(fontName);
        var fontSize = fontImport.Size ?? 18;

        if ((fontImport.FontStyle & FontStyle.Bold) == 0 && fontFamily.IsStyleAvailable(fontImport.FontStyle | FontStyle.Bold))
            return new Font(fontName, fontSize, fontImport.FontStyle | FontStyle.Bold);
        if ((fontImport.FontStyle & FontStyle.Italic) == 0 && fontFamily.IsStyleAvailable(fontImport.FontStyle | FontStyle.Italic))
            return new Font(fontName, fontSize, fontImport.FontStyle | FontStyle.Italic);
        if ((fontImport.FontStyle & FontStyle.Underline) == 0 && fontFamily.IsStyleAvailable(fontImport.FontStyle | FontStyle.Underline))
            return new Font(fontName, fontSize, fontImport.FontStyle | FontStyle.Underline);
        if ((fontImport.FontStyle & FontStyle.Strikeout) == 0 && fontFamily.IsStyleAvailable(fontImport.FontStyle | FontStyle.Strikeout))
            return new Font(fontName, fontSize, fontImport.FontStyle | FontStyle.Strikeout);
        if (fontFamily.IsStyleAvailable(FontStyle.Regular))
            return new Font(fontName, fontSize, FontStyle.Regular);
        if (fontFamily.IsStyleAvailable(FontStyle.Bold))
            return new Font(fontName, fontSize, FontStyle.Bold);
        if (fontFamily.IsStyleAvailable(FontStyle.Italic))
            return new Font(fontName, fontSize, FontStyle.Italic);
        if (fontFamily.IsStyleAvailable(FontStyle.Underline))
            return new Font(fontName, fontSize, FontStyle.Underline);
        if (fontFamily.IsStyleAvailable(FontStyle.Strikeout))
            return new Font(fontName, fontSize, FontStyle.Strikeout);
        return new Font(Zaldaren.Drawing.Text.Fonts.DefaultFont, fontSize, fontImport.FontStyle);
    }
}
