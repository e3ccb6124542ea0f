/*
 * Copies a pattern fill's pattern type code and its back and fore theme colours, which are
 * resolved against the slide.
 */
using System;
namespace Zaldaren.QuizmakerImport.Model;

[Serializable]
public sealed class PatternFill : ImportBase
{
    public PatternFill(object patternFill, object slide)
    {
        this.PatternType = GetProperty<int>(patternFill, "PatternType");
        this.BackColor = new ThemeColor(GetProperty<object>(patternFill, "BackColor"), slide);
        this.ForeColor = new ThemeColor(GetProperty<object>(patternFill, "ForeColor"), slide);
    }

    public int PatternType { get; private set; }
    public ThemeColor BackColor { get; private set; }
    public ThemeColor ForeColor { get; private set; }
}
