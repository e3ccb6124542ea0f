/*
 * Wraps an AdminProfile as a combo box entry whose text is the admin's first and last name.
 * Construction starts a fire-and-forget download of the profile's "micro" avatar to show as the
 * item image. Any failure during the download is swallowed, and the item then has no image.
 */
using System.Drawing;
using System.IO;
using System.Net.Http;
using Zaldaren.Design.ReachThreeSixty;
using Zaldaren.Windows.Forms.Metro;

using Action = System.Action;
using ComboBox = Zaldaren.Windows.Forms.Metro.MetroComboBox;
using System.Threading.Tasks;

namespace Zaldaren.Design.Publish.ReachThreeSixty;

internal class ReachAdminComboBoxItem : MetroComboBoxItem
{
    public AdminProfile AdminProfile
    {
        get
        {
            return Object as AdminProfile;
        }
    }

    public ReachAdminComboBoxItem(AdminProfile adminProfile)
    {
        Object = adminProfile;
        Text = adminProfile.FirstName + " " + adminProfile.LastName;

        ItemHeight = 44;
        IsEnabled = true;

        // This call is not awaited, so the constructor returns at once and the image arrives
        // later, when the download finishes.
        LoadAvatarAsync().Forget();
    }

    private async Task LoadAvatarAsync()
    {
        try
        {
            // A profile without a "micro" avatar entry makes no request and keeps no image.
            if (!AdminProfile.Avatars.TryGetValue("micro", out string uri))
            {
                return;
            }

            using HttpClient client = new();
            using HttpResponseMessage response = await client.GetAsync(uri).ConfigureAwait(true);

            if (response.IsSuccessStatusCode)
            {
                using MemoryStream memoryStream = new(await response.Content.ReadAsByteArrayAsync().ConfigureAwait(true));
                using Image image = Image.FromStream(memoryStream);

                Image = image;
            }
        }
        catch
        {
            // Ignore.
        }
    }
}
