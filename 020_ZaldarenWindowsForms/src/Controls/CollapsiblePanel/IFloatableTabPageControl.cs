namespace Zaldaren.Windows.Forms.Controls.CollapsiblePanel
{
    /// <summary>
    /// Interface for a floatable tab page
    /// </summary>
    public interface IFloatableTabPageControl
    {
        /// <summary>
        /// Notifies the floatable tab page that it is collapsed
        /// </summary>
        /// <param name="collapsed">if set to <c>true</c> [collapsed].</param>
        void NotifyCollapsedChanged(bool collapsed);

        /// <summary>
        /// Notifies the floatable tab page that it is floating
        /// </summary>
        /// <param name="floating">if set to <c>true</c> [floating].</param>
        void NotifyFloatingChanged(bool floating);
    }
}
