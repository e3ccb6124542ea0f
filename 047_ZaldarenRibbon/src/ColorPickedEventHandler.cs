namespace Zaldaren.Ribbon;

/// <summary>Handles <see cref="ColorPickedEventArgs"/> events.</summary>
public delegate void ColorPickedEventHandler(object sender, ColorPickedEventArgs e);
