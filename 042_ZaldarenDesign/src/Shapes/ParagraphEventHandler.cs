/*
 * Delegate for paragraph events, taking a sender and ParagraphEventArgs.
 */
namespace Zaldaren.Design.Shapes;

public delegate void ParagraphEventHandler(
    object sender,
    ParagraphEventArgs e);
