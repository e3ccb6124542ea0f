using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.ButtonSets;

/// <summary>
/// The buttons of the import and template tabs: where the slides go (Scenes, an InsertSlideTarget
/// combo; "same as source" only while ShowKeepSourceScene is set), the name of a new scene (shown
/// while NewScene is chosen), and the Insert button, which reads Import or Replace as the tab asks
/// and is hidden with the rest by ShowNone.
/// </summary>
[ToolboxItem(false)]
public class ImportButtons : InsertButtons
{
    private readonly MetroComboBox scenes;
    private readonly MetroTextBox sceneName;
    private bool showButtons = true;

    public ImportButtons(string contentName)
    {
        ContentName = contentName;

        scenes = new MetroComboBox
        {
            Name = "scenes",
            DropDownStyle = ComboBoxStyle.DropDownList,
            Width = 200,
        };
        scenes.Items.Add(new EnumItem(InsertSlideTarget.CurrentScene));
        scenes.Items.Add(new EnumItem(InsertSlideTarget.NewScene));
        scenes.SelectedIndex = 0;

        sceneName = new MetroTextBox { Name = "sceneName", Width = 180 };

        Controls.Add(scenes);
        Controls.Add(sceneName);
        UpdateControls();
    }

    /// <summary>The name of what the tab brings in, as the tab gives it.</summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string ContentName { get; set; }

    public MetroComboBox Scenes => scenes;

    public Button ImportButton => InsertButton;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ImportEnabled
    {
        get => InsertEnabled;
        set => InsertEnabled = value;
    }

    /// <summary>The name a new scene gets.</summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string SceneName
    {
        get => sceneName.Text;
        set => sceneName.Text = value;
    }

    /// <summary>Offers "same as source" among the targets; without it, a selection of it falls back to the current scene.</summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ShowKeepSourceScene
    {
        get => TargetItem(InsertSlideTarget.SameAs) != null;
        set
        {
            EnumItem item = TargetItem(InsertSlideTarget.SameAs);
            if (value && item == null)
            {
                EnumItem newScene = TargetItem(InsertSlideTarget.NewScene);
                int index = newScene == null ? scenes.Items.Count : scenes.Items.IndexOf(newScene);
                scenes.Items.Insert(index, new EnumItem(InsertSlideTarget.SameAs));
            }
            else if (!value && item != null)
            {
                bool selected = scenes.SelectedItem == item;
                scenes.Items.Remove(item);
                if (selected)
                    scenes.SelectedEnum = InsertSlideTarget.CurrentScene;
            }
            UpdateControls();
        }
    }

    public void ShowImport()
    {
        InsertButton.Text = ElbeLia.Properties.Resources.Import;
        showButtons = true;
    }

    public void ShowReplace()
    {
        InsertButton.Text = Zaldaren.Design.Properties.Resources.Replace;
        showButtons = true;
    }

    public void ShowNone()
    {
        showButtons = false;
    }

    /// <summary>Shows the controls the last Show call and the chosen target ask for, then lays them out.</summary>
    public void UpdateControls()
    {
        InsertButton.Visible = showButtons;
        scenes.Visible = showButtons;
        sceneName.Visible = showButtons && InsertSlideTarget.NewScene.Equals(scenes.SelectedEnum);
        LayoutControls();
    }

    protected override Control[] ActionControls => new Control[] { scenes, sceneName, InsertButton };

    private EnumItem TargetItem(InsertSlideTarget target)
    {
        return scenes.Items.OfType<EnumItem>().FirstOrDefault(item => target.Equals(item.Value));
    }
}
