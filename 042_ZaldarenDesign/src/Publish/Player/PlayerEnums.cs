/*
 * Choices for answer submission and browser size; BrowserSize carries a localizable description.
 */
using Zaldaren.Attributes;

namespace Zaldaren.Design.Publish.Player;

public enum AnswerSubmission
{
    OneAtATime,
    AllAtOnce
}

[LocalizableDescription(typeof(BrowserSizeInfo))]
public enum BrowserSize
{
    Optimal,
    Fill
}
