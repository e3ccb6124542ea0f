
/*
 * Declares a text box that also exposes placeholder defaults and the parent placeholder's explicit
 * defaults.
 */
namespace Zaldaren.Design.Shapes;

public interface IPlaceholderShape : ITextBox
{
    IPlaceholderDefaults Defaults { get; }
    IExplicitPlaceholderDefaults ParentPlaceholderExplicitDefaults { get; }
    
}
