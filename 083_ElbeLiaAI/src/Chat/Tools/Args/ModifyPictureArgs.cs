/*
 * Argument model for a tool call that edits a picture on a slide. Only SlideId is required when
 * deserializing, so an omitted PictureProperties, Description or Title stays null. The Description
 * text tells the caller how to fill the change summary shown alongside the edit.
 */
namespace ElbeLia.AI.Chat.Tools.Args;

using System.ComponentModel;
using System.Text.Json.Serialization;
using ElbeLia.AI.Chat.ProjectModel;

internal class ModifyPictureArgs
{
    [JsonRequired]
    [Description("The ID of the slide to update the picture on")]
    public string SlideId { get; set; }

    /// <summary>
    /// Null when the caller omits it, since only SlideId is required.
    /// </summary>
    [Description("The properties of the picture to modify. All picture properties should be within this model")]
    public PictureModel PictureProperties { get; set; }

    [Description("A detailed description of the changes made to the picture. Use format: 'Property changed from X to Y' (e.g., 'Brightness changed from Normal to Lighter20\\nOpacity changed from 100% to 75%'). Each change on a separate line. Keep wording minimal.")]
    public string Description { get; set; }

    [Description("Format: '{Property Name} changed' (e.g., 'Brightness changed', 'Opacity changed') or 'Multiple properties changed' for multiple changes.")]
    public string Title { get; set; }
}
