/*
 * Exposes ProjectFile's static Progress event through IProjectSaveProgress by forwarding add and
 * remove to it.
 */
using Zaldaren.ComponentModel;
using Zaldaren.Design;

namespace ElbeLia.TeamSlides
{
    public sealed class ProjectSaveProgress : IProjectSaveProgress
    {
        public event ProgressEventHandler Progress
        {
            add => ProjectFile.Progress += value;
            remove => ProjectFile.Progress -= value;
        }
    }
}
