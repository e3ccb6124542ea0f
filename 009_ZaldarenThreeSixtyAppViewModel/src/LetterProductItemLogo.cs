namespace Zaldaren.ThreeSixty.App.ViewModel
{
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// A product's logo drawn as its letters on its colour; the margin moves the letters inside the
    /// logo.
    /// </summary>
    public class LetterProductItemLogo : ProductItemLogo
    {
        public LetterProductItemLogo(string letters, Color logoColor, Thickness lettersMargin)
            : base(logoColor)
        {
            Letters = letters;
            LettersMargin = lettersMargin;
        }

        public string Letters { get; }

        public Thickness LettersMargin { get; }
    }
}
