namespace Zaldaren.Ribbon;

/// <summary>Handles <see cref="DocumentInformationEventArgs"/> events.</summary>
public delegate void DocumentInformationEventHandler(object sender, DocumentInformationEventArgs e);
