/*
 * Builds the marker-sound popup menu from scratch each time the popup opens. The previous menu
 * tree is detached and disposed, then one of two layouts is added. The replace layout is used when
 * localization is available and the shared context holds a marker audio asset. Otherwise the flat
 * add layout is used. Both layouts include a volume submenu whose checks mirror the context's
 * MarkerSoundVolume, and an AI submenu appears only when the AI assistant subscription is
 * available.
 */
using Zaldaren;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Resources;
using ElbeLia.Commands;
using ElbeLia.Design.UI.Ribbon;
using Zaldaren.Windows.Forms.Ribbon;
using System;
using System.Linq;
using PsProperties = Zaldaren.Design.Properties.Resources;
namespace ElbeLia.Ribbon.Popups;

public sealed class MarkerSoundRibbonPopup : RibbonPopup
{
  private RibbonMenu menu;

  private const string RecordGroupName = "Record";
  private const string PreviewGroupName = "Preview";

  /// <summary>
  /// Rebuilding on every open means the chosen layout, the volume checks, the language suffix and
  /// the feature-gated items all reflect the state at the moment the popup opens.
  /// </summary>
  protected internal override void OnBeforePopup(BeforePopupEventArgs e)
  {
    base.OnBeforePopup(e);
    PopulateMenu();
  }

  /// <summary>
  /// Returns a command item that owns a submenu with the four levels in the order Low, Medium,
  /// High, Mute.
  /// </summary>
  private static RibbonMenuItem CreateVolumeMenuItem()
  {
    var volumeMenuItem = new RibbonMenuItem(Command.GetCommand<RibbonMarkerSoundVolumeCommand>(), Zaldaren.Resources.Properties.Resources.Edit, false);
    var volumeMenu = new RibbonMenu();

    // Captures volumeMenu; an item is checked when its level equals the context's current
    // MarkerSoundVolume.
    void AddVolumeLevel(SoundVolume volume)
    {
      var item = new MarkerSoundVolumeMenuItem(volume);
      item.Checked = exFormatterContext.MarkerSoundVolume == volume;
      volumeMenu.Items.Add(item);
    }

    AddVolumeLevel(SoundVolume.Low);
    AddVolumeLevel(SoundVolume.Medium);
    AddVolumeLevel(SoundVolume.High);
    AddVolumeLevel(SoundVolume.Mute);

    volumeMenuItem.Items.Add(volumeMenu);
    return volumeMenuItem;
  }

  /// <summary>
  /// isReplace picks the replace commands instead of the insert commands for the TTS and SFX
  /// entries. The manage-voices entry is the same in both cases.
  /// </summary>
  private static RibbonMenuItem CreateAiMenuItem(bool isReplace = false)
  {
    var aiMenuItem = new RibbonMenuItem(PsProperties.AiAudioMenuItem);
    aiMenuItem.GroupName = RecordGroupName;
    aiMenuItem.Image = StockResources.GetSharedImage(StockImages.AiIcon);

    var aiMenu = new RibbonMenu();
    // Empty group string for the entries inside the AI submenu.
    aiMenu.Items.Add(new RibbonMenuItem(isReplace ? Command.GetCommand<RibbonMarkerReplaceWithAiTts>() : Command.GetCommand<RibbonMarkerInsertAiTts>(), "", false));
    aiMenu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonMarkerManageAiVoices>(), "", false));
    aiMenu.Items.Add(new RibbonMenuItem(isReplace ? Command.GetCommand<RibbonMarkerReplaceWithAiSfx>() : Command.GetCommand<RibbonMarkerInsertAiSfx>(), "", false));

    aiMenuItem.Items.Add(aiMenu);
    return aiMenuItem;
  }

  /// <summary>
  /// Nests the audio sources inside a titled submenu and appends the editing, volume, preview,
  /// export, delete and options items to the top-level menu.
  /// </summary>
  private void PopulateReplaceAudioMenu()
  {
    var project = ProjectProvider.Current;
    var replaceAudioMenu = new RibbonMenuItem(PsProperties.ChangeAudioCommandText);
    var replaceAudioMenuContainer = new RibbonMenu();

    // When a secondary language is displayed, a language heading goes first and the title gains
    // the upper-cased two-letter name. For example, "fr" produces the title suffix " (FR)".
    if(project is not null && project.IsMultiLanguageProject && project.Languages.IsDisplayingPrimaryLanguage() is false)
    {
      replaceAudioMenuContainer.Items.Add(new RibbonLanguageHeadingMenuItem());

      replaceAudioMenu.Text = PsProperties.ChangeAudioCommandText + " (" + project.Languages.DisplayLanguage.TwoLetterName.ToUpper() + ")";
    }

    replaceAudioMenuContainer.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonMarkerSoundFromFile>(), "", false));
    replaceAudioMenuContainer.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonMarkerSoundRecordCommand>(), "", false));
    replaceAudioMenuContainer.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonMarkerTextToSpeech>(), RecordGroupName, false));
    if(Features.AiAssistantSubscription.IsAvailable())
    {
      replaceAudioMenuContainer.Items.Add(CreateAiMenuItem(true));
    }
    replaceAudioMenuContainer.Items.Add(new RibbonMenuItem(Command.GetCommand<RemoveDisplayLanguageAudioCommand>(), "remove", false));

    // The variants command supplies its own submenu through its Menu property. The cast reads the
    // command back from the item that GetCommand built it into.
    var removeVariantMenu = new RibbonMenuItem(Command.GetCommand<RemoveVariantsAudioCommand>(), "remove", false);
    {
      var removeVariantCommand = (RemoveVariantsAudioCommand)removeVariantMenu.Command;
      removeVariantMenu.Items.Add(removeVariantCommand.Menu);
    }
    replaceAudioMenuContainer.Items.Add(removeVariantMenu);
    replaceAudioMenu.Items.Add(replaceAudioMenuContainer);

    menu.Items.Add(replaceAudioMenu);
    menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonMarkerAudioAccessibilityCommand>(), Zaldaren.Resources.Properties.Resources.Edit, false));

    menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonMarkerEditSoundCommand>(), Zaldaren.Resources.Properties.Resources.Edit, false));
    menu.Items.Add(CreateVolumeMenuItem());
    menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonMarkerSoundPreviewCommand>(), PreviewGroupName, false));
    menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonExportMarkerSoundCommand>(), PreviewGroupName, false));

    // The delete entry is hidden while a non-primary language of a multi-language project is
    // displayed.
    if (project.IsMultiLanguageProject is false || project.Languages.IsDisplayingPrimaryLanguage())
    {
      menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonMarkerDeleteSoundCommand>(), Zaldaren.Resources.Properties.Resources.Delete, false));
    }

    menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonSoundOptionsCommand>(), Zaldaren.Resources.Properties.Resources.Options, false));
  }

  /// <summary>
  /// Puts every item directly in the top-level menu, with the AI submenu built in insert mode.
  /// </summary>
  private void PopulateAddAudioMenu()
  {
    menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonMarkerSoundFromFile>(), Zaldaren.Resources.Properties.Resources.Import, false));
    menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonMarkerSoundRecordCommand>(), Zaldaren.Resources.Properties.Resources.Import, false));
    menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonMarkerAudioAccessibilityCommand>(), Zaldaren.Resources.Properties.Resources.Edit, false));
    menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonMarkerEditSoundCommand>(), Zaldaren.Resources.Properties.Resources.Edit, false));
    menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonMarkerTextToSpeech>(), RecordGroupName, false));
    if(Features.AiAssistantSubscription.IsAvailable())
    {
        menu.Items.Add(CreateAiMenuItem(false));
    }
    menu.Items.Add(CreateVolumeMenuItem());
    menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonMarkerSoundPreviewCommand>(), PreviewGroupName, false));
    menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonExportMarkerSoundCommand>(), PreviewGroupName, false));
    menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonMarkerDeleteSoundCommand>(), Zaldaren.Resources.Properties.Resources.Delete, false));
    menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonSoundOptionsCommand>(), Zaldaren.Resources.Properties.Resources.Options, false));
  }

  /// <summary>
  /// ClearMenu must run before the new menu is assigned, or the old tree would lose its only
  /// reference without being disposed.
  /// </summary>
  private void PopulateMenu()
  {
    ClearMenu();
    menu = new RibbonMenu();

    // Both conditions are needed for the replace layout; a missing asset or unavailable
    // localization falls back to the add layout.
    if (Features.Localization.IsAvailable(false) && exFormatterContext.MarkerAudioAsset is not null)
    {
      PopulateReplaceAudioMenu();
    }
    else
    {
      PopulateAddAudioMenu();
    }

    Items.Add(menu);
  }

  /// <summary>
  /// Detaches the items from the popup before disposing them. Setting menu to null makes a second
  /// call, such as the one from Dispose, do nothing.
  /// </summary>
  private void ClearMenu()
  {
    Items.Clear();

    if (menu is not null)
    {
      Dispose(menu.Items);
      menu.Dispose();
      menu = null;
    }
  }

  /// <summary>
  /// Disposes depth first, so children go before their parent. It loops over a copied list, and
  /// items that are not WidgetBase are left alone. MenuItem is tested before ParentWidgetBase, so a
  /// match on the first skips the second.
  /// </summary>
  private static void Dispose(WidgetCollection widgets)
  {
    foreach (var widget in widgets.OfType<Zaldaren.Ribbon.Items.WidgetBase>().ToList())
    {
      if (widget is Zaldaren.Ribbon.Items.Menuing.MenuItem menuItem)
      {
        Dispose(menuItem.Items);
      }
      else if (widget is ParentWidgetBase parentWidget)
      {
        Dispose(parentWidget.Items);
      }

      widget.Dispose();
    }
  }

  /// <summary>
  /// The base is disposed first; the menu tree is released only on the disposing path.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
    base.Dispose(disposing);

    if (disposing)
    {
      ClearMenu();
    }
  }
}
