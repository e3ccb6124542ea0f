using Zaldaren.Design;

namespace ElbeLia.Import.Engage;

/// <summary>
/// Interface defining all the public and private members for interfacing with Engage
/// with a remoting interface in mind
/// </summary>
internal interface IEngageAutomationResultProperties : IFontSource
{
    /// <summary>
    /// Gets the thumb path.
    /// </summary>
    /// <value>The thumb path.</value>
    string ThumbPath { get; }

    /// <summary>
    /// Gets the fonts in use.
    /// </summary>
    /// <value>The fonts in use.</value>
    string[] FontsInUse { get; }

    /// <summary>
    /// Determines is the presentation mode is set to None.
    /// </summary>
    /// <value><c>true</c> if [is presentation mode none]; otherwise, <c>false</c>.</value>
    bool IsPresentationModeNone { get; }
}
