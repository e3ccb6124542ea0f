namespace Zaldaren.Drawing.Imaging
{
    /// <summary>
    /// Unknown is 0, so an unset value reads as Unknown.
    /// </summary>
    public enum CloneReason
    {
        Unknown = 0, // Not sure why the layer was cloned (the default)
        CopyOperation,
        Copy,
        Move,
        PasteFromClipboard
    }
}
