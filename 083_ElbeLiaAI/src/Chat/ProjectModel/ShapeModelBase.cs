/*
 * Builds a snapshot of a slide shape for a chat agent's context, copying values from an IShape
 * into nullable properties. Identity values (id, names, type, parent, selection) are always
 * copied. Each other group (bounds, appearance, timing, triggers, animations, text, effects,
 * states, animation targets) is filled only when its ShapeContextArgs flag is set. Alt text is
 * shortened according to the current agent's limit, which is found through an IAgencyManager
 * fetched from the Autofac container on first use.
 */
using Zaldaren.DataModel.Design.Shapes;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Text.Json.Serialization;
using Zaldaren.Drawing.Imaging;
using ElbeLia.AI.Chat.ProjectModel.Triggers;
using Zaldaren.Collections;
using Zaldaren.Timeline.Model;
using Autofac;
using Serilog;
using Zaldaren.Design;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.Context.Args;

namespace ElbeLia.AI.Chat.ProjectModel;

/// <summary>
/// These attributes register the two subclasses with System.Text.Json, so an instance held as
/// ShapeModelBase is serialized with its derived type's properties.
/// </summary>
[JsonDerivedType(typeof(ShapeModel))]
[JsonDerivedType(typeof(PictureModel))]
internal abstract class ShapeModelBase
{
    /// <summary>
    /// Backing field for the AgencyManager property; it stays null until the first lookup, and
    /// later lookups reuse it.
    /// </summary>
    private IAgencyManager? agencyManager;

    /// <summary>
    /// Leaves every property at its default, so the base NothingSet check is true for an instance
    /// built only through this constructor.
    /// </summary>
    protected ShapeModelBase()
    {
    }

    [Description("The id of the shape. ALWAYS include this when updating an existing shape's properties or triggers. This should only be null when creating a new shape")]
    public string? Id { get; init; }

    [Description("Whether the shape is currently selected on the slide")]
    public bool? Selected { get; init; }

    /// <summary>
    /// Unlike Type and ParentId, which are set only in the constructor, the protected setter lets
    /// derived classes replace the shape's display name.
    /// </summary>
    [SchemaIgnore]
    public string? DisplayName { get; protected set; }

    [SchemaIgnore]
    public string? Type { get; private set; }

    [SchemaIgnore]
    public string? ParentId { get; private set; }

    [Description("The display name of the shape, as shown on the timeline in Storyline")]
    public string? TypeName { get; init; }

    [Description("The Z Index of the shape. 0 is the back of the Z order")]
    public int? ZIndex { get; init; }

    [Description("The x position of the shape in pixels, relative to the slide")]
    public float? X { get; init; }

    [Description("The y position of the shape in pixels, relative to the slide")]
    public float? Y { get; init; }

    [Description("The width of the shape in pixels")]
    public float? Width { get; init; }

    [Description("The height of the shape in pixels")]
    public float? Height { get; init; }

    [Description("The rotation of the shape in degrees, clockwise from the top (0 degrees)")]
    public float? Rotation { get; init; }

    [Description("The alt text for this shape")]
    public string? AltText { get; init; }

    [Description("The start time of the shape in milliseconds, relative to the start of the slide")]
    public float? StartTimeMilliseconds { get; init; }

    [Description("The duration the shape is displayed in milliseconds. If the shape should disappear after a certain duration, set ShowUntilEnd and AlwaysShow to false when this is set.")]
    public float? DurationMilliseconds { get; init; }

    [Description("Whether the shape shows until the end of the slide (true) or only during its duration (false)")]
    public bool? ShowUntilEnd { get; init; }

    [Description("Whether the shape is always shown, regardless of its duration")]
    public bool? AlwaysShow { get; init; }

    public AppearanceModel? Appearance { get; init; }

    [SchemaIgnore]
    public bool? SupportsEntranceAnimation { get; init; }

    public AnimationModel? EntranceAnimation { get; init; }

    [SchemaIgnore]
    public bool SupportsEnterByParagraph { get; init; }

    [SchemaIgnore]
    public bool EntersByParagraph { get; init; }

    [SchemaIgnore]
    public bool? SupportsExitAnimation { get; init; }

    public AnimationModel? ExitAnimation { get; init; }

    [SchemaIgnore]
    public bool SupportsExitByParagraph { get; init; }

    [SchemaIgnore]
    public bool ExitsByParagraph { get; init; }

    [SchemaIgnore]
    public bool? SupportsEmphasisAnimations { get; init; }

    public EmphasisAnimationModel[]? EmphasisAnimations { get; init; }

    [SchemaIgnore]
    public bool? SupportsMotionPathAnimations { get; init; }

    public TriggerModel[]? Triggers { get; init; }

    public RoundedCornersModel? RoundedCorners { get; init; }

    [Description("When included in context: set to this shape's id when the shape has ribbon shape effects (shadow, reflection, glow, or soft edges). " +
                 "To duplicate those effects onto another shape via jq, set effectSource to this id.")]
    public string? EffectSource { get; init; }

    /// <summary>
    /// True only when every listed property is null, which is the case after the constructor runs
    /// with null args. Id, Selected, TypeName, ZIndex, States and the non-nullable paragraph flags
    /// are not checked, so a model with just an id and a z-index still counts as nothing set.
    /// JsonIgnore keeps this value out of serialized output.
    /// </summary>
    [SchemaIgnore]
    [JsonIgnore]
    public virtual bool NothingSet =>
        this is { X: null, Y: null, Width: null, Height: null, Rotation: null, StartTimeMilliseconds: null, DurationMilliseconds: null, ShowUntilEnd: null, AlwaysShow: null, AltText: null, Appearance: null, RoundedCorners: null, Triggers: null, EmphasisAnimations: null, EntranceAnimation: null, ExitAnimation: null, SupportsEmphasisAnimations: null, SupportsEntranceAnimation: null, SupportsExitAnimation: null, SupportsMotionPathAnimations: null, EffectSource: null, AnimationTargets: null };

    [Description("Valid state names for changeShapeState on this shape. Omitted when the shape does not support states.")]
    public string[]? States { get; init; }

    [Description("Valid OnAnimationComplete animation targets for this shape (entrance, exit, emphasis, motion path). Omitted when the shape has no animations.")]
    public AnimationTargetModel[]? AnimationTargets { get; init; }

    /// <summary>
    /// False when there is no current agent or its flag is not exactly true.
    /// </summary>
    private bool LimitText => AgencyManager?.CurrentAgent?.LimitTextInContext == true;

    /// <summary>
    /// Falls back to 0 when there is no current agent or it has no limit.
    /// </summary>
    private int TextLimit => AgencyManager?.CurrentAgent?.TextLimitInContext ?? 0;

    /// <summary>
    /// The manager is resolved from the global container on first access, so the container must be
    /// built before any truncation happens; Autofac's Resolve throws if IAgencyManager is not
    /// registered.
    /// </summary>
    private IAgencyManager AgencyManager => agencyManager ??= Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<IAgencyManager>();

    protected ShapeModelBase(IShape shape, ShapeContextArgs? args, bool? selected = null)
    {
        Id = shape.UniqueKey;
        TypeName = shape.TypeName;
        DisplayName = shape.DisplayName;
        Type = shape.GetType().Name;
        ParentId = shape.Parent?.UniqueKey;
        Selected = selected;

        // With no args, only the identity values and the selection above are set.
        if (args is null)
        {
            return;
        }

        if (args.Bounds)
        {
            // Position and size come from the normalized location rectangle and rotation from the
            // normalized angle; ZIndex is copied only under this flag as well.
            RectangleF bounds = shape.Location.NormalizeRectangle();
            X = bounds.X;
            Y = bounds.Y;
            Width = bounds.Width;
            Height = bounds.Height;
            Rotation = shape.Rotation.NormalizeAngle();
            ZIndex = shape.Index;
        }

        if (args.Appearance)
        {
            // Appearance is read together with the shape's drawing theme; RoundedCorners stays
            // null for shapes that do not support them.
            Appearance = new AppearanceModel(shape.Appearance, shape.DrawingTheme);
            if (shape.SupportsRoundedCorners)
            {
                RoundedCorners = new RoundedCornersModel(shape.RoundedCorners);
            }
        }

        if (args.Timing)
        {
            // The shape's start time and duration are cast to float, so very large values lose
            // precision.
            StartTimeMilliseconds = (float)shape.StartTime;
            DurationMilliseconds = (float)shape.Duration;
            ShowUntilEnd = shape.ShowUntilEnd;
            AlwaysShow = shape.AlwaysShow;
        }

        if (args.Triggers)
        {
            // Each trigger is converted with the owning slide passed along; a shape with no
            // triggers gives an empty array, not null.
            Triggers = shape.Triggers.Select(trigger => new TriggerModel(trigger, shape.Slide)).ToArray();
        }

        if (args.Animations)
        {
            SupportsEntranceAnimation = shape.SupportsEntranceAnimation;
            // An entrance model is created only when the shape both supports and has an entrance
            // animation. The same Animations object feeds the exit model below, and the bool
            // argument selects entrance (true) or exit (false).
            EntranceAnimation = shape is { SupportsEntranceAnimation: true, HasEntranceAnimation: true }
                ? new AnimationModel(shape.Animations, true)
                : null;
            SupportsEnterByParagraph = shape.SupportsEntranceAnimationByFirstLevel;
            EntersByParagraph = shape.EntersByFirstLevel;
            SupportsExitAnimation = shape.SupportsExitAnimation;
            ExitAnimation = shape is { SupportsExitAnimation: true, HasExitAnimation: true }
                ? new AnimationModel(shape.Animations, false)
                : null;
            SupportsExitByParagraph = shape.SupportsExitAnimationByFirstLevel;
            ExitsByParagraph = shape.ExitsByFirstLevel;
            SupportsEmphasisAnimations = shape.SupportsEmphasisAnimation;
            // When emphasis is supported, the array is always built, possibly empty; it is null
            // only for shapes without emphasis support.
            EmphasisAnimations = shape.SupportsEmphasisAnimation
                ? shape.Animations.EmphasisAnimations.Select(emphasisAnimation => new EmphasisAnimationModel(emphasisAnimation)).ToArray()
                : null;
            SupportsMotionPathAnimations = shape.SupportsMotionPathAnimation;
        }

        if (args.Text)
        {
            AltText = Truncate(shape.AltText);
        }

        if (args.ShapeEffects)
        {
            // A shape with effects names itself, so its id can be copied into another shape's
            // EffectSource to duplicate the effects.
            EffectSource = shape.Appearance.HasEffects ? shape.UniqueKey : null;
        }

        if (args.States)
        {
            States = ShapeStateTriggerHelper.GetStateNames(shape);
        }

        if (args.AnimationTargets)
        {
            AnimationTargets = AnimationCompleteTriggerHelper.GetAnimationTargets(shape);
        }
    }

    /// <summary>
    /// Returns text unchanged when limiting is off, the text is null or empty, or it is shorter
    /// than the limit; otherwise it keeps the first TextLimit characters. With a limit of 100, a
    /// 250-character string becomes its first 100 characters, and a string of exactly 100 passes
    /// through the slice unchanged. With limiting on and a limit of 0, any non-empty text becomes
    /// an empty string.
    /// </summary>
    protected string? Truncate(string? text)
    {
        if (!LimitText || string.IsNullOrEmpty(text) || text.Length < TextLimit)
        {
            return text;
        }

        return text[..TextLimit];
    }
}
