/*
 * Event payload carrying one warning text. It is set once in the constructor, stored as given
 * (null included) and read through WarningMessage.
 */
using System;

namespace Zaldaren.Bootstrapper.Application
{
    #region Usings

    #endregion

    internal sealed class WarningMessageEventArgs : EventArgs
    {
        #region Fields

        private readonly string warningMessage;

        #endregion

        #region Constructors

        public WarningMessageEventArgs(string warningMessage) => this.warningMessage = warningMessage;

        #endregion

        #region Properties

        public string WarningMessage => warningMessage;

        #endregion
    }
}
