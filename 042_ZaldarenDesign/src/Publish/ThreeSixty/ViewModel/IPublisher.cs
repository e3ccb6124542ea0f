/*
 * Asynchronous publish contract: it takes publish arguments, a project id and a cancellation
 * token, and yields one response object per culture, keyed by CultureInfo.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.Publishing;

namespace Zaldaren.Design.Publish.ThreeSixty.ViewModel;

public interface IPublisher
{
    Task<IDictionary<CultureInfo, ReviewResponseArgs>> PublishAsync(PublishArgs publishArguments, string projectId,
        CancellationToken cancellationToken);
}
