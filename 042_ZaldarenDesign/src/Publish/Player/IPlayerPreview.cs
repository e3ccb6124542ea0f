/*
 * A WinForms control that previews player data, tracks whether it is dirty, refreshes, and adds
 * color schemes from JSON asynchronously.
 */
using System.Threading.Tasks;
using System.Windows.Forms;
namespace Zaldaren.Design.Publish.Player;

public interface IPlayerPreview
{
    UserControl Control { get; }
    IPlayerData PlayerData { get; set; }
    void Refresh();
    bool IsDirty { get; }
    void MakeDirty();

    Task AddColorSchemeAsync(string jsonData);
}
