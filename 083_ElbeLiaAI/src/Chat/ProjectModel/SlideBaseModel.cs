/*
 * Builds a model of one slide or slide layer for the chat context, filling optional sections
 * according to flags in a context args object. The constructor always sets the identity fields,
 * and for a sublayer it also sets the stack position, before it reads args. When args is null it
 * stops there. Each flagged section comes from a builder or a model constructor. Project-wide
 * sections and the layer list are built only at top level. PopulateLayers then builds one model
 * per sublayer with isNestedLayerContext set to true, which stops further recursion and keeps
 * those sections off each layer entry.
 */
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using Zaldaren.Design;
using ElbeLia.AI.Chat.Context;
using ElbeLia.AI.Chat.Context.Args;
using ElbeLia.AI.Chat.ProjectModel.Triggers;
using ElbeLia.Shapes;
using ElbeLia.Slides;
using Schema = ElbeLia.AI.Chat.ProjectModel;

namespace ElbeLia.AI.Chat.ProjectModel;

internal sealed class SlideBaseModel {
    [Description( "The Id of the slide" )]
    public string? Id { get; set; }

    [Description( "Id of the root content slide. When isLayer is false, same as id. Use as targetLayerId for the base layer when moving shapes." )]
    public string? RootSlideId { get; set; }

    [Description( "True when the active context is a named slide layer, false for the base slide layer." )]
    public bool IsLayer { get; set; }

    [Description( "The master slide this slide uses (id, name, role). Correlates with a master in the project's masterSlides." )]
    public BaseLayoutReference? MasterSlide { get; set; }

    [Description( "The layout this slide uses (id, name, role). Correlates with a layout under the slide's master in the project's masterSlides." )]
    public BaseLayoutReference? Layout { get; set; }

    [Schema.SchemaIgnore]
    public string? DisplayName { get; internal set; }

    [Schema.SchemaIgnore]
    [Description( "The height of the slide in pixels" )]
    public int? Height { get; internal set; }

    [Schema.SchemaIgnore]
    [Description( "The width of the slide in pixels" )]
    public int? Width { get; internal set; }

    [Description( "The duration of the slide in milliseconds" )]
    public float? DurationMilliseconds { get; set; }

    [Schema.SchemaIgnore]
    public ShapeModelBase[]? Shapes { get; internal set; }

    [Schema.SchemaIgnore]
    public TriggerModel[]? Triggers { get; }

    [Schema.SchemaIgnore]
    public AppearanceModel? Appearance { get; }

    [Schema.SchemaIgnore]
    public SlideTransitionModel? Transition { get; }

    [Schema.SchemaIgnore]
    public QuestionModel? Question { get; }

    [Description( "Among named sublayers on this root slide only: 1-based stack position counting up from the overlay nearest the root/base slide row (matches ManageSlideLayers list ordering with index field but 1-based). 1 = nearest the base slide row." )]
    public int? StackPositionFromBottomAmongSublayers { get; set; }

    [Description( "Count of named sublayers on the root slide (does not include the base slide row)." )]
    public int? SublayerStackCountOnRootSlide { get; set; }

    [Schema.SchemaIgnore]
    public SlideBaseModel[]? SlideLayers { get; set; }

    [Schema.SchemaIgnore]
    public ThemeColorsModel? ThemeColors { get; }

    [Description( "Root slide and layer timelines with cue points (id, name, timeSeconds). Use cuePointId from cuePoints when creating OnTimelineEvent triggers; use seekCuePointId from cuePoints when creating SeekTimeline triggers. First/last cue point: order cuePoints by timeSeconds." )]
    public TimelineContextModel[]? Timelines { get; set; }

    [Description( "Playable media targets (id, name, kind, startMode). Use targetId for playMedia, pauseMedia, and stopMedia. kind audio/video = slide shape; backgroundAudio = project playlist. startMode is PlayMovie for video or AdvanceMode for audio." )]
    public MediaTargetContextModel[]? MediaTargets { get; set; }

    [Description( "Valid state names for changeShapeState on player button targets (Normal, Hidden, Disabled)." )]
    public string[]? PlayerButtonStates { get; set; }

    [Description( "Project variables (id, name, displayName, dataType, canAdjust). Match user references to displayName or name; use id for adjustVar targetId, adjustVariableData.valueVariableId, OnVariableValueChange variableChangeId, and trigger conditions." )]
    public VariableContextModel[]? Variables { get; set; }

    [Description( "Project results slides (id, name, sceneId). Use id for SubmitQuizSL, ReviewQuizSL, ResetQuizSL, and PrintQuizResultsSL targetId." )]
    public ResultsSlideContextModel[]? ResultsSlides { get; set; }

    [Description( "Interaction shapes on the root slide (id, name, typeName). Use id for submitInteraction targetId." )]
    public InteractionTargetContextModel[]? InteractionTargets { get; set; }

    [Description( "Project languages (name, displayNativeName) for Language trigger conditions. Only populated when localization is enabled and the project has 2+ languages." )]
    public LanguageContextModel[]? Languages { get; set; }

    public SlideBaseModel() { }

    public SlideBaseModel(
        ISlideBase slideBase,
        ElbeLia.AI.Chat.Context.Args.SlideBaseContextArgs? args,
        Zaldaren.Design.UI.IStorylineContext? applicationContext = null,
        bool isNestedLayerContext = false ) {
        Id = slideBase.UniqueKey;
        DisplayName = slideBase.DisplayName;
        // When RootSlide is null the slide's own key is used, so on a base slide RootSlideId
        // equals Id.
        RootSlideId = slideBase.RootSlide?.UniqueKey ?? slideBase.UniqueKey;
        IsLayer = slideBase.IsLayer;

        // Only a sub slide whose parent slide is set gets stack fields. For example, a layer at
        // Index 2 on a slide with 4 sub slides gets position 3 and count 4.
        if ( slideBase is ISubSlide layerContext && layerContext.Slide is {} rootSlide ) {
            StackPositionFromBottomAmongSublayers = layerContext.Index + 1;
            SublayerStackCountOnRootSlide = rootSlide.SubSlides.Count;
        }

        // With null args the model carries only identity and stack fields, and every optional
        // section stays null.
        if ( args == null ) {
            return;
        }

        if ( args.Size ) {
            Height = slideBase.Size.Height;
            Width = slideBase.Size.Width;
        }

        if ( args.ShapeContextArgs != null ) {
            Shapes = SlideContentBuilder.BuildShapes( slideBase, args.ShapeContextArgs );
        }

        if ( args.Timing ) {
            DurationMilliseconds = slideBase.Duration;
        }

        // The nested flag is set only by PopulateLayers, so layer entries omit these sections and
        // the top-level model carries them once.
        if ( args.Timelines && !isNestedLayerContext ) {
            Timelines = TimelineContextBuilder.Build( slideBase );
        }

        if ( args.MediaTargets && !isNestedLayerContext ) {
            MediaTargets = MediaTargetContextBuilder.Build( slideBase );
        }

        if ( args.PlayerButtonStates && !isNestedLayerContext ) {
            PlayerButtonStates = ShapeStateTriggerHelper.GetPlayerButtonStateNames();
        }

        if ( args.Variables && !isNestedLayerContext ) {
            Variables = VariableContextBuilder.Build( slideBase.Project, slideBase, args.IncludeBuiltInVariables );
        }

        if ( args.ResultsSlides && !isNestedLayerContext ) {
            ResultsSlides = ResultsSlideContextBuilder.Build( slideBase.Project );
        }

        if ( args.InteractionTargets && !isNestedLayerContext ) {
            InteractionTargets = InteractionTargetContextBuilder.Build( slideBase );
        }

        if ( args.Languages && !isNestedLayerContext ) {
            Languages = LanguageContextBuilder.Build( slideBase.Project );
        }

        if ( args.Triggers && !isNestedLayerContext ) {
            // ToArray materialises the flat trigger sequence once, so the property holds a fixed
            // snapshot.
            Triggers = TriggerFlatListBuilder.Build( slideBase ).ToArray();
        }

        if ( args.Appearance ) {
            Appearance = new AppearanceModel( slideBase.Appearance, slideBase.DrawingTheme );
        }

        if ( args.Transition ) {
            Transition = new SlideTransitionModel( slideBase.Transition );
        }

        // Question stays null, even with the flag on, unless the slide is an IStorylineSlideBase
        // whose interaction is an IInteractionBaseShape.
        if ( args.Question ) {
            if ( slideBase is IStorylineSlideBase storylineSlideBase ) {
                if ( storylineSlideBase.GetInteraction() is IInteractionBaseShape interaction ) {
                    Question = new QuestionModel( interaction );
                }
            }
        }

        if ( args.ThemeColors ) {
            ThemeColors = new ThemeColorsModel( slideBase.ThemeColors );
        }

        if ( args.MasterReferences ) {
            // A missing master or layout leaves the reference null instead of building an empty
            // one.
            MasterSlide = slideBase.MasterSlide is null ? null : new BaseLayoutReference( slideBase.MasterSlide );
            Layout = slideBase.Layout is null ? null : new BaseLayoutReference( slideBase.Layout );
        }

        // GetRootSlide resolves the root, so a layer context also lists every sibling layer of its
        // root. If the root is not an ISlide, SlideLayers stays null.
        if ( args.SlideLayers && !isNestedLayerContext ) {
            var layerRootSlide = SlideContextHelper.GetRootSlide( slideBase ) as ISlide;
            if ( layerRootSlide != null ) {
                PopulateLayers( layerRootSlide, args, applicationContext );
            }
        }
    }

    /// <summary>
    /// The sub slides are copied into a list, and any entry whose key equals the root's is dropped.
    /// The rest are sorted by Index ascending and built with the same args. The nested flag makes
    /// each layer skip project-wide sections and its own layer list, so recursion is one level
    /// deep.
    /// </summary>
    private void PopulateLayers( ISlide slide, SlideBaseContextArgs contextArgs, Zaldaren.Design.UI.IStorylineContext? applicationContext ) {
        var layers = new List<ISubSlide>();

        foreach ( var layer in slide.SubSlides ) {
            layers.Add( layer );
        }

        SlideLayers = layers
            .Where( layer => layer.UniqueKey != slide.UniqueKey )
            .OrderBy( layer => layer.Index )
            .Select( layer => new SlideBaseModel( layer, contextArgs, applicationContext, isNestedLayerContext: true ) )
            .ToArray();
    }
}
