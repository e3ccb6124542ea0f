/*
 * Replaces one font name with another across a project, either everywhere (ReplaceAll) or for a
 * single discovered usage (ReplaceUsage), and records every change in undo groups. Both entry
 * points first resolve the theme fonts and check whether the old name is a theme slot name. They
 * then normalize both names into concrete and document forms and dispatch to helpers for shapes,
 * tables, markers, slide notes, player data, theme fonts and master text styles. Each helper first
 * computes the rewritten text or font set, and opens an undo group and writes only when the result
 * differs. When the project is authoring in a target language, theme fonts, master text styles and
 * player settings are left unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.TextStyles.Model;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Drawing.Theme;
using Zaldaren.Translation;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using ElbeLia.Properties;
using ElbeLia.Shapes.Controls.Tables;
using ElbeLia.Shapes.Controls.Tables.Model;
using Zaldaren.Text;
using Zaldaren.Undo;
using Zaldaren.Player;
using Zaldaren.Windows.Forms;

namespace ElbeLia.FontUsage;

/// <summary>
/// Stateless apart from the injected document state helper, so one instance can serve any number of
/// replacements on different projects.
/// </summary>
internal sealed class FontUsageReplacer : IFontUsageReplacer
{
    /// <summary>
    /// Shared parser and rewriter for the document state strings of shapes, notes, cells and
    /// markers; every font-face rewrite in this class goes through it.
    /// </summary>
    private readonly IDocumentStateHelper documentStateHelper;

    public FontUsageReplacer(IDocumentStateHelper documentStateHelper)
    {
        this.documentStateHelper = documentStateHelper;
    }

    /// <summary>
    /// Replaces oldFontName everywhere it applies in the project. The old name takes one of two
    /// paths: a theme slot name (heading or body placeholder) or a plain font name.
    /// </summary>
    public void ReplaceAll(IProject project, string oldFontName, string newFontName, Zaldaren.Undo.IUndoManager undoManager)
    {
        // May be null when no current theme fonts exist and the project has no Content master; the
        // normalizer calls below receive that null as is.
        IThemeFonts themeFonts = ResolveThemeFonts(project);
        bool isGenericSlot = ThemeFontNames.IsThemeFontName(oldFontName);
        // Concrete names are the real face names a slot resolves to, for example a heading slot
        // that resolves to its theme's major font; theme and player settings store these.
        string oldConcreteFont = FontUsageReplacementFontNormalizer.ToConcreteFontName(oldFontName, themeFonts);
        string newConcreteFont = FontUsageReplacementFontNormalizer.ToConcreteFontName(newFontName, themeFonts);

        // One outer group wraps every nested group opened by the helpers, so the whole replace-all
        // undoes as one step.
        using (undoManager.BeginUndoGrouping(global::Zaldaren.Design.Properties.Resources.ReplaceFontTransactionName))
        {
            if (isGenericSlot)
            {
                // Text in shapes and notes refers to the slot by its document-form name, so that
                // is the name searched for.
                string oldSlotDocumentFont = FontUsageReplacementFontNormalizer.ToDocumentFontName(oldFontName, themeFonts);
                // The destination is computed relative to the old slot name, so text that was
                // bound to the slot is moved to the new font rather than kept on the slot.
                string newSlotDocumentFont = FontUsageReplacementFontNormalizer.ToDivorceDestinationDocumentFontName(newFontName, oldSlotDocumentFont, themeFonts);
                // In target-language authoring only shape text is rewritten; otherwise the slot is
                // changed at theme level, which also changes every text still bound to it.
                if (FontUsageLanguageScope.IsAuthoringTargetLanguage(project))
                {
                    ReplaceAllShapesProjectWide(project, oldSlotDocumentFont, newSlotDocumentFont, undoManager);
                }
                else
                {
                    // The original slot name is passed as well, because ReplaceAllThemeFonts reads
                    // it to decide between heading slots, body slots or both.
                    ReplaceAllThemeFonts(project, oldFontName, oldConcreteFont, newConcreteFont, undoManager);
                }
                // Notes are rewritten in both branches, because notes text is not covered by the
                // shape pass or the theme pass.
                foreach (ISlide slide in GetAllSlides(project))
                    ReplaceSlideNotesUsage(project, slide, oldSlotDocumentFont, newSlotDocumentFont, undoManager);

                return;
            }

            // A plain font name already matches what the document states contain, so it is used
            // unchanged as the search name.
            string oldDocumentFont = oldFontName;
            string newDocumentFont = FontUsageReplacementFontNormalizer.ToDocumentFontName(newFontName, themeFonts);
            ReplaceAllShapesProjectWide(project, oldDocumentFont, newDocumentFont, undoManager);
            foreach (ISlide slide in GetAllSlides(project))
                ReplaceSlideNotesUsage(project, slide, oldDocumentFont, newDocumentFont, undoManager);

            // Master text styles and player fonts are project-level settings, so target-language
            // authoring stops here after the text passes.
            if (FontUsageLanguageScope.IsAuthoringTargetLanguage(project))
                return;

            // Only masters whose Role is "Content" have their text styles rewritten; other roles
            // keep their styles.
            foreach (IMasterSlide master in project.DefaultTheme.MasterSlides.Where(masterSlide => masterSlide.Role == "Content"))
                new TextStylesFontSource(master.TextStyles).ReplaceFont(oldDocumentFont, newDocumentFont);

            // A blank concrete new name leaves the player fonts as they are, since writing an
            // empty face there would clear them.
            if (!string.IsNullOrWhiteSpace(newConcreteFont))
                new PlayerDataFontSource(project.PlayerData, undoManager).ReplaceFont(oldFontName, newConcreteFont);
        }
    }

    /// <summary>
    /// Replaces the font for one usage found by the font usage scan. The usage's Shape, Slide,
    /// Source and LocationType choose which single place is written.
    /// </summary>
    public void ReplaceUsage(FontUsage usage, global::Zaldaren.Design.IFontSource fontSource, IProject project, string oldFontName, string newFontName, global::Zaldaren.Undo.IUndoManager undoManager)
    {
        IThemeFonts themeFonts = ResolveThemeFonts(project);
        bool isGenericSlot = ThemeFontNames.IsThemeFontName(oldFontName);
        string oldConcreteFont = FontUsageReplacementFontNormalizer.ToConcreteFontName(oldFontName, themeFonts);
        string newConcreteFont = FontUsageReplacementFontNormalizer.ToConcreteFontName(newFontName, themeFonts);

        // A theme slot found at theme level is changed in the theme fonts only, using concrete
        // names; its document-form names are never needed.
        if (isGenericSlot && string.Equals(usage.LocationType, FontUsageLocationTypes.Theme, StringComparison.Ordinal))
        {
            if (FontUsageLanguageScope.IsAuthoringTargetLanguage(project))
                return;

            ReplaceThemeUsage(usage, oldConcreteFont, newConcreteFont, undoManager);
            return;
        }

        // Same name derivation as ReplaceAll: slot names turn into their document form, and plain
        // names stay as given.
        string oldDocumentFont = isGenericSlot
            ? FontUsageReplacementFontNormalizer.ToDocumentFontName(oldFontName, themeFonts)
            : oldFontName;

        string newDocumentFont = isGenericSlot
            ? FontUsageReplacementFontNormalizer.ToDivorceDestinationDocumentFontName(newFontName, oldDocumentFont, themeFonts)
            : FontUsageReplacementFontNormalizer.ToDocumentFontName(newFontName, themeFonts);

        // Shape usages take precedence over the location type, so a usage that carries a shape is
        // always handled as shape text.
        if (usage.Shape != null)
        {
            ReplaceShapeUsage(usage, project, oldDocumentFont, newDocumentFont, undoManager);
            return;
        }

        // Notes usages are recognized by their localized source label, which must equal the
        // resource string exactly.
        if (usage.Slide is ISlide slide && usage.Source == ElbeLia.Properties.Resources.FontUsageSourceSlideNotes)
        {
            ReplaceSlideNotesUsage(project, slide, oldDocumentFont, newDocumentFont, undoManager);
            return;
        }

        // The remaining locations are project-level settings, which target-language authoring does
        // not change.
        if (FontUsageLanguageScope.IsAuthoringTargetLanguage(project))
            return;

        if (string.Equals(usage.LocationType, FontUsageLocationTypes.Player, StringComparison.Ordinal))
        {
            ReplacePlayerUsage(project, usage, oldConcreteFont, newConcreteFont, undoManager);
            return;
        }

        if (string.Equals(usage.LocationType, FontUsageLocationTypes.Theme, StringComparison.Ordinal))
        {
            ReplaceThemeUsage(usage, oldConcreteFont, newConcreteFont, undoManager);
            return;
        }

        // A usage whose location type matches none of these checks is ignored without error.
        if (string.Equals(usage.LocationType, FontUsageLocationTypes.TextStyle, StringComparison.Ordinal))
        {
            ReplaceTextStyleUsage(usage, oldDocumentFont, newDocumentFont, undoManager);
            return;
        }
    }

    /// <summary>
    /// Prefers the theme fonts currently published by ProjectProvider. Otherwise it falls back to
    /// the InternalFonts of the first master with Role "Content", and returns null wherever that
    /// chain breaks.
    /// </summary>
    private static IThemeFonts ResolveThemeFonts(IProject project)
    {
        IThemeFonts current = ProjectProvider.CurrentThemeFonts;
        if (current != null)
            return current;

        if (project == null)
            return null;

        ITheme theme = project.DefaultTheme;
        if (theme == null)
            return null;

        IMasterSlides masterSlides = theme.MasterSlides;
        if (masterSlides == null)
            return null;

        IMasterSlide contentMaster = masterSlides.FirstOrDefault(masterSlide => masterSlide.Role == "Content");
        return contentMaster?.InternalFonts;
    }

    /// <summary>
    /// Rewrites the font in one slide's notes; used both per usage and for every slide during
    /// ReplaceAll.
    /// </summary>
    private void ReplaceSlideNotesUsage(IProject project, ISlide slide, string oldFontName, string newFontName, IUndoManager undoManager)
    {
        string newState = ReplaceDocumentFontFace(slide.Note, oldFontName, newFontName);
        // The default notes face depends on the player data. Spans with no explicit face show this
        // default, so a plain face replacement cannot reach them.
        string defaultNotesFontName = new NotesTextBaseFormat(
            project?.PlayerData,
            null).DefaultFontName;
        // When the old font is the notes default, spans that rely on the default get the new face
        // written explicitly, so they change too.
        if (oldFontName.Equals(defaultNotesFontName, StringComparison.OrdinalIgnoreCase))
            newState = SlideNotesFontUsageDocument.ApplyFontFaceToDefaultSpans(newState, newFontName);

        // Unchanged notes open no undo group, so replace-all does not fill history with empty
        // entries.
        if (string.Equals(slide.Note, newState, StringComparison.Ordinal))
            return;

        using (IUndoGroup group = undoManager.BeginUndoGrouping(global::Zaldaren.Design.Properties.Resources.ReplaceFontTransactionName))
        {
            // The slide is added to the group before Note is assigned, so the group holds the
            // state from before the change.
            group.Add(slide);
            slide.Note = newState;
        }
    }

    /// <summary>
    /// Routes one shape usage by shape type. Tables and 360-degree markers are checked before
    /// IMarkerShape, so a type that implements more than one of these interfaces gets the first
    /// matching handler.
    /// </summary>
    private void ReplaceShapeUsage(FontUsage usage, IProject project, string oldFontName, string newFontName, IUndoManager undoManager)
    {
        IShape shape = usage.Shape;
        if (shape is ITableShape tableShape)
        {
            ReplaceTableShapeUsage(tableShape, project, oldFontName, newFontName, undoManager);
            return;
        }

        if (shape is IThreeSixtyDegreeMediaMarker threeSixtyMarker)
        {
            // Usage.Source and DisplaySource tell the marker helper which of the marker's texts
            // this usage refers to.
            ThreeSixtyDegreeMediaMarkerFontUsage.ReplaceUsage(threeSixtyMarker, usage.Source, usage.DisplaySource, oldFontName, newFontName, undoManager);
            return;
        }

        if (shape is IMarkerShape markerShape)
        {
            // Plain markers carry separate title and description documents, and usage.Source
            // selects among them.
            ReplaceMarkerShapeUsage(markerShape, project, usage.Source, oldFontName, newFontName, undoManager);
            return;
        }

        ReplaceStandardShapeUsage(shape, project, oldFontName, newFontName, undoManager);
    }

    /// <summary>
    /// Visits every shape on every slide, master and layout, including shapes in all states and
    /// layers.
    /// </summary>
    private void ReplaceAllShapesProjectWide(IProject project, string oldFontName, string newFontName, IUndoManager undoManager)
    {
        foreach (ISlide slide in GetAllSlides(project))
        {
            foreach (IShape shape in slide.GetAllShapesAcrossStatesAndLayers())
            {
                // A failing shape is reported and skipped so the rest of the project is still
                // processed; changes already made to other shapes stay in the outer group.
                try
                {
                    ReplaceShapeProjectWide(project, shape, oldFontName, newFontName, undoManager);
                }
                catch (Exception ex)
                {
                    FontUsageFailureHandler.Report(ex, nameof(ReplaceAllShapesProjectWide));
                }
            }
        }
    }

    /// <summary>
    /// Project-wide counterpart of ReplaceShapeUsage; it processes every text a shape holds, not
    /// just the one text a usage points to.
    /// </summary>
    private void ReplaceShapeProjectWide(IProject project, IShape shape, string oldFontName, string newFontName, IUndoManager undoManager)
    {
        if (shape is ITableShape tableShape)
        {
            ReplaceTableShapeUsage(tableShape, project, oldFontName, newFontName, undoManager);
            return;
        }

        // There is no return after this call, so a 360-degree image shape also goes on through the
        // checks below and has its own text rewritten.
        if (shape is IThreeSixtyDegreeImageShape threeSixtyImageShape)
        {
            ThreeSixtyDegreeMediaMarkerFontUsage.ReplaceAllUsages(threeSixtyImageShape, oldFontName, newFontName, undoManager);
        }
        if (shape is IThreeSixtyDegreeMediaMarker threeSixtyMarker)
        {
            ThreeSixtyDegreeMediaMarkerFontUsage.ReplaceAllUsages(threeSixtyMarker, oldFontName, newFontName, undoManager);
            return;
        }

        // A shape and its Marker title/description are separate documents; replace both.
        if (shape is IMarkerShape markerShape)
        {
            ReplaceStandardShapeUsageProjectWide(markerShape, project, oldFontName, newFontName, undoManager);
            ReplaceMarkerTitleUsage(markerShape, project, oldFontName, newFontName, undoManager);
            ReplaceMarkerDescriptionUsage(markerShape, project, oldFontName, newFontName, undoManager);
            return;
        }

        ReplaceStandardShapeUsageProjectWide(shape, project, oldFontName, newFontName, undoManager);
    }

    private void ReplaceStandardShapeUsageProjectWide(IShape shape, IProject project, string oldFontName, string newFontName, IUndoManager undoManager)
    {
        // In target-language authoring only the active language's localized text is rewritten, not
        // the shape's primary document.
        if (FontUsageLanguageScope.IsAuthoringTargetLanguage(project))
        {
            ReplaceTargetLanguageShapeUsage(shape, project, oldFontName, newFontName, undoManager);
            return;
        }

        // The project-wide pass uses the ProjectWide scope, while a single usage uses SingleUsage.
        // The primary language is skipped in the localized pass because ApplyShapeFontReplace has
        // already rewritten it.
        if (!ShapeFontReplacement.CanReplaceShapeFont(shape, documentStateHelper, oldFontName, newFontName, ShapeFontReplaceScope.ProjectWide,
                out string documentState, out bool usesDefaultFont, out IShape clipping))
            return;

        // The undo group opens only after CanReplaceShapeFont has confirmed a change, so shapes
        // that need no change leave no history.
        using (IUndoGroup group = undoManager.BeginUndoGrouping(global::Zaldaren.Design.Properties.Resources.ReplaceFontTransactionName))
        {
            // Shapes are registered with the group before ApplyShapeFontReplace changes them;
            // reversing this order would record the state after the change.
            ShapeFontReplacement.AddShapesToUndoGroup(group, shape, ShapeFontReplaceScope.ProjectWide);
            ShapeFontReplacement.ApplyShapeFontReplace(shape, documentState, usesDefaultFont, newFontName, ShapeFontReplaceScope.ProjectWide, out _);
            ReplaceLocalizedShapeTextUsage(shape, project, oldFontName, newFontName, undoManager, skipPrimaryLanguage: true);
        }
    }

    /// <summary>
    /// Single-usage counterpart of ReplaceStandardShapeUsageProjectWide. It adds null guards for
    /// the shape and the undo manager, and uses the SingleUsage scope.
    /// </summary>
    private void ReplaceStandardShapeUsage(IShape shape, IProject project, string oldFontName, string newFontName, IUndoManager undoManager)
    {
        if (shape == null || undoManager == null)
            return;

        if (FontUsageLanguageScope.IsAuthoringTargetLanguage(project))
        {
            ReplaceTargetLanguageShapeUsage(shape, project, oldFontName, newFontName, undoManager);
            return;
        }

            // SingleUsage scope limits CanReplaceShapeFont and ApplyShapeFontReplace to this
            // usage's shape, where the project-wide pass uses ProjectWide.
            if (!ShapeFontReplacement.CanReplaceShapeFont(shape, documentStateHelper, oldFontName, newFontName, ShapeFontReplaceScope.SingleUsage,
                out string documentState, out bool usesDefaultFont, out IShape clipping))
            return;

        using (IUndoGroup group = undoManager.BeginUndoGrouping(global::Zaldaren.Design.Properties.Resources.ReplaceFontTransactionName))
        {
            ShapeFontReplacement.AddShapesToUndoGroup(group, shape, ShapeFontReplaceScope.SingleUsage);
            ShapeFontReplacement.ApplyShapeFontReplace(shape, documentState, usesDefaultFont, newFontName, ShapeFontReplaceScope.SingleUsage, out _);
            ReplaceLocalizedShapeTextUsage(shape, project, oldFontName, newFontName, undoManager, skipPrimaryLanguage: true);
        }
    }

    /// <summary>
    /// Pairs every cell with every replacement language. A null language stands for the cell's own
    /// Text; other languages read and write the per-language text.
    /// </summary>
    private void ReplaceTableShapeUsage(ITableShape tableShape, IProject project, string oldFontName, string newFontName, IUndoManager undoManager)
    {
        // Filtering and rewriting happen before the undo group opens. For example, a 3-cell table
        // with 2 languages yields 6 candidates, and only those whose text changed are kept.
        var replacements = tableShape.Table.AllCells
            .SelectMany(cell => FontUsageLanguageScope.GetReplacementLanguages(project)
                .Select(language => new
                {
                    Cell = cell,
                    Language = language,
                    Text = language == null ? cell.Text : cell.GetTextForLanguage(language)
                }))
            .Where(cell => FontUsageLanguageScope.CanUseLanguageText(FontUsageLanguageScope.IsAuthoringTargetLanguage(project), cell.Cell, cell.Language))
            .Select(cell => new
            {
                cell.Cell,
                cell.Language,
                cell.Text,
                ReplacedText = ReplaceTableCellTextFontFace(tableShape, cell.Text, oldFontName, newFontName)
            })
            .Where(item => item.ReplacedText != item.Text)
            .ToList();

        // No changed cell text means no undo group and no write.
        if (replacements.Count == 0)
            return;

        using (IUndoGroup group = undoManager.BeginUndoGrouping(global::Zaldaren.Design.Properties.Resources.ReplaceFontTransactionName))
        {
            // The table shape is added once, covering every cell and language change made below.
            group.Add(tableShape);
            foreach (var replacement in replacements)
            {
                if (replacement.Language == null)
                    replacement.Cell.Text = replacement.ReplacedText;
                else
                    replacement.Cell.SetTextForLanguage(replacement.Language, replacement.ReplacedText, sourceCheckSum: null);
            }
        }
    }

    /// <summary>
    /// Routes a marker usage by its Source label: title, description, or otherwise the marker
    /// shape's own text.
    /// </summary>
    private void ReplaceMarkerShapeUsage(IMarkerShape markerShape, IProject project, string source, string oldFontName, string newFontName, IUndoManager undoManager)
    {
        if (source == ElbeLia.Properties.Resources.FontUsageSourceMarkerTitle)
        {
            // A single title usage turns on the resolved-font fallback, so a title with no
            // explicit old face still gets the new face; the project-wide path leaves it off.
            ReplaceMarkerTitleUsage(markerShape, project, oldFontName, newFontName, undoManager, applyResolvedFontFallback: true);
            return;
        }

        if (source == ElbeLia.Properties.Resources.FontUsageSourceMarkerDescription)
        {
            ReplaceMarkerDescriptionUsage(markerShape, project, oldFontName, newFontName, undoManager, applyResolvedFontFallback: true);
            return;
        }

        ReplaceStandardShapeUsage(markerShape, project, oldFontName, newFontName, undoManager);
    }

    /// <summary>
    /// Rewrites the marker title in each replacement language that CanUseTitleText allows; a null
    /// language means the marker's primary Title property.
    /// </summary>
    private void ReplaceMarkerTitleUsage(IMarkerShape markerShape, IProject project, string oldFontName, string newFontName, IUndoManager undoManager, bool applyResolvedFontFallback = false)
    {
        var replacements = FontUsageLanguageScope.GetReplacementLanguages(project)
            .Select(language => new
            {
                Language = language,
                Text = FontUsageLanguageScope.GetTitleForLanguage(markerShape, language)
            })
            .Where(title => FontUsageLanguageScope.CanUseTitleText(FontUsageLanguageScope.IsAuthoringTargetLanguage(project), markerShape, title.Language))
            .Select(title => new
            {
                title.Language,
                title.Text,
                ReplacedText = ReplaceMarkerTextFontFace(title.Text, oldFontName, newFontName, applyResolvedFontFallback)
            })
            .Where(title => title.ReplacedText != title.Text)
            .ToList();

        // Only titles whose text actually changed count; none changed means nothing is recorded.
        if (replacements.Count == 0)
            return;

        using (IUndoGroup group = undoManager.BeginUndoGrouping(global::Zaldaren.Design.Properties.Resources.ReplaceFontTransactionName))
        {
            group.Add(markerShape);
            foreach (var replacement in replacements)
            {
                // A null language writes Title directly; any other language goes through
                // SetTitleForLanguage.
                if (replacement.Language == null)
                    markerShape.Title = replacement.ReplacedText;
                else
                    markerShape.SetTitleForLanguage(replacement.Language, replacement.ReplacedText);
            }
        }
    }

    /// <summary>
    /// Same flow as ReplaceMarkerTitleUsage, applied to the marker description and its per-language
    /// variants.
    /// </summary>
    private void ReplaceMarkerDescriptionUsage(IMarkerShape markerShape, IProject project, string oldFontName, string newFontName, IUndoManager undoManager, bool applyResolvedFontFallback = false)
    {
        var replacements = FontUsageLanguageScope.GetReplacementLanguages(project)
            .Select(language => new
            {
                Language = language,
                Text = FontUsageLanguageScope.GetDescriptionForLanguage(markerShape, language)
            })
            .Where(description => FontUsageLanguageScope.CanUseDescriptionText(FontUsageLanguageScope.IsAuthoringTargetLanguage(project), markerShape, description.Language))
            .Select(description => new
            {
                description.Language,
                description.Text,
                ReplacedText = ReplaceMarkerTextFontFace(description.Text, oldFontName, newFontName, applyResolvedFontFallback)
            })
            .Where(description => description.ReplacedText != description.Text)
            .ToList();

        // Skips the undo group when no description variant changed.
        if (replacements.Count == 0)
            return;

        using (IUndoGroup group = undoManager.BeginUndoGrouping(global::Zaldaren.Design.Properties.Resources.ReplaceFontTransactionName))
        {
            group.Add(markerShape);
            foreach (var replacement in replacements)
            {
                if (replacement.Language == null)
                    markerShape.Description = replacement.ReplacedText;
                else
                    markerShape.SetDescriptionForLanguage(replacement.Language, replacement.ReplacedText);
            }
        }
    }

    /// <summary>
    /// Changes the player menu font or the closed-captions font, depending on the usage's Source
    /// label, and only when that setting currently equals oldFontName.
    /// </summary>
    private static void ReplacePlayerUsage(IProject project, FontUsage usage, string oldFontName, string newFontName, IUndoManager undoManager)
    {
        // A blank new name is ignored so the player setting is never cleared.
        if (string.IsNullOrWhiteSpace(newFontName))
            return;

        IPlayerData playerData = project.PlayerData;
        if (playerData == null)
            return;

        // && binds tighter than ||, so this reads as (menu source and menu font matches) or
        // (captions source and captions font matches); a match is case-insensitive.
        bool shouldReplace = usage.Source == ElbeLia.Properties.Resources.FontUsageSourcePlayerMenu && playerData.FontName.Equals(oldFontName, StringComparison.OrdinalIgnoreCase) ||
                              usage.Source == ElbeLia.Properties.Resources.FontUsageSourcePlayerCaptions && playerData.ClosedCaptionsFontName.Equals(oldFontName, StringComparison.OrdinalIgnoreCase);

        if (!shouldReplace)
            return;

        using (IUndoGroup group = undoManager.BeginUndoGrouping(global::Zaldaren.Design.Properties.Resources.ReplaceFontTransactionName))
        {
            // Player data is registered with the undo group before either font property is
            // written.
            group.Add(playerData);
            if (usage.Source == ElbeLia.Properties.Resources.FontUsageSourcePlayerMenu)
                playerData.FontName = newFontName;
            if (usage.Source == ElbeLia.Properties.Resources.FontUsageSourcePlayerCaptions)
                playerData.ClosedCaptionsFontName = newFontName;
        }
    }

    private static void ReplaceThemeUsage(FontUsage usage, string oldFontName, string newFontName, IUndoManager undoManager)
    {
        // Theme usages are discovered from (possibly overridden) master fonts, but the change is
        // written back to the persisted theme fonts definition.
        if (!(usage.Slide is IMasterSlide detachedMasterSlide))
            return;

        // The persisted theme fonts are taken from the master if it has them; otherwise from the
        // master that persists them.
        IThemeFonts fonts = FontUsageMasterThemeFonts.GetPersistedThemeFonts(detachedMasterSlide)
            ?? FontUsageMasterThemeFonts.ResolvePersistedThemeFontMaster(detachedMasterSlide)?.Fonts;
        if (fonts == null)
            return;

        // The slot is edited on a clone, so the shared font set is not changed if the old name no
        // longer matches.
        IThemeFonts prototypeThemeFonts = (IThemeFonts)((ICloneable)fonts).Clone();
        // Fails when the source is not one of the four theme slots or the slot no longer holds
        // oldFontName; then nothing is written.
        if (!TryUpdateThemeFontSlot(prototypeThemeFonts, usage.Source, oldFontName, newFontName))
            return;

        var themeFontsService = new ThemeFontsService(ThemesProvider.Current);
        // Reuses a stored font set whose four names match the edited clone, and creates one only
        // when none matches. For example, changing heading from Arial to Calibri reuses an
        // existing set that already has heading Calibri with the same other slots.
        IThemeFonts persistedFonts = ThemesProvider.Current.GetAllThemeFonts().FirstOrDefault(themeFonts => ThemeFontsAreSame(themeFonts, prototypeThemeFonts))
            ?? themeFontsService.Create(prototypeThemeFonts);

        IMasterSlide persistedMaster = FontUsageMasterThemeFonts.ResolvePersistedThemeFontMaster(detachedMasterSlide);

        using (IUndoGroup group = undoManager.BeginUndoGrouping(global::Zaldaren.Design.Properties.Resources.ReplaceFontTransactionName))
        {
            // The persisted master is recorded before its InternalFonts is replaced, and
            // PerformThemeFontsChanged then notifies listeners.
            group.Add(persistedMaster);
            persistedMaster.InternalFonts = persistedFonts;
            persistedMaster.PerformThemeFontsChanged();

            // A detached master that differs from the persisted one is also recorded and notified,
            // so it refreshes with the new fonts too.
            if (persistedMaster != detachedMasterSlide)
            {
                group.Add(detachedMasterSlide);
                detachedMasterSlide.PerformThemeFontsChanged();
            }

            // The formatter's theme-fonts override, when present and holding the same old slot
            // value, is updated in the same undo group through a history record.
            if (ShouldSyncFormatterContextThemeFontsOverride(usage.Source, oldFontName, newFontName))
            {
                group.Add(new FormatterContextThemeFontsOverrideHistoryData());
                SyncFormatterContextThemeFontsOverride(usage.Source, oldFontName, newFontName);
            }
        }
    }

    /// <summary>
    /// Only tests whether the override would change: the edit is made on a clone, and
    /// FormatterContext itself is not modified.
    /// </summary>
    private static bool ShouldSyncFormatterContextThemeFontsOverride(string source, string oldFontName, string newFontName)
    {
        IThemeFonts formatterOverride = FormatterContext.ThemeFontsOverride;
        if (formatterOverride == null)
            return false;

        IThemeFonts updatedFormatterOverride = (IThemeFonts)((ICloneable)formatterOverride).Clone();
        return TryUpdateThemeFontSlot(updatedFormatterOverride, source, oldFontName, newFontName);
    }

    /// <summary>
    /// Replaces the formatter override with a stored font set matching the edited clone, or a newly
    /// created one; this mirrors the persisted-theme logic in ReplaceThemeUsage.
    /// </summary>
    private static void SyncFormatterContextThemeFontsOverride(string source, string oldFontName, string newFontName)
    {
        IThemeFonts formatterOverride = FormatterContext.ThemeFontsOverride;
        if (formatterOverride == null)
            return;

        IThemeFonts prototypeOverrideFonts = (IThemeFonts)((ICloneable)formatterOverride).Clone();
        if (!TryUpdateThemeFontSlot(prototypeOverrideFonts, source, oldFontName, newFontName))
            return;

        var themeFontsService = new ThemeFontsService(ThemesProvider.Current);
        FormatterContext.ThemeFontsOverride = ThemesProvider.Current.GetAllThemeFonts().FirstOrDefault(themeFonts => ThemeFontsAreSame(themeFonts, prototypeOverrideFonts))
            ?? themeFontsService.Create(prototypeOverrideFonts);
    }

    /// <summary>
    /// Writes newFontName into the slot named by source on the given font set, but only if that
    /// slot currently equals oldFontName, ignoring case. It mutates its argument, so callers pass
    /// clones.
    /// </summary>
    private static bool TryUpdateThemeFontSlot(IThemeFonts themeFonts, string source, string oldFontName, string newFontName)
    {
        if (string.IsNullOrWhiteSpace(newFontName))
            return false;

        // Heading maps to MajorFontName, body to MinorFontName, and the Asian variants to their
        // Asian counterparts. For example, source heading with Major "arial" and old "Arial" sets
        // Major to the new name and returns true.
        if (source == ElbeLia.Properties.Resources.FontUsageSourceThemeHeading)
        {
            if (!themeFonts.MajorFontName.Equals(oldFontName, StringComparison.OrdinalIgnoreCase))
                return false;

            themeFonts.MajorFontName = newFontName;
            return true;
        }

        if (source == ElbeLia.Properties.Resources.FontUsageSourceThemeBody)
        {
            if (!themeFonts.MinorFontName.Equals(oldFontName, StringComparison.OrdinalIgnoreCase))
                return false;

            themeFonts.MinorFontName = newFontName;
            return true;
        }

        if (source == ElbeLia.Properties.Resources.FontUsageSourceThemeAsianHeading)
        {
            if (!themeFonts.AsianMajorFontName.Equals(oldFontName, StringComparison.OrdinalIgnoreCase))
                return false;

            themeFonts.AsianMajorFontName = newFontName;
            return true;
        }

        if (source == ElbeLia.Properties.Resources.FontUsageSourceThemeAsianBody)
        {
            if (!themeFonts.AsianMinorFontName.Equals(oldFontName, StringComparison.OrdinalIgnoreCase))
                return false;

            themeFonts.AsianMinorFontName = newFontName;
            return true;
        }

        // Any other source label is not a theme slot and changes nothing.
        return false;
    }

    /// <summary>
    /// Sets the base span font family of one master text style, chosen by the usage's Source label
    /// and the style's current font.
    /// </summary>
    private static void ReplaceTextStyleUsage(FontUsage usage, string oldFontName, string newFontName, IUndoManager undoManager)
    {
        if (!(usage.Slide is IMasterSlide masterSlide))
            return;

        ITextStyle textStyle = FindTextStyleUsage(masterSlide.TextStyles, usage.Source, oldFontName);
        if (textStyle == null)
            return;

        // The master slide, not the style, is recorded in the undo group before the style's font
        // family changes.
        using (IUndoGroup group = undoManager.BeginUndoGrouping(global::Zaldaren.Design.Properties.Resources.ReplaceFontTransactionName))
        {
            group.Add(masterSlide);
            textStyle.BlockStyle.BaseSpanStyle.FontFamily = newFontName;
        }
    }

    /// <summary>
    /// Matches a style by formatting its DisplayName into the text-style source label and comparing
    /// that label exactly with source.
    /// </summary>
    private static ITextStyle FindTextStyleUsage(ITextStyles textStyles, string source, string oldFontName)
    {
        if (textStyles == null)
            return null;

        foreach (ITextStyle textStyle in textStyles)
        {
            string styleSource = string.Format(global::ElbeLia.Properties.Resources.FontUsageSourceTextStyleFormat, textStyle.DisplayName);
            if (!string.Equals(source, styleSource, StringComparison.Ordinal))
                continue;

            // A style with no block or base span style yields a null family, which never equals
            // oldFontName, so that style is skipped.
            if (oldFontName.Equals(textStyle.BlockStyle?.BaseSpanStyle?.FontFamily, StringComparison.OrdinalIgnoreCase))
                return textStyle;
        }

        return null;
    }

    /// <summary>
    /// Two font sets match when all four slot names are equal ignoring case; any other properties
    /// of the sets are not compared.
    /// </summary>
    private static bool ThemeFontsAreSame(IThemeFonts font1, IThemeFonts font2)
    {
        return font1.MajorFontName.Equals(font2.MajorFontName, StringComparison.OrdinalIgnoreCase) &&
               font1.MinorFontName.Equals(font2.MinorFontName, StringComparison.OrdinalIgnoreCase) &&
               font1.AsianMajorFontName.Equals(font2.AsianMajorFontName, StringComparison.OrdinalIgnoreCase) &&
               font1.AsianMinorFontName.Equals(font2.AsianMinorFontName, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Changes theme slots on every distinct font set used by the project's masters. Heading slots,
    /// body slots or both are chosen from the slot name that was replaced.
    /// </summary>
    private static void ReplaceAllThemeFonts(IProject project, string themeLinkedOldFontName, string concreteOldFontName, string concreteNewFontName, IUndoManager undoManager)
    {
        bool updateHeadingSlots = ThemeFontNames.IsHeadingFontName(themeLinkedOldFontName);
        bool updateBodySlots = ThemeFontNames.IsBodyFontName(themeLinkedOldFontName);
        // Any non-blank slot in scope is replaced when the old concrete name is blank, or when the
        // slot name carries no concrete font after its theme part is removed.
        bool replaceAnyMatchingSlot = string.IsNullOrWhiteSpace(concreteOldFontName) || IsBareThemeFontSlot(themeLinkedOldFontName);
        var themeFontsService = new ThemeFontsService(ThemesProvider.Current);

        // Distinct ensures a font set shared by several masters is processed once; every master
        // using it is then repointed together below.
        foreach (IThemeFonts themeFonts in project.DefaultTheme.MasterSlides.Select(slide => slide.Fonts).Distinct())
        {
            if (!ThemeFontsContainsScopedFont(themeFonts, concreteOldFontName, updateHeadingSlots, updateBodySlots, replaceAnyMatchingSlot))
                continue;

            // Editing a clone keeps the shared set intact until a matching stored set is found or
            // created.
            IThemeFonts prototypeThemeFonts = (IThemeFonts)((ICloneable)themeFonts).Clone();
            if (updateHeadingSlots)
            {
                // Major and Asian major slots change together, so heading replacement also covers
                // Asian text.
                ReplaceThemeSlotFont(prototypeThemeFonts.MajorFontName, concreteOldFontName, concreteNewFontName, replaceAnyMatchingSlot, value => prototypeThemeFonts.MajorFontName = value);
                ReplaceThemeSlotFont(prototypeThemeFonts.AsianMajorFontName, concreteOldFontName, concreteNewFontName, replaceAnyMatchingSlot, value => prototypeThemeFonts.AsianMajorFontName = value);
            }

            if (updateBodySlots)
            {
                ReplaceThemeSlotFont(prototypeThemeFonts.MinorFontName, concreteOldFontName, concreteNewFontName, replaceAnyMatchingSlot, value => prototypeThemeFonts.MinorFontName = value);
                ReplaceThemeSlotFont(prototypeThemeFonts.AsianMinorFontName, concreteOldFontName, concreteNewFontName, replaceAnyMatchingSlot, value => prototypeThemeFonts.AsianMinorFontName = value);
            }

            // Same reuse-or-create rule as in ReplaceThemeUsage, so identical font sets are not
            // duplicated in the theme store.
            IThemeFonts newThemeFonts = ThemesProvider.Current.GetAllThemeFonts().FirstOrDefault(fonts => ThemeFontsAreSame(fonts, prototypeThemeFonts))
                ?? themeFontsService.Create(prototypeThemeFonts);

            using (IUndoGroup group = undoManager.BeginUndoGrouping(global::Zaldaren.Design.Properties.Resources.ReplaceFontTransactionName))
            {
                // Masters with Role "Feedback" keep their original font set even when it is the
                // one being replaced.
                foreach (IMasterSlide masterSlide in GetMasterSlidesForThemeFonts(project, themeFonts))
                {
                    group.Add(masterSlide);
                    masterSlide.Fonts = newThemeFonts;
                }
            }
        }
    }

    /// <summary>
    /// Sets a slot through setFontName when the slot is non-blank and either replaceAnyMatchingSlot
    /// is set or the slot equals the old name ignoring case. For example, slot "Arial", old "arial"
    /// and new "Calibri" becomes "Calibri"; an empty slot stays empty.
    /// </summary>
    private static void ReplaceThemeSlotFont(string currentFontName, string concreteOldFontName, string concreteNewFontName, bool replaceAnyMatchingSlot, Action<string> setFontName)
    {
        if (string.IsNullOrWhiteSpace(currentFontName) || string.IsNullOrWhiteSpace(concreteNewFontName))
            return;

        if (replaceAnyMatchingSlot || currentFontName.Equals(concreteOldFontName, StringComparison.OrdinalIgnoreCase))
            setFontName(concreteNewFontName);
    }

    /// <summary>
    /// Decides whether a font set needs rewriting at all. It uses the same slot scope as the
    /// replacement, so sets with nothing to change are skipped before cloning.
    /// </summary>
    private static bool ThemeFontsContainsScopedFont(IThemeFonts themeFonts, string fontName, bool updateHeadingSlots, bool updateBodySlots, bool replaceAnyMatchingSlot)
    {
        if (updateHeadingSlots)
        {
            // In replace-any mode a set qualifies as soon as any in-scope slot has a name,
            // whatever that name is.
            if (replaceAnyMatchingSlot)
            {
                if (!string.IsNullOrWhiteSpace(themeFonts.MajorFontName) || !string.IsNullOrWhiteSpace(themeFonts.AsianMajorFontName))
                    return true;
            }
            else if (themeFonts.MajorFontName.Equals(fontName, StringComparison.OrdinalIgnoreCase) ||
                     themeFonts.AsianMajorFontName.Equals(fontName, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }

        if (updateBodySlots)
        {
            if (replaceAnyMatchingSlot)
            {
                if (!string.IsNullOrWhiteSpace(themeFonts.MinorFontName) || !string.IsNullOrWhiteSpace(themeFonts.AsianMinorFontName))
                    return true;
            }
            else if (themeFonts.MinorFontName.Equals(fontName, StringComparison.OrdinalIgnoreCase) ||
                     themeFonts.AsianMinorFontName.Equals(fontName, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }

        return false;
    }


    /// <summary>
    /// Replaces the font in the localized texts of a text box. When
    /// <paramref name="skipPrimaryLanguage"/> is true the primary language is left to the
    /// <see cref="ShapeFontReplacement"/> pass and only the additional translations are processed here.
    /// </summary>
    private void ReplaceLocalizedShapeTextUsage(IShape shape, IProject project, string oldFontName, string newFontName, IUndoManager undoManager, bool skipPrimaryLanguage = false)
    {
        // Only text boxes carry localized documents; other shapes have nothing to rewrite here.
        if (!(shape is ITextBoxBase textBox))
            return;

        // Every rewrite is computed first, and only changed languages are kept, so the undo group
        // below opens only for real changes.
        var replacements = FontUsageLanguageScope.GetReplacementLanguages(project)
            .Where(language => !skipPrimaryLanguage || !FontUsageLanguageScope.IsPrimaryLanguage(project, language))
            .Where(language => FontUsageLanguageScope.CanUseLanguageText(FontUsageLanguageScope.IsAuthoringTargetLanguage(project), shape, language))
            .Select(language => new { Language = language, Text = textBox.GetLocalizedTextForLanguage(language) })
            .Select(item => new { item.Language, item.Text, ReplacedText = ReplaceDocumentFontFace(item.Text, oldFontName, newFontName) })
            .Where(item => item.ReplacedText != item.Text)
            .ToList();

        if (replacements.Count == 0)
            return;

        using (IUndoGroup group = undoManager.BeginUndoGrouping(global::Zaldaren.Design.Properties.Resources.ReplaceFontTransactionName))
        {
            group.Add(shape);
            foreach (var replacement in replacements)
                textBox.SetLocalizedTextForLanguage(replacement.Language, replacement.ReplacedText);
        }
    }

    /// <summary>
    /// Rewrites only the active authoring language's localized text of a shape, leaving its primary
    /// document alone.
    /// </summary>
    private void ReplaceTargetLanguageShapeUsage(IShape shape, IProject project, string oldFontName, string newFontName, IUndoManager undoManager)
    {
        ILanguage targetLanguage = FontUsageLanguageScope.GetActiveAuthoringLanguage(project);
        // Without an active language or a text box, this falls back to the general localized pass,
        // including the primary language.
        if (targetLanguage == null || !(shape is ITextBoxBase textBox))
        {
            ReplaceLocalizedShapeTextUsage(shape, project, oldFontName, newFontName, undoManager);
            return;
        }

        string oldDocumentState = textBox.GetLocalizedTextForLanguage(targetLanguage);
        string newDocumentState = ReplaceDocumentFontFace(oldDocumentState, oldFontName, newFontName);
        // When no explicit face matched but the shape still renders the old font, such as through
        // its default, the new name is written into the state directly.
        if (newDocumentState == oldDocumentState && ShapeFontReplacement.ShapeUsesResolvedFont(shape, oldFontName))
            newDocumentState = ShapeFontReplacement.ApplyFontNameToDocumentState(shape, textBox, oldDocumentState, newFontName);

        if (newDocumentState == oldDocumentState)
            return;

        using (IUndoGroup group = undoManager.BeginUndoGrouping(global::Zaldaren.Design.Properties.Resources.ReplaceFontTransactionName))
        {
            group.Add(shape);
            textBox.SetLocalizedTextForLanguage(targetLanguage, newDocumentState);
        }
    }

    /// <summary>
    /// Yields every scene slide plus every master and its layouts, so notes and shapes on masters
    /// and layouts are covered too; Union drops slides that appear twice.
    /// </summary>
    private static IEnumerable<ISlide> GetAllSlides(IProject project)
    {
        return project.GetAllScenes().SelectMany(scene => scene.Slides)
            .Union(project.DefaultTheme.MasterSlides.SelectMany(masterSlide =>
            {
                IEnumerable<ISlide> slides = new[] { masterSlide };
                if (masterSlide.Layouts == null)
                    return slides;

                return slides.Concat(masterSlide.Layouts);
            }));
    }

    /// <summary>
    /// Returns the non-Feedback masters whose font set equals themeFonts, so each one can be
    /// repointed to the new set.
    /// </summary>
    private static IEnumerable<IMasterSlide> GetMasterSlidesForThemeFonts(IProject project, IThemeFonts themeFonts)
    {
        return project.DefaultTheme.MasterSlides
            .Where(slide => slide.Role != "Feedback" && slide.Fonts.Equals(themeFonts));
    }

    /// <summary>
    /// True for a theme slot name that carries no concrete font once its theme part is removed.
    /// </summary>
    private static bool IsBareThemeFontSlot(string fontName)
    {
        return ThemeFontNames.IsThemeFontName(fontName) && string.IsNullOrWhiteSpace(ThemeFontNames.CreateFontNameWithoutTheme(fontName));
    }

    /// <summary>
    /// Placeholder font names go through the overload with the extra true argument; all other names
    /// use the plain face replacement.
    /// </summary>
    private string ReplaceDocumentFontFace(string documentState, string oldFontName, string newFontName)
    {
        if (!TextStylePlaceholders.IsPlaceholder(oldFontName))
            return documentStateHelper.ReplaceFontFace(documentState, oldFontName, newFontName);

        return documentStateHelper.ReplaceFontFace(documentState, oldFontName, newFontName, true);
    }

    /// <summary>
    /// When the fallback is on and no explicit face changed, every visible span gets the new face.
    /// A marker text that shows the old font only by default still changes this way.
    /// </summary>
    private string ReplaceMarkerTextFontFace(string documentState, string oldFontName, string newFontName, bool applyResolvedFontFallback)
    {
        string replaced = ReplaceDocumentFontFace(documentState, oldFontName, newFontName);
        if (!applyResolvedFontFallback || replaced != documentState)
            return replaced;

        return ApplyFontFaceToVisibleTextSpans(documentState, newFontName);
    }

    /// <summary>
    /// Table cells that use the default face get it written explicitly, but only if
    /// ShouldApplyTableCellDefaultFontFallback ties the old font to the table's default.
    /// </summary>
    private string ReplaceTableCellTextFontFace(ITableShape tableShape, string documentState, string oldFontName, string newFontName)
    {
        string replaced = ReplaceDocumentFontFace(documentState, oldFontName, newFontName);
        if (!SlideNotesFontUsageDocument.UsesDefaultFontFace(documentState) ||
            !ShouldApplyTableCellDefaultFontFallback(tableShape, oldFontName))
        {
            return replaced;
        }

        return SlideNotesFontUsageDocument.ApplyFontFaceToDefaultSpans(replaced, newFontName);
    }

    /// <summary>
    /// A placeholder must equal the table's default font name exactly, and a body slot name always
    /// qualifies. A plain name must equal the shape's resolved default face, ignoring case.
    /// </summary>
    private static bool ShouldApplyTableCellDefaultFontFallback(ITableShape tableShape, string oldFontName)
    {
        if (string.IsNullOrWhiteSpace(oldFontName))
            return false;

        if (TextStylePlaceholders.IsPlaceholder(oldFontName))
            return string.Equals(oldFontName, (tableShape as ITextBoxBase)?.GetDefaultFontName(), StringComparison.Ordinal);

        if (ThemeFontNames.IsBodyFontName(oldFontName))
            return true;

        string resolvedShapeFont = FontUsageShapeFontResolver.GetDefaultFontFaceForUsage(tableShape);
        return !string.IsNullOrWhiteSpace(resolvedShapeFont) &&
               string.Equals(oldFontName, resolvedShapeFont, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Sets FontFamily on the Style child of every Span with non-blank Text, creating the Style
    /// element when missing. Unparsable input is returned unchanged.
    /// </summary>
    private static string ApplyFontFaceToVisibleTextSpans(string documentState, string fontName)
    {
        var document = DocumentStateHelper.ParseXDocument(documentState);
        if (document == null)
            return documentState;

        var changed = false;
        foreach (var span in document.Descendants().Where(IsVisibleTextSpan))
        {
            var style = span.Elements().FirstOrDefault(element => element.Name == "Style");
            if (style == null)
            {
                style = new System.Xml.Linq.XElement("Style");
                span.Add(style);
            }

            // Spans that already use the target face are left alone, so a document that needs no
            // change is returned as the same string.
            if (style.Attribute("FontFamily")?.Value == fontName)
                continue;

            style.SetAttributeValue("FontFamily", fontName);
            changed = true;
        }

        // Returning the original string when nothing changed lets callers detect a no-op with a
        // plain string comparison.
        return changed ? document.ToString() : documentState;
    }

    /// <summary>
    /// A span counts as visible only when it is named "Span" and its Text attribute holds more than
    /// whitespace; spans that are empty or whitespace only are never restyled.
    /// </summary>
    private static bool IsVisibleTextSpan(System.Xml.Linq.XElement span)
    {
        return span.Name == "Span" && !string.IsNullOrWhiteSpace(span.Attribute("Text")?.Value);
    }
}
