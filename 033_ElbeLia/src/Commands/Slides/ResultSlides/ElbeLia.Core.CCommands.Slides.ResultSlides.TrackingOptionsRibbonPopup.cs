/*
 * Builds a ribbon popup with a not-tracked header above the knowledge-check quiz command and an
 * LMS-tracked header above the pre-check and final assessment commands. Dispose releases the
 * menu's disposable items, then the menu, then calls the base.
 */
using System;
using System.Linq;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Windows.Forms.Ribbon;
using ElbeLia.Commands.Slides.ResultSlides;

namespace ElbeLia.Commands.Slides.ResultSlides;

public class TrackingOptionsRibbonPopup : RibbonPopup
{
    private const int MenuItemHeight = 36;
    private readonly RibbonMenu gallery;

    public TrackingOptionsRibbonPopup()
    {
        // Local factory so all three command items share the padding flag and a height of
        // MenuItemHeight.
        PaddedMenuItem MenuItemFactory(Zaldaren.Windows.Forms.ICommand command)
        {
            return new PaddedMenuItem(command, true)
            {
                Height = MenuItemHeight,
            };
        }

        gallery = new RibbonMenu();

        Items.Add(gallery);

        gallery.Items.Add(new RibbonMenuItemHeader(Zaldaren.Design.Properties.Resources.NotTracked));
        gallery.Items.Add(MenuItemFactory(Command.GetCommand<RibbonResultSlidesKnowledgeCheckQuizCommand>()));

        gallery.Items.Add(new RibbonMenuItemHeader(Zaldaren.Design.Properties.Resources.LmsTracked));
        gallery.Items.Add(MenuItemFactory(Command.GetCommand<RibbonResultSlidesPreCheckQuizCommand>()));
        gallery.Items.Add(MenuItemFactory(Command.GetCommand<RibbonResultSlidesFinalAssessmentQuizCommand>()));
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Items are copied into a list first, so the loop does not enumerate the live
            // collection while items are being disposed.
            foreach (IDisposable item in gallery.Items.OfType<IDisposable>().ToList())
            {
                item.Dispose();
            }

            gallery.Dispose();
        }

        base.Dispose(disposing);
    }
}
