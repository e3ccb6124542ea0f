using Zaldaren.ContentLibrary.Resources.Properties;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.Windows.Forms.Metro;
using System.Linq;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides
{
    /// <summary>
    /// Create Project button, enabled only for a non-archived selected template.
    /// </summary>
    sealed class CreateProjectFromTeamSlidesAcceptButton : MultiSelectAcceptButton<string>
    {
        readonly ITeamSlidesManifest teamSlidesManifest;

        public CreateProjectFromTeamSlidesAcceptButton(IExecuter executer, IMetroColorTable colorTable, ISelection<string> selection, ITeamSlidesManifest teamSlidesManifest) :
            base(executer, colorTable, selection)
        {
            this.teamSlidesManifest = teamSlidesManifest;

            DisplayText = Zaldaren.ContentLibrary.Resources.Properties.Resources.CreateProject;

            Update();
        }

        protected override void Update()
        {
            var enabled = Enabled;

            // Single() throws if more than one item is selected; IsEmpty is checked first so an
            // empty selection disables the button without reaching it.
            Enabled = !selection.IsEmpty && !teamSlidesManifest.GetTemplate(selection.Current.Single()).Archived;

            // Notifies only on an actual change of Enabled.
            if (enabled != Enabled)
                NotifyUpdated();
        }
    }
}
