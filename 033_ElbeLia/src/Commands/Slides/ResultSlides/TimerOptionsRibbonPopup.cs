/*
 * Ribbon popup holding one menu. It starts with a start-timer header followed by the
 * first-question and first-slide options, then a display header followed by the four timer format
 * options. Each option is a padded menu item bound to the command returned by Command.GetCommand,
 * so its state and action come from that command.
 */
using System;
using System.Linq;
using ElbeLia.Properties;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Design.Commands;
using ElbeLia.Commands.Slides.ResultSlides;

namespace ElbeLia.Commands.Slides.ResultSlides
{
    public class TimerOptionsRibbonPopup : RibbonPopup
    {
        private const int MenuItemHeight = 36;
        private readonly RibbonMenu gallery;

        public TimerOptionsRibbonPopup()
        {
            // Local factory that gives every option the same padded item and a fixed height of 36.
            PaddedMenuItem MenuItemFactory(ICommand command) => new PaddedMenuItem(command, true) { Height = MenuItemHeight };

            gallery = new RibbonMenu();

            Items.Add( gallery );

            gallery.Items.Add( new RibbonMenuItemHeader( Shared.Properties.Resources.StartTimer ) );
            gallery.Items.Add( MenuItemFactory( Command.GetCommand<RibbonResultSlidesStartTimerFirstQuestionCommand>() ) );
            gallery.Items.Add( MenuItemFactory( Command.GetCommand<RibbonResultSlidesStartTimerFirstSlideCommand>() ) );

            //Format
            gallery.Items.Add( new RibbonMenuItemHeader( Shared.Properties.Resources.Display ) );
            gallery.Items.Add( MenuItemFactory( Command.GetCommand<RibbonResultSlidesTimerFormatNoneCommand>() ) );
            gallery.Items.Add( MenuItemFactory( Command.GetCommand<RibbonResultSlidesTimerFormatRemainingCommand>() ) );
            gallery.Items.Add( MenuItemFactory( Command.GetCommand<RibbonResultSlidesTimerFormatTotalElapsedCommand>() ) );
            gallery.Items.Add( MenuItemFactory( Command.GetCommand<RibbonResultSlidesTimerFormatElapsedCommand>() ) );
        }

        protected override void Dispose( bool disposing )
        {
            if ( disposing )
            {
                // The items are copied into a list first, so the loop never enumerates the menu's
                // live collection while disposing its members.
                foreach (IDisposable disposable in gallery.Items.OfType<IDisposable>().ToList())
                {
                    disposable.Dispose();
                }

                gallery.Dispose();
            }

            // The base popup is disposed last, after the menu it contains.
            base.Dispose( disposing );
        }
    }
}
