/*
 * Supplies the full array of API group definitions on request.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    interface IApiGroupDefinitionProvider
    {
        ApiGroupDefinition[] GetApiGroupDefinitions();
    }
}
