using System.IO;

namespace Zaldaren.IO
{
    /// <summary>
    /// A memory stream that reports every change of its buffer's size to the factory that made it,
    /// and hands the whole buffer back when disposed.
    /// </summary>
    internal sealed class TrackingMemoryStream : MemoryStream
    {
        private readonly ITrackingMemoryStreamFactory factory;
        private int reportedCapacity;

        internal TrackingMemoryStream(ITrackingMemoryStreamFactory factory, int capacity = 0)
            : base(capacity)
        {
            this.factory = factory;
            ReportCapacity();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            base.Write(buffer, offset, count);
            ReportCapacity();
        }

        public override void WriteByte(byte value)
        {
            base.WriteByte(value);
            ReportCapacity();
        }

        public override void SetLength(long value)
        {
            base.SetLength(value);
            ReportCapacity();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && reportedCapacity != 0)
            {
                factory.ReportMemoryUsageDelta(-reportedCapacity);
                reportedCapacity = 0;
            }

            base.Dispose(disposing);
        }

        private void ReportCapacity()
        {
            int delta = Capacity - reportedCapacity;
            if (delta != 0)
            {
                reportedCapacity = Capacity;
                factory.ReportMemoryUsageDelta(delta);
            }
        }
    }
}
