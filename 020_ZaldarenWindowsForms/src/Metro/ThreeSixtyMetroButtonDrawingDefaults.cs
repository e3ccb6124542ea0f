namespace Zaldaren.Windows.Forms.Metro
{
    /// <summary>
    /// Metro button drawing defaults used by the ThreeSixty desktop application.
    /// </summary>
    public class ThreeSixtyMetroButtonDrawingDefaults : IMetroButtonDrawingDefaults
    {
        /// <summary>
        /// The border is 1 pixel whether the button is focused or not, drawn by the standard
        /// routine.
        /// </summary>
        public int FocusedBorderWidth => 1;
        public int NormalBorderWidth => 1;
        public bool CustomBorderDrawing => false;
    }
}
