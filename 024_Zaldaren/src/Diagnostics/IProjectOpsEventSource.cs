/*
 * Start and stop event pairs, one pair each for creating a project, opening one and saving it to
 * file.
 */
using System;

namespace Zaldaren.Diagnostics
{
    public partial interface IProjectOpsEventSource: IDisposable, IEventSource
    {
        void NewProjectStart();
        void NewProjectStop();
        void OpenProjectStart();
        void OpenProjectStop();
        void SaveProjectToFileStart();
        void SaveProjectToFileStop();
    }
}
