/*
 * Holds the area edit agent's answer for one edit as a record. The Description text on each
 * constructor parameter tells the model what that field means. ChooseMarker combines these fields
 * with the request's kind to pick the mark drawn on the preview. ImageLiveEditPromptWriter reads
 * this record back from the agent and also passes ChooseMarker's choice on to the review agent.
 * The JsonPropertyOrder values -2 and -1 put UsesMask and then IsUnmistakable ahead of every other
 * property, since the others keep the default order of 0, so those two come first when the record
 * is serialized.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Models;

/// <summary>The instruction and what to do with the mask for an added-area edit, as the area edit agent
/// writes them from the author's words, the kind, and the pictures.</summary>
[Description("An instruction for changing an area of an image, and what to do with the mask around the area.")]
internal sealed record ImageAreaEditPlan(
    [property: Description(
        "The instruction for the image editing model, in English. Refer to the area as \"the masked area\" when usesMask is true, and as \"the outlined area\" when it is false; when it is false and the edit changes words already written, write only the sentence replacing them; when isUnmistakable is true, name the thing it changes and never refer to an area.")]
    string Instruction,
    [property: Description(
        "True only when the words ask for nothing but a new color, shade, or tint for what the area covers, such as \"make it red\" or \"change this flower to blue\", so its shape, size, and every detail stay exactly as they are. False for anything else, even when a color is mentioned, such as \"add a red hat\".")]
    bool ColorOnly = false,
    [property: Description(
        "How sharp what the edit adds or changes should be: \"sharp\" when it belongs with what is in focus where it goes, such as a hat on a person in focus; \"blurred\" when it belongs with what is out of focus there, such as a bee on a blurred flower in the foreground, or anything added to a blurred background; \"either\" when everything there is equally sharp.")]
    string? Focus = null,
    [property: Description(
        "For a change edit, true when it puts in or changes one thing that stands on its own, such as adding a bee, a hat, or a sign, or turning a dog into a cat, so only that thing is taken from the result. False when it reworks the area as a whole, such as fixing, retouching, straightening, or cleaning it up, removing something, changing a surface, a wall, the sky, or the light, or changing a person or animal already there, such as their gaze, expression, or pose. False too when it restyles something already there all over, such as its pattern, texture, material, or finish, or what someone is wearing, such as making a jacket plaid.")]
    bool IsOneThing = false,
    [property: Description(
        "True when the edit changes, replaces, or adds to words already written in the picture and the author's words ask for no new look for them, so the image editing model is told to match the original text's look. False for anything else, including new words where there were none.")]
    bool ChangesText = false,
    [property: Description(
        "True when the masked area holds words or numbers the edit isn't about that will still show around what it adds or changes, such as the writing on a screen behind a bear added in front of it, so the image editing model is told to keep them letter for letter. False when there are none, or the edit covers or changes them all.")]
    bool KeepsText = false,
    [property: Description(
        "True when the edit has to match, mirror, or line up with something in the whole picture that the first image, the part, leaves out or cuts off, such as \"like the other arm\" when her other arm is outside the part, so the image editing model gets the whole picture instead of the part. False when all the edit has to fit is in the part.")]
    bool NeedsWholePicture = false,
    [property: Description(
        "For a change edit, true when what the area covers has to move, bend, turn, or grow past the area, such as \"put her hand on her hip\" when the area covers her hanging arm, whose elbow swings out past it, \"make him raise his arm\", or \"make the tail longer\", so the image editing model may draw past the masked area. False when the edit stays in the area, which is most edits.")]
    bool ReachesPastArea = false,
    [property: Description(
        "True when what the edit makes should fill the area or stay inside it, such as a banner added across it, a wall, the sky, or the light changed, a new color for what it covers, or anything the author put or moved in, so the image editing model gets the mask. Always true for every fill, add, and fit edit. False when a change edit removes things, turns something already there into something else, such as the picture on a canvas into a forest, or changes words already written, which the model would grow to fill the mask: it gets the picture with a red line around the area instead, or for words, the picture alone.")]
    [property: JsonPropertyOrder(-2)]
    bool UsesMask = true,
    [property: Description(
        "True when usesMask is false and the edit changes one thing already there that the instruction can name so nothing else in the whole picture could be taken for it, such as \"the television\" in a room with one television, or \"the painting of a forest\" when it is the only painting, and the edit changes it rather than removing it. The image editing model then gets the picture alone, with no line around the area that it could grow the thing to fill. False when the edit removes anything, when something else in the picture is like what it changes, such as one of several chairs or desks, or when usesMask is true.")]
    [property: JsonPropertyOrder(-1)]
    bool IsUnmistakable = false,
    [property: Description(
        "True when the words ask for some of the picture to become transparent, so the image editing model is asked for a picture with transparency. False for anything else, including a picture already transparent somewhere whose transparency only stays as it is.")]
    bool MakesTransparent = false)
{
    /// <summary>Chooses the mark to draw on the preview that the image editing model is given.</summary>
    public ImageAreaMarker ChooseMarker(ImageAreaEditRequest request)
    {
        // The mask is checked first because it wins whenever any of these three holds. A Fill edit
        // always gets it. A Change edit that reaches past the area gets it even when UsesMask is
        // false or IsUnmistakable is true. Example: kind Change, UsesMask false, ReachesPastArea
        // true and IsUnmistakable true gives Mask.
        if (UsesMask || request.Kind == ImageAreaEditKind.Fill || (request.Kind == ImageAreaEditKind.Change && ReachesPastArea))
        {
            // The model is given the mask, so it may fill the area or draw past it.
            return ImageAreaMarker.Mask;
        }

        // Only reached when UsesMask is false and the kind is not Fill. A Change edit gets no mark
        // when it rewrites text without being colour-only, or when the thing it changes can be
        // named without doubt. Example: ChangesText true with ColorOnly false gives None, but
        // ChangesText true with ColorOnly true falls through to Outline.
        if (request.Kind == ImageAreaEditKind.Change && ((ChangesText && !ColorOnly) || IsUnmistakable))
        {
            // With no mark there is no line around the area that the model could grow the changed
            // thing to fill.
            return ImageAreaMarker.None;
        }

        // Every remaining case gets the outline drawn around the area. That includes any kind
        // other than Fill and Change when UsesMask is false.
        return ImageAreaMarker.Outline;
    }
}
