/*
 * Hosts one table-insert widget, built with the values 10 and 8 and bound to InsertTableCommand.
 * The widget is reset each time the popup is about to open, and disposed and cleared when the
 * popup is disposed.
 */
using Zaldaren.Design.Commands;
using ElbeLia.Commands;
using ElbeLia.Ribbon.Widgets;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Ribbon.Popups
{
    internal sealed class InsertTablePopup : RibbonPopup
    {
        public InsertTablePopup()
        {
            InsertTablePopupWidget = new InsertTablePopupWidget(10, 8, Command.GetCommand<InsertTableCommand>());

            Items.Add(InsertTablePopupWidget);

            // The handler reads the property when it runs, so the reset reaches whatever widget
            // the property holds at that moment.
            BeforePopup += (sender, args) => InsertTablePopupWidget.Reset();
        }

        public InsertTablePopupWidget InsertTablePopupWidget { get; private set; }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                InsertTablePopupWidget?.Dispose();
                InsertTablePopupWidget = null;
            }
        }
    }
}
