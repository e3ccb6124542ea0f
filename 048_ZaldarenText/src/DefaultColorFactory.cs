/*
 * Default color resolver that returns this same shared instance for every paragraph.
 */
using System.Drawing;
using Zaldaren.Drawing.Text;
using Zaldaren.Model.Text;
using Zaldaren.Enums;

namespace Zaldaren.Text
{
    public class DefaultColorFactory : IColorFactory
    {
        public static readonly IColorFactory Instance = new DefaultColorFactory();

        /// <summary>
        /// A TextColor whose theme type is None resolves to black whatever its Color is; any other
        /// theme type returns the stored Color unchanged.
        /// </summary>
        public virtual Color GetColor(TextColor textColor)
        {
            if (textColor.ThemeColorType == ThemeColorType.None)
            {
                return Color.Black;
            }
            else
            {
                return textColor.Color;
            }
        }

        public virtual IColorFactory GetParagraphColorFactory(int paragraphIndex)
        {
            return this;
        }
    }
}
