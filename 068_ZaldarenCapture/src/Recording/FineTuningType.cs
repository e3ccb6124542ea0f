/*
 * Kinds of fine-tuning: none, screenshot or movie, with None as the default zero value.
 */
namespace Zaldaren.Capture.Recording;

public enum FineTuningType
{
    None,
    Screenshot,
    Movie
}
