/*
 * Holds the arguments of a course navigation request as read from JSON: Target picks the kind of
 * navigation, and the id and tab properties matter only for certain targets.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Navigation.Args;

internal sealed class CourseNavigationToolArgs
{
    /// <summary>
    /// With JsonRequired, System.Text.Json fails deserialization when target is missing, rather
    /// than leaving the enum at its zero value.
    /// </summary>
    [JsonRequired]
    [Description("CamelCase enum: scene | slide | storyView | masterView. scene: open a scene (first slide by default, or slideId when a specific slide in that scene is requested). slide: open a slide in slide view. storyView: switch to Story view only. masterView: switch to slide master view (optionally open a specific master via masterId or a layout via layoutId).")]
    public CourseNavigationTarget Target { get; init; }

    /// <summary>
    /// Null when omitted. Only the description ties this to target=scene; nothing in this type
    /// checks that.
    /// </summary>
    [Description("Required when target is scene. Resolved scene id from project context.")]
    public string SceneId { get; init; }

    [Description("Required when target is slide. When target is scene, optional: resolved slide id for a specific slide within that scene; omit to open the first slide in the scene.")]
    public string SlideId { get; init; }

    [Description("Optional when target is masterView: resolved content master slide id to open in slide master view. Omit (with layoutId) to switch to slide master view without selecting a specific master.")]
    public string MasterId { get; init; }

    /// <summary>
    /// The precedence over MasterId is stated only in the description; this type does not apply it.
    /// </summary>
    [Description("Optional when target is masterView: resolved layout id to open in slide master view. Takes precedence over masterId when both are supplied.")]
    public string LayoutId { get; init; }

    /// <summary>
    /// A bool left out of the JSON stays false, which matches the stated default.
    /// </summary>
    [Description("Optional. Default false. Set true only when the user explicitly asks to open the slide or scene in a new/separate/another tab. Applies to target=slide or target=scene when already in slide view, or in slide master view that was entered from a slide tab. Ignored for storyView/masterView navigation targets and when master view was entered from Story view.")]
    public bool OpenInNewTab { get; init; }
}
