/*
 * Publish action that executes over a list of file strings.
 */
using System.Collections.Generic;

namespace Zaldaren.Windows.Forms.Publishing
{
    public interface IFilePublishAction : IPublishAction
    {
        void Execute(IList<string> files);
    }
}
