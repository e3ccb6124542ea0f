using Zaldaren.Player;
using Zaldaren.Translation;
using Zaldaren.Design.Shapes.Layout;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Design
{
    /// <summary>
    /// Provides alt text for a shape and states.
    /// </summary>
    public class ShapeAltTextBuilder
    {
        protected readonly IAccessibleShape shape;

        protected readonly IVariables projectVariables;

        /// <summary>
        /// Initializes a new instance of the <see cref="ShapeAltTextBuilder"/> class.
        /// </summary>
        /// <param name="shape">The shape for which we are retrieving alt text.</param>
        /// <param name="projectVariables">The project variables used to replace variables from the shape's alt text.</param>
        public ShapeAltTextBuilder(IAccessibleShape shape, IVariables projectVariables)
        {
            this.shape = shape;
            this.projectVariables = projectVariables;
        }
        
        public string GetAltText(IPlayerService playerService)
        {
            // Shapes that are not accessible get empty alt text for every language.
            if (!((IShape) shape).IsAccessible)
            {
                return string.Empty;
            }
            return BuildAltTextString(playerService);
        }

        public string GetAltTextForLanguage(IPlayerService playerService, ILanguage language)
        {
            if (!((IShape) shape).IsAccessible)
            {
                return string.Empty;
            }
            return BuildAltTextStringForLanguage(playerService, language);
        }

        public bool GetAltTextOverridesText()
        {
            if (!((IShape) shape).IsAccessible)
            {
                return false;
            }

            // Only explicit alt text counts as an override; a fallback name does not.
            return !string.IsNullOrEmpty(((IShape) shape).AltText);
        }
        
        protected virtual string BuildAltTextString(IPlayerService playerService)
        {
            // Empty alt text falls back to the shape's name for alt text, and variable references
            // are then replaced with project variable values.
            return AltTextBuilder.CreateString(string.IsNullOrEmpty(((IShape) shape).AltText) ? shape.NameForAltText : ((IShape) shape).AltText, projectVariables);
        }
        
        protected virtual string BuildAltTextStringForLanguage(IPlayerService playerService, ILanguage language)
        {
            string altText = ((IShape) shape).GetAltTextForLanguage(language);
            return AltTextBuilder.CreateString(string.IsNullOrEmpty(altText) ? shape.GetNameForAltTextForLanguage(language) : altText, projectVariables);
        }
    }
}
