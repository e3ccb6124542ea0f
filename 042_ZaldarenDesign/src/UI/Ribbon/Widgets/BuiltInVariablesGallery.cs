/*
 * Fills the submenu with the current project's built-in variables, grouped under one header per
 * group. BuildMenuItems keeps only groups whose type has a name in GetLocalizedName and that
 * report IsAvailable. For each of these it adds a header and then the group's variables, and it
 * sizes the gallery to the result once all groups are in.
 */
using System.Linq;
using Zaldaren.Design.Triggers;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    public sealed class BuiltInVariablesGallery : CustomVariablesGallery
    {
        public BuiltInVariablesGallery(string text) : base(text)
        {
        }

        protected override void BuildMenuItems()
        {
            // Groups of an unsupported type are dropped here, and supported but unavailable groups
            // are skipped below, with neither a header nor variables.
            foreach (var group in ProjectFile.Current.Variables.GetVariableGroups().Where(IsGroupSupported))
            {
                var text = GetLocalizedName(group);
                if (group.IsAvailable)
                {
                    subMenu.Items.Add(new ReferencesMenuItemHeader(text));
                    AddVariables(group.Variables);
                }
            }

            SizeGalleryToContent();
        }

        bool IsGroupSupported(VariableGroup group)
        {
            // The default case in GetLocalizedName returns string.Empty, and that value marks the
            // group type as unsupported.
            return GetLocalizedName(group) != string.Empty;
        }

        string GetLocalizedName(VariableGroup group)
        {
            string text;
            switch (group.Type)
            {
                case VariableGroup.GroupType.Accessiblity:
                    text = Properties.Resources.Accessibility;
                    break;
                case VariableGroup.GroupType.xApi:
                    text = Properties.Resources.xAPI;
                    break;
                case VariableGroup.GroupType.Quiz:
                    text = Properties.Resources.QuizGroupHeader;
                    break;
                case VariableGroup.GroupType.ElapsedTime:
                    text = Properties.Resources.ElapsedTimeGroupHeader;
                    break;
                case VariableGroup.GroupType.BackgroundAudio:
                    text = Properties.Resources.BackgroundAudioGroupHeader;
                    break;
                default:
                    text = string.Empty;
                    break;
            }

            return text;
        }
    }
}
