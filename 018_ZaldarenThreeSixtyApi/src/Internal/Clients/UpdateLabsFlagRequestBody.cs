/*
 * Immutable request body record carrying a single boolean Enabled value.
 */
namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    sealed record UpdateLabsFlagRequestBody(bool Enabled);
}
