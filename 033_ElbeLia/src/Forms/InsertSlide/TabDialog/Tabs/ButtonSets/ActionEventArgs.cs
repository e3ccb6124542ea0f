using System;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.ButtonSets;

/// <summary>
/// The event data of an ActionHandler: the click of one of a button set's buttons. It carries no
/// values of its own.
/// </summary>
public class ActionEventArgs : EventArgs
{
}
