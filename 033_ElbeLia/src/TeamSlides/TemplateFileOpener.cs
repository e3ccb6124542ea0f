/*
 * Wraps the design-layer template opener. After a successful open, it marks the current project as
 * a new instance and notifies the main form. On failure, it returns false without touching either.
 */
using Zaldaren.Design;
namespace ElbeLia.TeamSlides;

using Design;
using Design.UI;
using Zaldaren.Design.UI;
using Zaldaren.Windows.Forms.Forms;

internal sealed class TemplateFileOpener : ITemplateFileOpener
{
    private readonly Zaldaren.Design.TemplateFileOpener designTemplateFileOpener;

    public TemplateFileOpener(Zaldaren.Design.TemplateFileOpener designTemplateFileOpener)
    {
        this.designTemplateFileOpener = designTemplateFileOpener;
    }

    public bool Open(string filePath)
    {
        if (!this.designTemplateFileOpener.Open(filePath))
        {
            return false;
        }

        ProjectFile.Current.Project.SetAsNewInstance(true);
        ((MainForm)MainFormBase.Current).OnTemplateOpened();
        return true;
    }
}
