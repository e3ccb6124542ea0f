/*
 * Shows a menu of four volume items: low, medium, high and mute. Activating an item calls
 * NotifySoundVolumeSelected, which raises SoundVolumeSelected with the chosen volume. PopulateMenu
 * marks the current volume as checked.
 */
using System.ComponentModel;
using System.Resources;
using Zaldaren.Design.Shapes;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class SoundVolumeRibbonPopup : RibbonPopup
{
    private RibbonMenu? menu = null;

    public event SoundVolumeEventHandler SoundVolumeSelected;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    private void OnSoundVolumeSelected(SoundVolumeEventArgs e)
    {
        SoundVolumeSelected?.Invoke(null, e);
    }

    internal void NotifySoundVolumeSelected(SoundVolume volume)
    {
        OnSoundVolumeSelected(new SoundVolumeEventArgs(volume));
    }

    private void InitializeComponent()
    {
        menu = new RibbonMenu();
        menu.Items.Add(new SoundVolumeMenuItem(this, SoundVolume.Low));
        menu.Items.Add(new SoundVolumeMenuItem(this, SoundVolume.Medium));
        menu.Items.Add(new SoundVolumeMenuItem(this, SoundVolume.High));
        menu.Items.Add(new SoundVolumeMenuItem(this, SoundVolume.Mute));
        Items.Add(menu);
    }

    public RibbonMenu Menu => menu;

    protected internal override void OnBeforePopup(BeforePopupEventArgs e)
    {
        base.OnBeforePopup(e);
    }

    /// <summary>
    /// Checks only the item whose volume equals the argument and clears all others. Entries that
    /// are not volume items are skipped, and a value with no matching item leaves none checked.
    /// This must run before Dispose, which sets the menu to null.
    /// </summary>
    public void PopulateMenu(SoundVolume soundVolume)
    {
        SoundVolume state = soundVolume;

        foreach (object widget in menu.Items)
        {
            if (widget is SoundVolumeMenuItem item)
            {
                item.Checked = item.Volume == state;
            }
        }
    }

    public SoundVolumeRibbonPopup()
    {
        InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing)
        {
            if (menu != null)
            {
                menu.Dispose();
                menu = null;
            }
        }
    }
}
