namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The template library narrowed to the templates of one product.
    /// </summary>
    public interface ICompatibleTemplateLibrary : ITemplateLibrary
    {
    }
}
