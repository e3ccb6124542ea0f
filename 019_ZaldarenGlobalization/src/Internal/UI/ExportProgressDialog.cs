using Zaldaren.Threading;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Globalization.Internal.UI
{
    /// <summary>
    /// The progress dialog shown while a translation export runs; the export's major and minor
    /// ticks become the bar's percentage through a <see cref="TickHelper"/>.
    /// </summary>
    internal sealed class ExportProgressDialog : ProgressDialog, ITickableProgress
    {
        private readonly TickHelper tickHelper;

        public ExportProgressDialog()
        {
            tickHelper = new TickHelper(this);
        }

        public int MajorTickThreshold
        {
            get => tickHelper.MajorTickThreshold;
            set => tickHelper.MajorTickThreshold = value;
        }

        public int MinorTickThreshold
        {
            get => tickHelper.MinorTickThreshold;
            set => tickHelper.MinorTickThreshold = value;
        }

        public void MinorTick() => tickHelper.MinorTick();

        public void MajorTick() => tickHelper.MajorTick();
    }
}
