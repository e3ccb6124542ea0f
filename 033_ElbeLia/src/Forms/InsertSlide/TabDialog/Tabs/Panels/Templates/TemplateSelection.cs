using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Templates
{
    /// <summary>
    /// The first screen of the templates tab: the templates saved in the template folder, by name;
    /// picking one makes it the <see cref="SelectedTemplate"/> whose slides the tab offers next.
    /// </summary>
    [ToolboxItem(false)]
    public sealed class TemplateSelection : BaseUserControl
    {
        private readonly ListView listViewTemplates;

        public TemplateSelection()
        {
            listViewTemplates = new ListView
            {
                Name = "listViewTemplates",
                Dock = DockStyle.Fill,
                View = View.List,
                MultiSelect = false,
                HideSelection = false,
            };
            Controls.Add(listViewTemplates);
            LoadTemplates();
        }

        /// <summary>Raised when the picked template changes.</summary>
        public event ListViewItemSelectionChangedEventHandler SelectionChanged
        {
            add => listViewTemplates.ItemSelectionChanged += value;
            remove => listViewTemplates.ItemSelectionChanged -= value;
        }

        /// <summary>The full path of the picked template, or an empty string when none is picked.</summary>
        public string SelectedTemplate => listViewTemplates.SelectedItems.Count > 0 ? (string)listViewTemplates.SelectedItems[0].Tag : string.Empty;

        private void LoadTemplates()
        {
            var settings = Zaldaren.Windows.Forms.Instances.EnvironmentSettings;
            string directory = settings?.TemplateDirectory;
            if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
            {
                return;
            }

            foreach (string file in Directory.GetFiles(directory, "*" + settings.DefaultTemplateExt).OrderBy(f => f))
            {
                listViewTemplates.Items.Add(new ListViewItem(Path.GetFileNameWithoutExtension(file)) { Tag = file });
            }
        }
    }
}
