/*
 * Decides whether team templates and slides match the text in a search box. An empty box matches
 * everything. Otherwise a template matches if the analyzer finds the text in its name, description
 * or author. A slide matches on its own search text or name, or on the name or author of its
 * template, which is looked up in the manifest by the slide's Id.
 */
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.Windows.Forms.ViewModel;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides
{
    internal sealed class TeamSlidesSearchCriteria : ITeamSlidesSearchCriteria
    {
        private readonly ITextBox searchTextBox;
        private readonly IQueryAnalyzer queryAnalyzer;
        private readonly ITeamSlidesManifest teamSlidesManifest;

        public bool Any => !string.IsNullOrEmpty(searchTextBox.Text);

        public TeamSlidesSearchCriteria(
            ITextBox searchTextBox,
            IQueryAnalyzer queryAnalyzer,
            ITeamSlidesManifest teamSlidesManifest)
        {
            this.searchTextBox = searchTextBox;
            this.queryAnalyzer = queryAnalyzer;
            this.teamSlidesManifest = teamSlidesManifest;
        }

        public bool Matches(ITeamTemplate teamTemplate)
        {
            return !Any
                || queryAnalyzer.Matches(searchTextBox.Text, teamTemplate.Name)
                || queryAnalyzer.Matches(searchTextBox.Text, teamTemplate.Description)
                || queryAnalyzer.Matches(searchTextBox.Text, teamTemplate.AuthorName);
        }

        public bool Matches(ITeamSlide teamSlide)
        {
            // The template is looked up before the empty-text check, so it is fetched even when
            // every slide would match.
            var teamTemplate = teamSlidesManifest.GetTemplate(teamSlide.Id);

            return !Any
                || queryAnalyzer.Matches(searchTextBox.Text, teamSlide.SearchText)
                || queryAnalyzer.Matches(searchTextBox.Text, teamSlide.Name)
                || queryAnalyzer.Matches(searchTextBox.Text, teamTemplate.Name)
                || queryAnalyzer.Matches(searchTextBox.Text, teamTemplate.AuthorName);
        }
    }
}
