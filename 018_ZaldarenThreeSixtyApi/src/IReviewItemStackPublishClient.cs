/*
 * Creates review item stacks from JSON and reads stacks back as versioned JSON. Stacks are read
 * either from a parameter object or by project id with a map of change-request times keyed by
 * string.
 */
using Zaldaren.ThreeSixty.Model;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Api
{
    public interface IReviewItemStackPublishClient
    {
        Task<string> CreateAsync (ObjectContentJson contentJson);

        Task<IVersionedJsonResponse<string>> GetStacksAsync (GetItemStacksParameters parameters, CancellationToken cancellationToken = default);

        Task<IVersionedJsonResponse<string>> GetStacksAsync (ObjectId projectId, IDictionary<string, DateTime> lastAppliedChangeRequests);
    }
}
