using System;
using System.Collections.Generic;
using System.Text;

namespace Zaldaren.Text
{
    /// <summary>
    /// Breaks plain text into lines of at most a given number of characters, at spaces; a word
    /// longer than a line is cut. Line breaks in the text are kept.
    /// </summary>
    public static class WordWrap
    {
        public static IEnumerable<string> Wrap(string text, int width)
        {
            if (string.IsNullOrEmpty(text))
            {
                yield break;
            }

            width = Math.Max(1, width);
            foreach (var paragraph in text.Replace("\r\n", "\n").Split('\n'))
            {
                var line = new StringBuilder();
                foreach (var word in paragraph.Split(' '))
                {
                    var rest = word;
                    while (rest.Length > width)
                    {
                        if (line.Length > 0)
                        {
                            yield return line.ToString();
                            line.Clear();
                        }
                        yield return rest.Substring(0, width);
                        rest = rest.Substring(width);
                    }

                    if (line.Length > 0 && line.Length + 1 + rest.Length > width)
                    {
                        yield return line.ToString();
                        line.Clear();
                    }

                    if (line.Length > 0)
                    {
                        line.Append(' ');
                    }
                    line.Append(rest);
                }

                yield return line.ToString();
            }
        }
    }
}
