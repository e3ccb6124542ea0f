using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using Zaldaren.ThreeSixty.Design.Deployment;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// The signed-in user shown in the header: the session's email address, the name from the
/// service's profile, the avatar handed in by the profile loader, and the channels of the listed
/// products in label order. It is visible only while a session is signed in.
/// </summary>
internal sealed class Profile : NotifyPropertyChangedSource, IProfile, IAvatarListener, ISessionListener
{
    private readonly IProfileFactory profileFactory;
    private readonly IProducts products;
    private readonly IComparer<Design.ViewModel.ILabel> labelComparer;
    private BitmapSource? avatar;
    private string? emailAddress;
    private string? name;
    private Visibility visibility = Visibility.Collapsed;

    public Profile(IProfileFactory profileFactory, IProducts products, IComparer<Design.ViewModel.ILabel> labelComparer)
    {
        this.profileFactory = profileFactory;
        this.products = products;
        this.labelComparer = labelComparer;
        products.Updated += (_, _) => NotifyPropertyChanged(nameof(Channels));
    }

    public BitmapSource? Avatar { get => avatar; private set => SetField(ref avatar, value); }

    public IEnumerable<Design.ViewModel.ILabel> Channels => products
        .Select(product => product.Channel)
        .Distinct()
        .Select(channel => (Design.ViewModel.ILabel)new ProductChannelLabel(channel))
        .OrderBy(label => label, labelComparer)
        .ToList();

    public string? EmailAddress { get => emailAddress; set => SetField(ref emailAddress, value); }

    public string? Name { get => name; private set => SetField(ref name, value); }

    public Visibility Visibility { get => visibility; private set => SetField(ref visibility, value); }

    public async Task UpdateAsync(ISession newSession)
    {
        if (newSession?.SignInResult?.IsSignedIn != true)
        {
            EmailAddress = null;
            Name = null;
            Avatar = null;
            Visibility = Visibility.Collapsed;
            return;
        }

        EmailAddress = newSession.EmailAddress;
        var profileMeta = await profileFactory.LoadAsync().ConfigureAwait(false);
        Name = profileMeta == null ? null : $"{profileMeta.FirstName} {profileMeta.LastName}".Trim();
        Visibility = Visibility.Visible;
    }

    public void Update(Stream avatarStream)
    {
        if (avatarStream == null)
        {
            Avatar = null;
            return;
        }

        var bitmap = new BitmapImage();
        bitmap.BeginInit();
        bitmap.CacheOption = BitmapCacheOption.OnLoad;
        bitmap.StreamSource = avatarStream;
        bitmap.EndInit();
        bitmap.Freeze();
        Avatar = bitmap;
    }
}
