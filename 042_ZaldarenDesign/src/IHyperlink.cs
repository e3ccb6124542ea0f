/*
 * Hyperlink contract with an enabled state and a trigger Guid, able to clear itself, open a link
 * string and build a clipboard IDataObject from text and a trigger.
 */
using Zaldaren.Design.Triggers;
using Zaldaren.Runtime.Serialization;
using System.Windows.Forms;
using System;

namespace Zaldaren.Design;

public interface IHyperlink : IXElementCreator
{
    #region properties
    bool SupportsText { get; }

    bool Enabled { get; set; }

    Guid TriggerGuid { get; set; }
    #endregion

    #region methods
    void Clear();

    void Open(string link);

    IDataObject CopyToClipboard(string text, ITriggerBase trigger);
    #endregion
}
