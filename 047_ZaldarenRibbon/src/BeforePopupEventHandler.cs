namespace Zaldaren.Ribbon;

/// <summary>Handles <see cref="BeforePopupEventArgs"/> events.</summary>
public delegate void BeforePopupEventHandler(object sender, BeforePopupEventArgs e);
