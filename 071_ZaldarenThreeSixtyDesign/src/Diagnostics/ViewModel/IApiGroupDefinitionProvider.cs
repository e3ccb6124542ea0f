/*
 * Declares retrieval of the API group definitions as an array.
 */
namespace Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel
{
    public interface IApiGroupDefinitionProvider
    {
        ApiGroupDefinition[] GetApiGroupDefinitions();
    }
}
