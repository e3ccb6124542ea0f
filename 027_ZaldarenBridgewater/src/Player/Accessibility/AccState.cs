namespace Zaldaren.Bridgewater.Player.Accessibility
{
    /// <summary>
    /// The values of the bits of an object's accessibility state (bwObjectData.AccState), to be
    /// combined by OR; the same bits as <see cref="bwAccState"/> names by position.
    /// </summary>
    public static class AccState
    {
        public const int Disabled = 1 << (int)bwAccState.Disabled;
        public const int MouseDown = 1 << (int)bwAccState.Pressed;
        public const int MouseOver = 1 << (int)bwAccState.Hover;
    }
}
