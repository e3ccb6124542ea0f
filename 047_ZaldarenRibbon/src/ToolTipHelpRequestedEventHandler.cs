namespace Zaldaren.Ribbon;

/// <summary>Handles <see cref="ToolTipHelpRequestEventArgs"/> events.</summary>
public delegate void ToolTipHelpRequestedEventHandler(object sender, ToolTipHelpRequestEventArgs e);
