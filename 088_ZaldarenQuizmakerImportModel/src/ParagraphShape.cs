/*
 * Holds a paragraph's start and end values, its show times and its visibility flags. GetParagraphs
 * turns a text box's Paragraphs collection into a list of these objects.
 */
using System.Collections;
using System;
using System.Collections.Generic;

namespace Zaldaren.QuizmakerImport.Model;

[Serializable]
public sealed class ParagraphShape : ImportBase
{
    public bool AlwaysShow { get; private set; }

    public int EndTime { get; private set; }

    public bool ShowUntilEnd { get; private set; }

    public int StartTime { get; private set; }

    public int Start { get; private set; }

    public int End { get; private set; }

    /// <summary>
    /// A null paragraph leaves every value at zero or false instead of throwing.
    /// </summary>
    public ParagraphShape(object paragraphShape)
    {
        if (paragraphShape is not null)
        {
            this.Start = GetProperty<int>(paragraphShape, "Start");
            this.End = GetProperty<int>(paragraphShape, "End");
            this.StartTime = GetProperty<int>(paragraphShape, "StartTime");
            this.EndTime = GetProperty<int>(paragraphShape, "EndTime");
            this.ShowUntilEnd = GetProperty<bool>(paragraphShape, "ShowUntilEnd");
            this.AlwaysShow = GetProperty<bool>(paragraphShape, "AlwaysShow");
        }
    }

    /// <summary>
    /// This always returns a list, never null. The list is empty when the text box is null, has no
    /// public Paragraphs property, or that property is null, and null items become all-default
    /// entries.
    /// </summary>
    public static List<ParagraphShape> GetParagraphs(object? textBoxBase)
    {
        var paragraphShapes = new List<ParagraphShape>();
        if (textBoxBase is not null && HasProperty(textBoxBase, "Paragraphs"))
        {
            IEnumerable? enumerable = GetProperty<IEnumerable>(textBoxBase, "Paragraphs");
            if (enumerable is not null)
            {
                IEnumerator enumerator = enumerable.GetEnumerator();
                while (enumerator.MoveNext())
                    paragraphShapes.Add(new ParagraphShape(enumerator.Current));
            }
        }
        return paragraphShapes;
    }
}
