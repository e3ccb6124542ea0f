/*
 * Declares an insert-slide tab with its button set, activation callbacks, a boolean closing hook,
 * and cancel handling.
 */
using ElbeLia.Forms.InsertSlide.TabDialog.Tabs.ButtonSets;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Forms.InsertSlide.TabDialog;

public interface IInsertSlideTab : ITab
{
    ButtonSetBase Buttons { get; }

    void Activating();

    void Activated();

    bool OnClosing();

    void CancelClicked();
}
