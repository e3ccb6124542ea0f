/*
 * Removes the selected marker's video variant for the displayed language and then refreshes the
 * markers. The command is enabled only when such a variant exists. Its text and tooltip insert the
 * primary language's upper-cased two-letter name and its display name.
 */
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using System.Threading.Tasks;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands
{
    public class ThreeSixtyDegreeMediaMarkerRevertVariantVideoCommand : ThreeSixtyDegreeMediaEditorAsyncCommand
    {
        /// <summary>
        /// With a null Project, the format argument is null.
        /// </summary>
        public override string Text => string.Format(Zaldaren.Design.Properties.Resources.RemoveVideoFromLanguageMenuItemTitle, Project?.Languages.PrimaryLanguage.TwoLetterName.ToUpperInvariant());

        public override string ToolTipTitle => string.Format(Zaldaren.Design.Properties.Resources.RemoveVideoFromLanguageMenuItemToolTip, Project?.Languages.PrimaryLanguage.DisplayName);

        private static bool HasVariant
        {
            get
            {
                // True only in a multi-language project showing a non-primary language, with a
                // selected marker that has video. The primary video asset's variants must also
                // include the display language. Any null along the chain gives false.
                if (Project is { IsMultiLanguageProject: true }
                    && !Project.Languages.IsDisplayingPrimaryLanguage())
                {
                    var editor = Editor;

                    if (editor != null && editor.HasSelectedMarker &&
                        editor.SelectedMarker is {HasVideo: true})
                    {
                        return Editor.SelectedMarker.VideoAsset.PrimaryAsset?.Variants
                            ?.HasVariantForLanguage(Project.Languages.DisplayLanguage) ?? false;
                    }
                }

                return false;
            }
        }

        private ThreeSixtyDegreeMediaMarkerRevertVariantVideoCommand()
        {
            Shortcut = System.Windows.Forms.Shortcut.None;
            Image = StockResources.GetSharedImage(StockImages.Delete);
        }

        protected override async Task OnExecuteAsync(params object[] values)
        {
            // Only markers that implement ILocalizableVideo are changed. The marker refresh runs
            // after the variant is removed so the view reflects the removal.
            if (Editor.SelectedMarker is ILocalizableVideo video)
            {
                video.RemoveVideoVariantForLanguage(Project.Languages.DisplayLanguage);
                await Editor.RefreshMarkersAsync().ConfigureAwait(false);
            }
        }

        protected override void OnUpdate()
        {
            Visible = true;
            Enabled = HasVariant;
        }
    }
}
