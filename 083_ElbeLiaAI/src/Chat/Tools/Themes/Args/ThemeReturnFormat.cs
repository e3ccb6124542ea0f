/*
 * How much theme detail a theme tool returns: full, summary, or names only.
 */
namespace ElbeLia.AI.Chat.Tools.Themes.Args;

public enum ThemeReturnFormat
{
   FullDetails,

   Summary,

   NameOnly,
}
