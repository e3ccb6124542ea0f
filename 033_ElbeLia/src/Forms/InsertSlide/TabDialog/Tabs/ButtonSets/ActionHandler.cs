namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.ButtonSets;

/// <summary>
/// Defines the delegate for buttons click actions.
/// </summary>
/// <param name="sender">The sender.</param>
/// <param name="args">The <see cref="ActionEventArgs"/> instance containing the event data.</param>
public delegate void ActionHandler(object sender, ActionEventArgs args);
