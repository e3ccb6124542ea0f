/*
 * Collects every place a font is used in a project and returns the results as one deduplicated,
 * sorted list of FontUsage records. FindUsagesAsync first walks the project on the main thread:
 * scenes and their slides, then the default theme's master slides and their layouts. It yields to
 * the dispatcher between slides so the UI can keep working. Theme fonts, text styles and player
 * fonts are added to the shared usage set straight away, but rich-text document states are only
 * queued as PendingDocumentUsage entries. After the walk, each distinct document state is parsed
 * once on a background thread into a cache of font faces. AssemblePendingDocumentUsages then turns
 * every queued entry into usages on the main thread, resolving shape, theme and fallback fonts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing.Theme;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Player;
using ElbeLia;
using Zaldaren.Text;
using Zaldaren.Translation;
using ElbeLia.Shapes.Controls.Tables;
using ElbeLia.Shapes.Controls.Tables.Model;
using Microsoft.VisualStudio.Threading;
using System.Threading.Tasks;
using ElbeLia.Properties;
using ElbeLia.Shapes.Controls;
using ElbeLia.Slides;

namespace ElbeLia.FontUsage;

using System.Collections.Generic;

/// <summary>
/// Enumerates font usages across scenes, master slides, layouts, themes, text styles, and the player fonts.
/// Per-object work runs on the UI thread; document font parsing runs on a background thread.
/// </summary>
internal sealed class FontUsageFinder : IFontUsageFinder
{
    /// <summary>
    /// One shared empty list. It is the cache value for document states with no font faces, and the
    /// whitelist for slides that are not Content Library slides or for entries queued without one.
    /// </summary>
    private static readonly IReadOnlyList<string> EmptyFontFaces = Array.Empty<string>();

    /// <summary>
    /// Only these Content Library font families are allowed to be reported as whitelisted font usages.
    /// </summary>
    private static readonly HashSet<string> ContentLibraryWhitelistedFontFaces = new(StringComparer.OrdinalIgnoreCase)
    {
        "Ben's Handwriting",
        "Edwardian Script ITC",
        "Kunstler Script",
        "Muli",
        "Parchment",
    };

    /// <summary>
    /// Used only by BuildFontFacesCache, which runs inside Task.Run, so its calls happen off the UI
    /// thread.
    /// </summary>
    private readonly IDocumentStateHelper documentStateHelper;
    /// <summary>
    /// FindUsagesAsync switches to this factory's main thread before reading any project object.
    /// The later ConfigureAwait(true) awaits keep the continuations there.
    /// </summary>
    private readonly JoinableTaskFactory joinableTaskFactory;

    public FontUsageFinder(IDocumentStateHelper documentStateHelper, JoinableTaskFactory joinableTaskFactory)
    {
        this.documentStateHelper = documentStateHelper;
        this.joinableTaskFactory = joinableTaskFactory;
    }

    /// <inheritdoc />
    public async Task<IReadOnlyList<FontUsage>> FindUsagesAsync(IProject project, CancellationToken cancellationToken = default)
    {
        // A null project returns an empty list before any thread switch happens.
        if (project is null)
        {
            return Array.Empty<FontUsage>();
        }

        await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

        // Every collector adds into this one set, so anything FontUsageComparer treats as equal is
        // kept only once, wherever it was found.
        var usages = new HashSet<FontUsage>(FontUsageComparer.Instance);
        // pendingDocuments gets one entry per queued text, together with its context.
        // uniqueDocumentStates keeps only the distinct strings. For example, ten shapes with
        // identical text give ten entries but only one parse.
        var pendingDocuments = new List<PendingDocumentUsage>();
        var uniqueDocumentStates = new HashSet<string>(StringComparer.Ordinal);

        var activeLanguage = FontUsageLanguageScope.GetActiveAuthoringLanguage(project);
        // When this is true, the theme, text style and player fonts are skipped. Master and layout
        // shapes, which have no scene, then report only fonts found in their documents, not their
        // default fonts.
        var isAuthoringTargetLanguage = FontUsageLanguageScope.IsAuthoringTargetLanguage(project);

        foreach (var scene in project.GetAllScenes())
        {
            cancellationToken.ThrowIfCancellationRequested();

            // A null scene, or a scene without a slide collection, is skipped rather than failing
            // the whole scan.
            if (scene?.Slides is null)
            {
                continue;
            }

            foreach (var slide in scene.Slides)
            {
                cancellationToken.ThrowIfCancellationRequested();
                if (slide is null)
                {
                    continue;
                }

                CollectSlideUsages(
                    usages,
                    pendingDocuments,
                    uniqueDocumentStates,
                    project,
                    scene,
                    slide,
                    activeLanguage,
                    isAuthoringTargetLanguage);

                // Yields after each slide at background priority, so input and rendering can run
                // during a long scan. It also checks for cancellation.
                await YieldToUiAsync(cancellationToken).ConfigureAwait(true);
            }
        }

        // Only the default theme's master slides and their layouts are scanned. They are passed
        // with no scene.
        var masterSlides = project.DefaultTheme?.MasterSlides;
        if (masterSlides is not null)
        {
            foreach (var masterSlide in masterSlides)
            {
                cancellationToken.ThrowIfCancellationRequested();
                if (masterSlide is null)
                {
                    continue;
                }

                CollectSlideUsages(
                    usages,
                    pendingDocuments,
                    uniqueDocumentStates,
                    project,
                    scene: null,
                    masterSlide,
                    activeLanguage,
                    isAuthoringTargetLanguage);

                // Theme font slots and text styles belong to the authoring language only, so they
                // are left out when a target language is being authored.
                if (!isAuthoringTargetLanguage)
                {
                    AddThemeFontUsages(usages, masterSlide);
                    AddTextStyleUsages(usages, masterSlide);
                }

                if (masterSlide.Layouts is not null)
                {
                    foreach (var layout in masterSlide.Layouts)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        if (layout is null)
                        {
                            continue;
                        }

                        CollectSlideUsages(
                            usages,
                            pendingDocuments,
                            uniqueDocumentStates,
                            project,
                            scene: null,
                            layout,
                            activeLanguage,
                            isAuthoringTargetLanguage);

                        await YieldToUiAsync(cancellationToken).ConfigureAwait(true);
                    }
                }

                await YieldToUiAsync(cancellationToken).ConfigureAwait(true);
            }
        }

        // The player menu and caption fonts are likewise reported only outside target-language
        // authoring.
        if (!isAuthoringTargetLanguage && project.PlayerData is not null)
        {
            AddPlayerUsages(usages, project.PlayerData);
        }

        Dictionary<string, IReadOnlyList<string>> fontFacesCache;
        
        // If nothing was queued, no background task is started and the cache stays empty.
        if (uniqueDocumentStates.Count == 0)
        {
            fontFacesCache = new Dictionary<string, IReadOnlyList<string>>(StringComparer.Ordinal);
        }
        else
        {
            // Parsing runs on the thread pool. The token only stops the task from starting,
            // because BuildFontFacesCache never checks it. ConfigureAwait(true) comes back to the
            // main thread, which assembly needs because it reads shapes and slides.
            fontFacesCache = await Task.Run(() => BuildFontFacesCache(uniqueDocumentStates), cancellationToken).ConfigureAwait(true);
        }

        // Cancellation that arrives during parsing is noticed here, before any usage is assembled.
        cancellationToken.ThrowIfCancellationRequested();

        AssemblePendingDocumentUsages(usages, pendingDocuments, fontFacesCache);

        var usageList = usages.ToList();
        // The set has no order, so the final order comes entirely from FontUsageListSortComparer.
        usageList.Sort(FontUsageListSortComparer.Instance);
        return usageList;
    }

    /// <summary>
    /// Maps each distinct document state to its font faces. Blank names are dropped and the rest
    /// are deduplicated case-insensitively. For example, Arial, arial and a blank name become just
    /// Arial. A state whose list ends up empty still gets an entry (EmptyFontFaces), because
    /// assembly skips only states that are missing from the cache.
    /// </summary>
    private Dictionary<string, IReadOnlyList<string>> BuildFontFacesCache(IEnumerable<string> documentStates)
    {
        var cache = new Dictionary<string, IReadOnlyList<string>>(StringComparer.Ordinal);
        foreach (var state in documentStates)
        {
            // Empty states are skipped, and repeated states are parsed only once even if the input
            // enumerable contains duplicates.
            if (string.IsNullOrEmpty(state) || cache.ContainsKey(state))
            {
                continue;
            }

            var fontFaces = documentStateHelper
                .GetFontFacesForUsage(state, true)
                .Where(font => !string.IsNullOrWhiteSpace(font))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToList();
            cache[state] = fontFaces.Count > 0 ? fontFaces : EmptyFontFaces;
        }

        return cache;
    }

    /// <summary>
    /// Computes the whitelist once per slide and reuses it for every shape in all of the slide's
    /// states and layers. It then queues the slide notes. Their fallback is the default font of a
    /// notes format built from the project's player data.
    /// </summary>
    private static void CollectSlideUsages(
        HashSet<FontUsage> usages,
        ICollection<PendingDocumentUsage> pendingDocuments,
        ISet<string> uniqueDocumentStates,
        IProject project,
        IScene scene,
        ISlide slide,
        ILanguage activeLanguage,
        bool isAuthoringTargetLanguage)
    {
        var whitelistedFontFaces = CalculateWhitelistedFontFaces(slide);

        foreach (var shape in slide.GetAllShapesAcrossStatesAndLayers())
        {
            CollectShapeUsages(
                usages,
                pendingDocuments,
                uniqueDocumentStates,
                scene,
                shape,
                activeLanguage,
                isAuthoringTargetLanguage,
                whitelistedFontFaces);
        }

        // Notes are queued without shape resolution, so assembly sends them through
        // GetFontFacesWithFallback. That path adds this fallback only when the notes use the
        // default font face.
        QueueDocumentUsage(
            pendingDocuments,
            uniqueDocumentStates,
            slide.Note,
            FontUsageLocationTypes.Notes,
            Resources.FontUsageSourceSlideNotes,
            scene,
            slide,
            fallbackFontFace: new NotesTextBaseFormat(project.PlayerData, (IPlayerTranscript)null).DefaultFontName);
    }

    /// <summary>
    /// Routes a shape down one of several paths. Tables queue each cell and return early. Other
    /// non-marker shapes either report only their resolved default font or queue their text.
    /// 360-degree images add their media-marker usages. Markers queue their title and description
    /// texts, each with the default font of its own text box as the fallback.
    /// </summary>
    private static void CollectShapeUsages(
        HashSet<FontUsage> usages,
        ICollection<PendingDocumentUsage> pendingDocuments,
        ISet<string> uniqueDocumentStates,
        IScene scene,
        IShape shape,
        ILanguage activeLanguage,
        bool isAuthoringTargetLanguage,
        IReadOnlyCollection<string> whitelistedFontFaces)
    {
        if (shape is ITableShape table)
        {
            // In target-language mode, only shapes on scene slides add the cell's default font.
            // Master and layout tables do not.
            var includeCellDefaultFontFace = !isAuthoringTargetLanguage || scene is not null;
            foreach (var cell in table.Table.AllCells)
            {
                if (!FontUsageLanguageScope.CanUseLanguageText(isAuthoringTargetLanguage, cell, activeLanguage))
                {
                    continue;
                }

                var documentState = FontUsageLanguageScope.GetTextForLanguage(cell, activeLanguage);
                // Cells whose text has no visible span produce nothing, not even their default
                // font.
                if (!TableCellHasVisibleText(documentState))
                {
                    continue;
                }

                // The resolved shape font is added only when the cell text uses the default font
                // face. Otherwise only the fonts named in the document count.
                QueueDocumentUsage(
                    pendingDocuments,
                    uniqueDocumentStates,
                    documentState,
                    FontUsageLocationTypes.Shape,
                    Resources.FontUsageSourceTableCells,
                    scene,
                    shape.Slide,
                    shape,
                    resolveShapeFontFaces: true,
                    whitelistedFontFaces: whitelistedFontFaces,
                    includeResolvedShapeFont: includeCellDefaultFontFace && SlideNotesFontUsageDocument.UsesDefaultFontFace(documentState));
            }

            // Table shapes stop here, so they never reach the text, 360-image or marker handling
            // below.
            return;
        }

        // Markers are left out here because their text is held in separate title and description
        // documents, which are handled below.
        if (shape is not IMarkerShape
            && FontUsageLanguageScope.CanUseLanguageText(isAuthoringTargetLanguage, shape, activeLanguage))
        {
            var documentState = FontUsageLanguageScope.GetTextForLanguage(shape, activeLanguage);
            var includeResolvedShapeFont = !isAuthoringTargetLanguage || scene is not null;

            // For these shapes the document's own fonts are not scanned at all. Only the shape's
            // default font is reported, and only when includeResolvedShapeFont allows it.
            if (FontUsageShapeFontResolver.ShouldIgnoreDocumentFontFaces(shape))
            {
                if (includeResolvedShapeFont)
                {
                    AddResolvedShapeFontFaceUsage(
                        usages,
                        shape,
                        FontUsageShapeFontResolver.GetDefaultFontFaceForUsage(shape),
                        whitelistedFontFaces,
                        scene,
                        shape.Slide,
                        shape);
                }
            }
            else if (SupportsFontUsageScanning(shape))
            {
                QueueDocumentUsage(
                    pendingDocuments,
                    uniqueDocumentStates,
                    documentState,
                    FontUsageLocationTypes.Shape,
                    Resources.FontUsageSourceShapeText,
                    scene,
                    shape.Slide,
                    shape,
                    resolveShapeFontFaces: true,
                    whitelistedFontFaces: whitelistedFontFaces,
                    includeResolvedShapeFont: includeResolvedShapeFont && SlideNotesFontUsageDocument.UsesDefaultFontFace(documentState));

                // Empty text is never queued, so an empty text shape would otherwise report
                // nothing. Instead its font is taken straight from GetEmptyShapeUsageFontFace.
                if (includeResolvedShapeFont && string.IsNullOrEmpty(documentState))
                {
                    AddResolvedShapeFontFaceUsage(
                        usages,
                        shape,
                        GetEmptyShapeUsageFontFace(shape),
                        whitelistedFontFaces,
                        scene,
                        shape.Slide,
                        shape);
                }
            }
        }

        // Usages found by ThreeSixtyDegreeMediaMarkerFontUsage are added straight to the set, with
        // no queuing or background parse.
        if (shape is IThreeSixtyDegreeImageShape threeSixtyDegreeImageShape)
        {
            CollectThreeSixtyDegreeMediaMarkerUsages(
                usages,
                scene,
                threeSixtyDegreeImageShape,
                whitelistedFontFaces);
        }

        if (shape is not IMarkerShape marker)
        {
            return;
        }
        // The same rule as for tables applies: in target-language mode, marker default fonts count
        // only on scene slides.
        var includeMarkerDefaultFontFaces = !isAuthoringTargetLanguage || scene is not null;
        if (FontUsageLanguageScope.CanUseTitleText(isAuthoringTargetLanguage, marker, activeLanguage))
        {
            var markerTitleDocumentState = FontUsageLanguageScope.GetTitleForLanguage(marker, activeLanguage);
            // The fallback is the title box's default font with placeholders mapped to a real
            // name. It is added only when the title uses the default font face.
            QueueDocumentUsage(
                pendingDocuments,
                uniqueDocumentStates,
                markerTitleDocumentState,
                FontUsageLocationTypes.Shape,
                Resources.FontUsageSourceMarkerTitle,
                scene,
                shape.Slide,
                shape,
                resolveShapeFontFaces: true,
                whitelistedFontFaces: whitelistedFontFaces,
                includeResolvedShapeFont: includeMarkerDefaultFontFaces && SlideNotesFontUsageDocument.UsesDefaultFontFace(markerTitleDocumentState),
                fallbackFontFace: GetMarkerTextBoxDefaultFontFace(marker.TitleBox));
        }

        if (FontUsageLanguageScope.CanUseDescriptionText(isAuthoringTargetLanguage, marker, activeLanguage))
        {
            var markerDescriptionDocumentState = FontUsageLanguageScope.GetDescriptionForLanguage(marker, activeLanguage);
            // Same handling as the title, but the fallback comes from the description box.
            QueueDocumentUsage(
                pendingDocuments,
                uniqueDocumentStates,
                markerDescriptionDocumentState,
                FontUsageLocationTypes.Shape,
                Resources.FontUsageSourceMarkerDescription,
                scene,
                shape.Slide,
                shape,
                resolveShapeFontFaces: true,
                whitelistedFontFaces: whitelistedFontFaces,
                includeResolvedShapeFont: includeMarkerDefaultFontFaces && SlideNotesFontUsageDocument.UsesDefaultFontFace(markerDescriptionDocumentState),
                fallbackFontFace: GetMarkerTextBoxDefaultFontFace(marker.DescriptionBox));
        }
    }

    /// <summary>
    /// A null box gives null, and a blank default name is returned unchanged. Any other name is
    /// passed through MapPlaceholderToFontName, so a placeholder becomes a concrete font name.
    /// </summary>
    private static string? GetMarkerTextBoxDefaultFontFace(IMarkerTextBox? markerTextBox)
    {
        var defaultFontName = markerTextBox?.GetDefaultFontName();
        return string.IsNullOrWhiteSpace(defaultFontName)
            ? defaultFontName
            : markerTextBox!.MapPlaceholderToFontName(defaultFontName, true);
    }

    private static void CollectThreeSixtyDegreeMediaMarkerUsages(
        HashSet<FontUsage> usages,
        IScene scene,
        IThreeSixtyDegreeImageShape threeSixtyDegreeImageShape,
        IReadOnlyCollection<string> whitelistedFontFaces)
    {
        // Every usage the helper returns is added, and the shared set removes duplicates.
        foreach (var usage in ThreeSixtyDegreeMediaMarkerFontUsage.FindUsages(scene, threeSixtyDegreeImageShape, whitelistedFontFaces))
        {
            usages.Add(usage);
        }
    }

    /// <summary>
    /// Runs on the main thread once the cache is complete. Shape entries push each cached face
    /// through the shape font resolver into a case-insensitive set, then add the fallback font.
    /// Other entries go through theme mapping and the notes fallback.
    /// </summary>
    private static void AssemblePendingDocumentUsages(
        HashSet<FontUsage> usages,
        IEnumerable<PendingDocumentUsage> pendingDocuments,
        Dictionary<string, IReadOnlyList<string>> fontFacesCache)
    {
        foreach (var pendingDocument in pendingDocuments)
        {
            // Every queued state was also added to the set that built the cache, so a missing key
            // is simply skipped.
            if (!fontFacesCache.TryGetValue(pendingDocument.DocumentState, out var fontFaces))
            {
                continue;
            }

            if (pendingDocument.ResolveShapeFontFaces)
            {
                var resolvedFontFaces = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

                foreach (var fontFace in fontFaces)
                {
                    FontUsageShapeFontResolver.TryAddResolvedFontFace(
                        resolvedFontFaces,
                        pendingDocument.Shape,
                        fontFace,
                        pendingDocument.WhitelistedFontFaces);
                }

                // The fallback is added after the document's faces, and the case-insensitive set
                // keeps a name only once even if the document already listed it.
                TryAddFallbackResolvedShapeFont(resolvedFontFaces, pendingDocument);

                AddDocumentUsages(
                    usages,
                    resolvedFontFaces,
                    pendingDocument.LocationType,
                    pendingDocument.Source,
                    pendingDocument.Scene,
                    pendingDocument.Slide,
                    pendingDocument.Shape);
                continue;
            }

            AddDocumentUsages(
                usages,
                GetFontFacesWithFallback(pendingDocument, fontFaces),
                pendingDocument.LocationType,
                pendingDocument.Source,
                pendingDocument.Scene,
                pendingDocument.Slide,
                pendingDocument.Shape);
        }
    }

    /// <summary>
    /// Maps the faces through the theme fonts first. Only slide notes that use the default font
    /// face get a fallback on top. For example, mapped Calibri plus a fallback of calibri gives
    /// just Calibri.
    /// </summary>
    private static IReadOnlyList<string> GetFontFacesWithFallback(
        PendingDocumentUsage pendingDocument,
        IReadOnlyList<string> fontFaces)
    {
        var mappedFontFaces = MapDocumentFontFaces(pendingDocument, fontFaces);

        // Notes entries are recognised by comparing Source with the notes resource string. Any
        // other source returns the mapped list unchanged.
        if (pendingDocument.Source != Resources.FontUsageSourceSlideNotes
           || !SlideNotesFontUsageDocument.UsesDefaultFontFace(pendingDocument.DocumentState))
        {
            return mappedFontFaces;
        }

        // When no fallback was queued, the default font of a parameterless NotesTextBaseFormat is
        // used.
        var fallbackFontFace = pendingDocument.FallbackFontFace ?? new NotesTextBaseFormat().DefaultFontName;

        var combinedFontFaces = new List<string>();
        combinedFontFaces.AddRange(mappedFontFaces
            .Append(fallbackFontFace)
            .Where(fontFace => !string.IsNullOrWhiteSpace(fontFace))
            .Distinct(StringComparer.OrdinalIgnoreCase));
        return combinedFontFaces;
    }

    /// <summary>
    /// Turns raw document font names into usage names using the theme fonts. Blank names and
    /// placeholder faces are dropped and the rest deduplicated. An empty input is returned as it
    /// is, without looking up any theme fonts.
    /// </summary>
    private static IReadOnlyList<string> MapDocumentFontFaces(
        PendingDocumentUsage pendingDocument,
        IReadOnlyList<string> fontFaces)
    {
        if (fontFaces.Count == 0)
        {
            return fontFaces;
        }

        var themeFonts = ResolveThemeFonts(pendingDocument);

        var combinedFontFaces = new List<string>();

        combinedFontFaces.AddRange(fontFaces
            .Select(fontFace => FontUsageShapeFontResolver.ToUsageFontName(fontFace, themeFonts))
            .Where(fontFace => !string.IsNullOrWhiteSpace(fontFace) && !FontUsageShapeFontResolver.IsPlaceholderFontFace(fontFace))
            .Distinct(StringComparer.OrdinalIgnoreCase));
        return combinedFontFaces;
    }

    /// <summary>
    /// Theme fonts are looked up in order: the shape's, then the slide's, then
    /// ProjectProvider.CurrentThemeFonts.
    /// </summary>
    private static IThemeFonts ResolveThemeFonts(PendingDocumentUsage pendingDocument)
        => FontUsageShapeFontResolver.GetThemeFonts(pendingDocument.Shape)
           ?? FontUsageShapeFontResolver.GetThemeFonts(pendingDocument.Slide)
           ?? ProjectProvider.CurrentThemeFonts;

    /// <summary>
    /// Adds the default font only for entries flagged IncludeResolvedShapeFont. It prefers the
    /// queued fallback over the shape's ResolvedFontName. Every entry with resolution enabled is
    /// queued from CollectShapeUsages with a shape, which the Shape! below relies on.
    /// </summary>
    private static void TryAddFallbackResolvedShapeFont(
        HashSet<string> resolvedFontFaces,
        PendingDocumentUsage pendingDocument)
    {
        if (!pendingDocument.IncludeResolvedShapeFont)
        {
            return;
        }

        FontUsageShapeFontResolver.TryAddResolvedFontFace(
            resolvedFontFaces,
            pendingDocument.Shape,
            pendingDocument.FallbackFontFace
            ?? pendingDocument.Shape!.ResolvedFontName,
            pendingDocument.WhitelistedFontFaces);
    }

    /// <summary>
    /// Queues nothing for a null or empty document state. Otherwise it records the state for the
    /// single background parse and stores the context needed to assemble usages later. A null
    /// whitelist is stored as EmptyFontFaces, so assembly never sees null.
    /// </summary>
    private static void QueueDocumentUsage(
        ICollection<PendingDocumentUsage> pendingDocuments,
        ISet<string> uniqueDocumentStates,
        string? documentState,
        string? locationType,
        string source,
        IScene scene = null,
        ISlideBase slide = null,
        IShape shape = null,
        bool resolveShapeFontFaces = false,
        IReadOnlyCollection<string> whitelistedFontFaces = null,
        bool includeResolvedShapeFont = false,
        string? fallbackFontFace = null)
    {
        if (string.IsNullOrEmpty(documentState))
        {
            return;
        }

        uniqueDocumentStates.Add(documentState);
        pendingDocuments.Add(new PendingDocumentUsage
        {
            DocumentState = documentState,
            LocationType = locationType,
            Source = source,
            Scene = scene,
            Slide = slide,
            Shape = shape,
            ResolveShapeFontFaces = resolveShapeFontFaces,
            WhitelistedFontFaces = whitelistedFontFaces ?? EmptyFontFaces,
            IncludeResolvedShapeFont = includeResolvedShapeFont,
            FallbackFontFace = fallbackFontFace,
        });
    }

    /// <summary>
    /// Skip usage scanning unless the cell has visible runs.
    /// </summary>
    private static bool TableCellHasVisibleText(string? documentState)
    {
        // Only a non-empty state that parses into a document can have visible text.
        if (string.IsNullOrEmpty(documentState))
        {
            return false;
        }

        if (DocumentStateHelper.ParseXDocument(documentState) is not { } document)
        {
            return false;
        }

        // A cell counts as visible if any element named Span, in any namespace, has a Text
        // attribute that is not blank. A span whose text is only a space does not count.
        return document.Descendants().Any(element =>
            element.Name.LocalName == "Span"
            && !string.IsNullOrWhiteSpace(element.Attribute("Text")?.Value));
    }

    /// <summary>
    /// When no WPF Application exists, it does not yield and only checks for cancellation.
    /// </summary>
    private static async Task YieldToUiAsync(CancellationToken cancellationToken)
    {
        if (Application.Current is not null)
        {
            // Background priority lets pending input and render work run before the scan
            // continues.
            await Dispatcher.Yield(DispatcherPriority.Background);
        }

        cancellationToken.ThrowIfCancellationRequested();
    }

    /// <summary>
    /// Persisted theme fonts take priority over the master's Fonts. Each of the four slots is
    /// reported on its own, and blank slots are skipped.
    /// </summary>
    private static void AddThemeFontUsages(HashSet<FontUsage> usages, IMasterSlide masterSlide)
    {
        var fonts = FontUsageMasterThemeFonts.GetPersistedThemeFonts(masterSlide)
                                 ?? masterSlide.Fonts;
        if (fonts is null)
        {
            return;
        }

        AddThemeFontSlotUsage(
            usages,
            fonts.MajorFontName,
            isHeading: true,
            Resources.FontUsageSourceThemeHeading,
            masterSlide);
        AddThemeFontSlotUsage(
            usages,
            fonts.MinorFontName,
            isHeading: false,
            Resources.FontUsageSourceThemeBody,
            masterSlide);
        // The Asian slots reuse the same heading and body name wrappers as the Latin slots and
        // differ only in their source text.
        AddThemeFontSlotUsage(
            usages,
            fonts.AsianMajorFontName,
            isHeading: true,
            Resources.FontUsageSourceThemeAsianHeading,
            masterSlide);
        AddThemeFontSlotUsage(
            usages,
            fonts.AsianMinorFontName,
            isHeading: false,
            Resources.FontUsageSourceThemeAsianBody,
            masterSlide);
    }

    /// <summary>
    /// The raw font name is wrapped as a theme heading or body font name, so the usage records the
    /// theme slot rather than the plain family.
    /// </summary>
    private static void AddThemeFontSlotUsage(
        HashSet<FontUsage> usages,
        string? fontName,
        bool isHeading,
        string source,
        IMasterSlide masterSlide)
    {
        if (string.IsNullOrWhiteSpace(fontName))
        {
            return;
        }

        var usageFontName = isHeading
            ? Zaldaren.Windows.Forms.ThemeFontNames.CreateHeadingFontName(fontName)
            : Zaldaren.Windows.Forms.ThemeFontNames.CreateBodyFontName(fontName);

        AddUsage(usages, usageFontName, FontUsageLocationTypes.Theme, source, slide: masterSlide);
    }

    /// <summary>
    /// Only masters whose Role is exactly Content report text styles. Each style reports its base
    /// span font family, labelled with the style's display name.
    /// </summary>
    private static void AddTextStyleUsages(HashSet<FontUsage> usages, IMasterSlide masterSlide)
    {
        if (masterSlide.Role != "Content")
        {
            return;
        }

        var textStyles = masterSlide.TextStyles;
        if (textStyles is null)
        {
            return;
        }

        foreach (var textStyle in textStyles)
        {
            var fontFamily = textStyle.BlockStyle?.BaseSpanStyle?.FontFamily;
            // Placeholder families are skipped. Blank or null families fall through to AddUsage,
            // which drops them.
            if (FontUsageShapeFontResolver.IsPlaceholderFontFace(fontFamily))
            {
                continue;
            }

            AddUsage(
                usages,
                fontFamily,
                FontUsageLocationTypes.TextStyle,
                string.Format(Resources.FontUsageSourceTextStyleFormat, textStyle.DisplayName),
                slide: masterSlide);
        }
    }

    /// <summary>
    /// Both player fonts are reported with no scene, slide or shape. A blank name is dropped by
    /// AddUsage.
    /// </summary>
    private static void AddPlayerUsages(HashSet<FontUsage> usages, Zaldaren.Design.Publish.Player.IPlayerData playerData)
    {
        AddUsage(usages, playerData.FontName, FontUsageLocationTypes.Player, Resources.FontUsageSourcePlayerMenu);
        AddUsage(usages, playerData.ClosedCaptionsFontName, FontUsageLocationTypes.Player, Resources.FontUsageSourcePlayerCaptions);
    }

    private static void AddDocumentUsages(
        HashSet<FontUsage> usages,
        IEnumerable<string> fontFaces,
        string locationType,
        string source,
        IScene scene = null,
        ISlideBase slide = null,
        IShape shape = null)
    {
        // Each face becomes its own usage with the same location and context.
        foreach (var fontFace in fontFaces)
        {
            AddUsage(usages, fontFace, locationType, source, scene, slide, shape);
        }
    }

    /// <summary>
    /// Resolves a single face against the shape and whitelist. The result may be empty, in which
    /// case nothing is added. The source is always shape text.
    /// </summary>
    private static void AddResolvedShapeFontFaceUsage(
        HashSet<FontUsage> usages,
        IShape? shape,
        string? fontFace,
        IReadOnlyCollection<string> whitelistedFontFaces,
        IScene scene,
        ISlideBase slide,
        IShape? shapeForUsage)
    {
        var resolvedFontFaces = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        FontUsageShapeFontResolver.TryAddResolvedFontFace(resolvedFontFaces, shape, fontFace, whitelistedFontFaces);
        AddDocumentUsages(
            usages,
            resolvedFontFaces,
            FontUsageLocationTypes.Shape,
            Resources.FontUsageSourceShapeText,
            scene,
            slide,
            shapeForUsage);
    }

    /// <summary>
    /// Only visual text boxes that allow text formatting have their documents queued.
    /// </summary>
    private static bool SupportsFontUsageScanning(IShape shape)
        => shape is ITextBoxBase { CanFormatText: true }
           && !shape.IsNonVisual;

    /// <summary>
    /// Picks the font for an empty text shape, preferring a theme-linked name. It checks the text
    /// box default, then FontName, then ResolvedFontName. If none is theme-linked, it returns
    /// FontName, or ResolvedFontName when FontName is empty. For example, an empty FontName and a
    /// ResolvedFontName of Arial give Arial.
    /// </summary>
    private static string? GetEmptyShapeUsageFontFace(IShape shape)
    {
        if (shape is ITextBoxBase textBox)
        {
            var defaultFontName = textBox.GetDefaultFontName();
            if (FontUsageShapeFontResolver.IsThemeLinkedFontFace(defaultFontName))
            {
                return defaultFontName;
            }
        }

        if (FontUsageShapeFontResolver.IsThemeLinkedFontFace(shape.FontName))
        {
            return shape.FontName;
        }

        if (FontUsageShapeFontResolver.IsThemeLinkedFontFace(shape.ResolvedFontName))
        {
            return shape.ResolvedFontName;
        }

        return string.IsNullOrEmpty(shape.FontName) ? shape.ResolvedFontName : shape.FontName;
    }

    private static void AddUsage(
        HashSet<FontUsage> usages,
        string fontName,
        string locationType,
        string source,
        IScene scene = null,
        ISlideBase slide = null,
        IShape shape = null)
    {
        // Every path adds through here, so a blank font name never becomes a usage.
        if (string.IsNullOrWhiteSpace(fontName))
        {
            return;
        }

        usages.Add(new FontUsage(
            fontName,
            locationType,
            source,
            scene,
            slide,
            shape,
            null));
    }

    /// <summary>
    /// Holds the context captured on the main thread during the walk, so usages can be built once
    /// the background parse has produced the document's font faces.
    /// </summary>
    private sealed class PendingDocumentUsage
    {
        public string DocumentState { get; init; }
        public string LocationType { get; init; }
        public string Source { get; init; }
        public IScene Scene { get; init; }
        public ISlideBase Slide { get; init; }
        public IShape Shape { get; init; }
        public bool ResolveShapeFontFaces { get; init; }
        public bool IncludeResolvedShapeFont { get; init; }
        public string? FallbackFontFace { get; init; }
        public IReadOnlyCollection<string> WhitelistedFontFaces { get; init; }
    }

    /// <summary>
    /// Content Library slides report the whitelisted font families; all other slides report none.
    /// </summary>
    private static IReadOnlyCollection<string> CalculateWhitelistedFontFaces(ISlide slide)
    {
        // A slide counts as a Content Library slide only if it is an IStorylineSlideBase with a
        // non-empty ContentLibraryTemplateId. Any other slide gets no whitelist.
        var isContentLibrary = !string.IsNullOrEmpty((slide as IStorylineSlideBase)?.ContentLibraryTemplateId);

        return isContentLibrary ? ContentLibraryWhitelistedFontFaces : EmptyFontFaces;
    }

}
