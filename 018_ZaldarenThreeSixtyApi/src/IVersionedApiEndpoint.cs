/*
 * Extends the versioned JSON client with object-level calls. Versioned GETs fetch an object,
 * optionally with single- or multi-valued parameters, or fetch a single property. POST, PATCH, PUT
 * and DELETE calls each return a string. Every call takes an optional, nullable cancellation
 * token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Api
{
    public interface IVersionedApiEndpoint : IVersionedJsonClient
    {
        Task<IVersionedJsonResponse<string>> GetAsync (string version, ObjectId objectId, CancellationToken? cancellationToken = default);

        Task<IVersionedJsonResponse<string>> GetAsync (string version, ObjectId objectId, IDictionary<string, string> parameters, CancellationToken? cancellationToken = default);

        /// <summary>
        /// Takes several values per parameter name, unlike the single-value overload above.
        /// </summary>
        Task<IVersionedJsonResponse<string>> GetAsync (string version, ObjectId objectId, IDictionary<string, string[]> parameters, CancellationToken? cancellationToken = default);

        Task<IVersionedJsonResponse<string>> GetPropertyAsync (string version, ObjectId objectId, ObjectProperty property, CancellationToken? cancellationToken = default);

        /// <summary>
        /// Posts with only the object id and no JSON content.
        /// </summary>
        Task<string> PostAsync (ObjectId objectId, CancellationToken? cancellationToken = default);

        Task<string> PostAsync (ObjectContentJson contentJson, CancellationToken? cancellationToken = default);

        Task<string> PostPropertyAsync (ObjectId objectId, ObjectProperty property, ObjectContentJson contentJson, CancellationToken? cancellationToken = default);

        /// <summary>
        /// Posts a named action against an object rather than JSON content.
        /// </summary>
        Task<string> PostActionAsync (ObjectId objectId, EndpointAction action, CancellationToken? cancellationToken = default);

        Task<string> PatchAsync (ObjectId objectId, ObjectContentJson patchContentJson, CancellationToken? cancellationToken = default);

        /// <summary>
        /// Patches one entry of an object's property, selected by that entry's own id.
        /// </summary>
        Task<string> PatchPropertyAsync (ObjectId objectId, ObjectProperty property, ObjectId propertyId, ObjectContentJson patchContentJson, CancellationToken? cancellationToken = default);

        Task<string> PutAsync (ObjectId objectId, ObjectContentJson contentJson, CancellationToken? cancellationToken = default);

        Task<string> PutPropertyAsync (ObjectId objectId, ObjectProperty property, ObjectContentJson contentJson, CancellationToken? cancellationToken = default);

        Task<string> DeleteAsync (ObjectId objectId, CancellationToken? cancellationToken = default);
    }
}
