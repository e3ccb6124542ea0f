namespace Zaldaren.Ribbon;

/// <summary>Handles <see cref="CustomizePopupEventArgs"/> events.</summary>
public delegate void CustomizePopupEventHandler(object sender, CustomizePopupEventArgs e);
