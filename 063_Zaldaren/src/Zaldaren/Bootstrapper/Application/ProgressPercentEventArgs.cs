/*
 * Event payload carrying a progress value as an integer percent. It is set once in the
 * constructor, stored without any range check and read through ProgressPercent.
 */
using System;

namespace Zaldaren.Bootstrapper.Application
{
    #region Usings

    #endregion

    internal sealed class ProgressPercentEventArgs : EventArgs
    {
        #region Fields

        private readonly int progressPercent;

        #endregion

        #region Constructors

        public ProgressPercentEventArgs(int progressPercent) => this.progressPercent = progressPercent;

        #endregion

        #region Properties

        public int ProgressPercent => progressPercent;

        #endregion
    }
}
