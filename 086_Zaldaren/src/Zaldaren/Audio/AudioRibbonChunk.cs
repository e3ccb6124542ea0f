using System.ComponentModel;
using System.Drawing;

using Zaldaren.Drawing;
using Zaldaren.Ribbon;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Audio
{
	using DrawingRectangle = Rectangle;

    /// <summary>
    /// Chunk used to host in <see cref="CustomRibbon"/> in this project.
    /// </summary>
    [ToolboxItem(false)]
    public sealed class AudioRibbonChunk : Zaldaren.Windows.Forms.Ribbon.RibbonChunk
    {
        #region Overrides

        /// <summary>
        /// If the base hot-state change throws, the chunk is redrawn instead, so the error is not
        /// propagated.
        /// </summary>
        protected override void OnHotChanged(HotStateChangeType changeType)
        {
            try
            {
                base.OnHotChanged(changeType);
            }
            catch
            {
                //invalidate the chunk to make sure it shows drawing correctly
                this.InvalidateDrawing();
            }
        }

        #endregion

        public AudioRibbonChunk()
        {
            // Uses the theme's default font instead of one inherited from the parent.
            this.Font = (Font)MetroTheme.DefaultFont;
        }
    }
}
