/*
 * One player properties tab that exposes its UserControl and its load, save, revert and disconnect
 * steps, with events for the start and end of name editing.
 */
using System;
using Zaldaren.Model.Player;
using System.Windows.Forms;

namespace Zaldaren.Design.UI.PlayerProperties;

public interface IBasePlayerPropertiesTab
{
    UserControl UserControl { get; }
    void SaveData();
    void LoadData();
    void Disconnect();
    void RevertChanges();
    event EventHandler StartEditingName;
    event EventHandler EndEditingName;
    string ActiveTabString { get; }
}
