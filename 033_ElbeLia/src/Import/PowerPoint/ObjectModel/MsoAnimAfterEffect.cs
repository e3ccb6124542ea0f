namespace ElbeLia.Import.PowerPoint.ObjectModel
{
    /// <summary>
    /// Specifies what happens to an object after it is animated.
    /// </summary>
    public enum MsoAnimAfterEffect
    {
        /// <summary>
        /// More than one action is requested on the object.
        /// </summary>
        msoAnimAfterEffectMixed = -1,
        /// <summary>
        /// The object is not reformatted after its animation.
        /// </summary>
        msoAnimAfterEffectNone = 0, 
        /// <summary>
        /// The object’s color is dimmed after its animation.
        /// </summary>
        msoAnimAfterEffectDim = 1, 
        /// <summary>
        /// The object is hidden after its animation.
        /// </summary>
        msoAnimAfterEffectHide = 2,
        /// <summary>
        /// The object is hidden after the next left-click.
        /// </summary>
        msoAnimAfterEffectHideOnNextClick = 3
    }
}
