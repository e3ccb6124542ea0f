namespace ValnoNo
{
    internal sealed partial class IFBLogEvents_EventProvider
    {
        /// <summary>
        /// Detaches every sink still advised and releases the connection point, leaving the provider
        /// as it was before the first add.
        /// </summary>
        private void Cleanup()
        {
            lock (this)
            {
                if (m_ConnectionPoint != null)
                {
                    foreach (IFBLogEvents_SinkHelper tmp in m_aEventSinkHelpers)
                    {
                        m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
        }
    }
}
