namespace VidGrab
{
    /// <summary>
    /// To specify horizontal alignment options
    /// </summary>
    public enum TTextAlign
    {
        /// <summary>
        /// Horizontal alignment 'center'
        /// </summary>
        ta_Center,				
        /// <summary>
        /// Horizontal alignment 'right justified'
        /// </summary>
        ta_RightJustify,		
        /// <summary>
        /// Horizontal alignment 'left justified'
        /// </summary>
        ta_LeftJustify	
    }
}
