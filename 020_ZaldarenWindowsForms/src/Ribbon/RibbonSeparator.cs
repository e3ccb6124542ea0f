/*
 * A ribbon separator whose visibility follows an optional ICommand and whose line is sized from
 * its parent strip. Assigning Command moves the Updated subscription to the new command and
 * applies its visibility at once, and disposal assigns null to detach it. Inside a strip, drawing
 * turns the separator into a 1 pixel line across a vertical strip or down a horizontal one.
 */
using System;
using System.ComponentModel;

using System.Windows.Forms;

using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Windows.Forms.Ribbon
{
    public class RibbonSeparator : Separator, ICommandControl
    {
        private ICommand _command;
        [Browsable(false)]
        public ICommand Command
        {
            get
            {
                return _command;
            }
            set
            {
                // Reassigning the same command is ignored, so the handler is never subscribed
                // twice.
                if (_command != value)
                {
                    if (_command != null)
                    {
                        _command.Updated -= command_Updated;
                    }

                    _command = value;

                    if (_command != null)
                    {
                        _command.Updated += command_Updated;

                        command_Updated(_command, new CommandEventArgs(_command));
                    }
                }
            }
        }

        void Update(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            Visible = command.Visible;
        }

        private void command_Updated(object sender, CommandEventArgs e)
        {
            Update(e.Command);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Assigning null unsubscribes from the previous command's Updated event.
            Command = null;
        }

        protected override void DrawForeground(RenderingContext context)
        {
            var bounds = this.BoundsWithoutPadding;

            if (ParentItem is StripLayout stripLayout)
            {
                var parentbounds = stripLayout.BoundsWithoutPadding;
                // In a vertical strip the line is horizontal and inset 6 pixels from each side, so
                // a 100 pixel wide parent gives an 88 pixel line.
                if (stripLayout.LayoutDirection == LayoutDirection.Vertical)
                {
                    bounds.X = parentbounds.Left + 6;
                    bounds.Width = parentbounds.Width - 12;

                    bounds.Height = 1;
                }
                else
                {

                    bounds.Y = parentbounds.Top + 4;
                    bounds.Width = 1;

                    // Inside a RibbonChunk the height is taken from its layout rectangle instead
                    // of its padded bounds, still minus 10 pixels.
                    if (stripLayout is RibbonChunk)
                    {
                        bounds.Height = (stripLayout as RibbonChunk).LayoutRectangle.Height - 10;
                    }
                    else
                    {
                        bounds.Height = parentbounds.Height - 10;
                    }
                }
            }



            context.Renderer.DrawSeparator(context, bounds);
        }

        public RibbonSeparator(ICommand command)
          : this()
        {
            Command = command;
        }

        public RibbonSeparator()
        { }
    }
}
