/*
 * Experimental chat feature switch: enabled flag, change event, toggle and selected agency name.
 */
using System;
namespace ElbeLia.AI.Chat.UI.Data;

public interface IAiChatExperimentalFeaturesEnabledState
{
   event EventHandler EnabledStateChanged;
   bool IsEnabled { get; }
   string SelectedAgencyName { get; }
   void ToggleState();
}
