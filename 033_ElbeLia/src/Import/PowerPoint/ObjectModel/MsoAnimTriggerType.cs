namespace ElbeLia.Import.PowerPoint.ObjectModel
{
    /// <summary>
    /// Specifies how an effect is triggered in a series of animation effects.
    /// </summary>
    public enum MsoAnimTriggerType
    {
        /// <summary>
        /// More than one MsoAnimTriggerTime is requested on the animation effect.
        /// </summary>
        msoAnimTriggerMixed = -1, 
        /// <summary>
        /// No animation-triggering effect.
        /// </summary>
        msoAnimTriggerNone = 0, 
        /// <summary>
        /// The animation effect is triggered by a mouse-button click.
        /// </summary>
        msoAnimTriggerOnPageClick = 1, 
        /// <summary>
        /// The animation effect occurs at the same time as the preceding effect in the series.
        /// </summary>
        msoAnimTriggerWithPrevious = 2, 
        /// <summary>
        /// The animation effect occurs immediately after the preceding effect in the series.
        /// </summary>
        msoAnimTriggerAfterPrevious = 3,
        /// <summary>
        /// The animation effect is triggered by a click on the shape to which the effect has been added
        /// </summary>
        msoAnimTriggerOnShapeClick = 4 
    }
}
