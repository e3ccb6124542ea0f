/*
 * Provides Task-based review-item queries: validity, the metadata list, rendering by id and
 * synchronization. Updated is raised with plain EventArgs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Remoting.Model.Json;

public interface IRpcReviewItemHelper
{
    event EventHandler<EventArgs> Updated;

    Task<bool> GetIsValidAsync();

    Task<List<RpcReviewItemMeta>> GetMetasAsync();

    Task<byte[]> RenderAsync(string id);

    Task SynchronizeAsync();
}
