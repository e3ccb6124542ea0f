/*
 * Defines a fixed-text block that always renders its text in italics.
 */
namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

internal sealed class OptionBlock(string text) : TextBlock(text, FontStyle.Italic);
