/*
 * Opens the modal character browser for adding, editing or replacing characters, poses and
 * expressions. Each public entry point differs only in the lambda it passes to ShowCharacters.
 * That lambda builds the browser model through the dependency injector with a start page, and the
 * Replace variants also set isReplacingCharacter. ShowCharacters refuses to open when the
 * character factory is invalid, or when the user is not connected and nothing is downloaded. Only
 * after those checks does it create the model and show the form, returning the selected
 * configuration on OK and null otherwise.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.ContentLibrary.Resources.Properties;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.ContentLibrary.ViewModel.Characters;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Model;
using IMessageBox = Zaldaren.Windows.Forms.IMessageBox;

namespace Zaldaren.ContentLibrary.View.Internal
{
    internal sealed class CharacterView : View, ISingleCharacterView
    {
        private readonly ICacheFactory cacheFactory;
        private readonly ICharacterFactory characterFactory;
        private readonly ICharacterUsages characterUsages;
        private readonly IDependencyInjector dependencyInjector;
        private readonly ICharacterFormFactory characterFormFactory;
        private readonly IUrlHandler urlHandler;
        private readonly IInProductContent inProductContent;
        private readonly Func<bool> isUserInTrialFunc;
        private readonly ICachedBitmapPrimitiveChecksumValidator checksumValidator;

        /// <summary>
        /// True when at least one library entry is downloaded; an empty library yields false. It
        /// may scan every meta, so ShowCharacters evaluates it only when not connected.
        /// </summary>
        private bool AreAnyCharactersDownloaded => characterFactory.Library.Metas.Any(meta => characterFactory.Library.IsDownloaded(meta.Id));

        /// <summary>
        /// messageBox and metroColorTable used below come from the base View; the other
        /// dependencies are kept here for the model factory lambdas.
        /// </summary>
        public CharacterView(ICacheFactory cacheFactory, IMetroColorTable metroColorTable, IMessageBox messageBox, IBuildConfiguration buildConfiguration, ICharacterFactory characterFactory,
            ICharacterUsages characterUsages, IDependencyInjector dependencyInjector, ICharacterFormFactory characterFormFactory, IUrlHandler urlHandler, IInProductContent inProductContent,
            Func<bool> isUserInTrialFunc, ICachedBitmapPrimitiveChecksumValidator checksumValidator)
            : base(metroColorTable, messageBox, buildConfiguration)
        {
            this.cacheFactory = cacheFactory;
            this.characterFactory = characterFactory;
            this.characterUsages = characterUsages;
            this.dependencyInjector = dependencyInjector;
            this.characterFormFactory = characterFormFactory;
            this.urlHandler = urlHandler;
            this.inProductContent = inProductContent;
            this.isUserInTrialFunc = isUserInTrialFunc;
            this.checksumValidator = checksumValidator;
        }

        /// <summary>
        /// Opens the browser with no initial configuration or start page. The trial flag is read
        /// when the model is built, so it reflects that moment rather than construction time.
        /// </summary>
        public ICharacterConfiguration AddCharacter(System.Windows.Forms.IWin32Window owner, CropType cropType, ConnectionStatus connectionStatus)
            => ShowCharacters(owner, connectionStatus, () => dependencyInjector.Create(characterFactory, characterUsages, cacheFactory, connectionStatus, metroColorTable, cropType, urlHandler,
                inProductContent, isUserInTrialFunc.Invoke(), checksumValidator));

        /// <summary>
        /// Starts on the Character page with the existing configuration as the initial selection.
        /// </summary>
        public ICharacterConfiguration EditCharacter(System.Windows.Forms.IWin32Window owner, CropType cropType, ICharacterConfiguration existingCharacterConfiguration,
            ConnectionStatus connectionStatus) => ShowCharacters(owner, connectionStatus, () => dependencyInjector.Create(characterFactory, characterUsages, cacheFactory, connectionStatus,
            metroColorTable, cropType, urlHandler, inProductContent, isUserInTrialFunc.Invoke(), existingCharacterConfiguration, Page.Character, checksumValidator));

        /// <summary>
        /// Builds the model from the supplied factory and always passes false for the trial flag.
        /// The validity and offline checks in ShowCharacters still read the injected
        /// characterFactory, not this override.
        /// </summary>
        public ICharacterConfiguration EditSingleCharacter(System.Windows.Forms.IWin32Window owner, CropType cropType, ICharacterConfiguration existingCharacterConfiguration,
            ConnectionStatus connectionStatus, ICharacterFactory characterFactoryOverride) => ShowCharacters(owner, connectionStatus, () => dependencyInjector.Create(characterFactoryOverride,
            characterUsages, cacheFactory, connectionStatus, metroColorTable, cropType, urlHandler, inProductContent, false, existingCharacterConfiguration, Page.Character, checksumValidator));

        /// <summary>
        /// Takes connectionStatus before cropType, unlike EditCharacter, and starts on the Avatar
        /// page.
        /// </summary>
        public ICharacterConfiguration EditPhotographicPose(System.Windows.Forms.IWin32Window owner,
            ConnectionStatus connectionStatus, CropType cropType, IPhotographicCharacterConfiguration existingCharacterConfiguration)
            => ShowCharacters(owner, connectionStatus, () => dependencyInjector.Create(characterFactory, characterUsages, cacheFactory, connectionStatus, metroColorTable, cropType, urlHandler,
                inProductContent, isUserInTrialFunc.Invoke(), existingCharacterConfiguration, Page.Avatar, checksumValidator));

        /// <summary>
        /// Same argument order as EditPhotographicPose, starting on the Expression page.
        /// </summary>
        public ICharacterConfiguration EditIllustratedExpression(System.Windows.Forms.IWin32Window owner, ConnectionStatus connectionStatus, CropType cropType,
            IIllustratedCharacterConfiguration existingCharacterConfiguration) => ShowCharacters(owner, connectionStatus, () => dependencyInjector.Create(characterFactory, characterUsages,
            cacheFactory, connectionStatus, metroColorTable, cropType, urlHandler, inProductContent, isUserInTrialFunc.Invoke(), existingCharacterConfiguration, Page.Expression, checksumValidator));

        /// <summary>
        /// Replace any usages of a character that are not separately downloaded.
        /// </summary>
        public ICharacterConfiguration ReplaceCharacter(System.Windows.Forms.IWin32Window owner, CropType cropType, ICharacterConfiguration existingCharacterConfiguration,
            ConnectionStatus connectionStatus) => ShowCharacters(owner, connectionStatus, () => dependencyInjector.Create(characterFactory, characterUsages, cacheFactory, connectionStatus,
                metroColorTable, cropType, urlHandler, inProductContent, isUserInTrialFunc.Invoke(), isReplacingCharacter: true, initialConfiguration: existingCharacterConfiguration, desiredStartPage: Page.Character, checksumValidator));

        /// <summary>
        /// Replace any usages of a pose that are not separately downloaded.
        /// </summary>
        public ICharacterConfiguration ReplacePhotographicPose(System.Windows.Forms.IWin32Window owner,
            ConnectionStatus connectionStatus, CropType cropType, IPhotographicCharacterConfiguration existingCharacterConfiguration)
            => ShowCharacters(owner, connectionStatus, () => dependencyInjector.Create(characterFactory, characterUsages, cacheFactory, connectionStatus, metroColorTable, cropType,
                urlHandler, inProductContent, isUserInTrialFunc.Invoke(), isReplacingCharacter: true, existingCharacterConfiguration, Page.Avatar, checksumValidator));

        /// <summary>
        /// Replace any usages of a character expression that are not separately downloaded.
        /// </summary>
        public ICharacterConfiguration ReplaceIllustratedExpression(System.Windows.Forms.IWin32Window owner, ConnectionStatus connectionStatus, CropType cropType,
            IIllustratedCharacterConfiguration existingCharacterConfiguration) => ShowCharacters(owner, connectionStatus, () => dependencyInjector.Create(characterFactory, characterUsages,
                cacheFactory, connectionStatus, metroColorTable, cropType, urlHandler, inProductContent, isUserInTrialFunc.Invoke(), isReplacingCharacter: true, existingCharacterConfiguration, Page.Expression, checksumValidator));

        /// <summary>
        /// Returns null without opening anything when either check fails. The factory lambda is
        /// invoked only after both checks pass, so no browser model is built for a refused request.
        /// </summary>
        private ICharacterConfiguration ShowCharacters(System.Windows.Forms.IWin32Window owner, ConnectionStatus connectionStatus, Func<ICharacterBrowserModel> viewModelFactoryFunc)
        {
            if (!characterFactory.IsValid)
            {
                ShowInvalidStateWarning(owner);
                return null;
            }

            // When connected, short-circuit evaluation skips the download scan. Example: offline
            // with three metas and none downloaded shows the offline warning and returns null;
            // offline with one downloaded still opens the browser.
            if (connectionStatus != ConnectionStatus.Connected && !AreAnyCharactersDownloaded)
            {
                ShowConnectionStatusWarning(owner, connectionStatus);
                return null;
            }

            // The model and the form are both disposed when the dialog closes, whatever its
            // result.
            using (ICharacterBrowserModel model = viewModelFactoryFunc.Invoke())
            {
                using (IForm form = characterFormFactory.Create(model))
                {
                    // The selection is read inside the using blocks, before the model is disposed;
                    // any result other than OK gives null.
                    return form.ShowDialog(owner) == DialogResult.OK ? model.Selection.CharacterConfiguration : null;
                }
            }
        }

        /// <summary>
        /// ConnectionError gets the temporarily-unavailable text with the stock content URL
        /// formatted into it; every other non-connected status gets the plain offline text. Both
        /// use the Content Library caption, an OK button and a warning icon.
        /// </summary>
        private void ShowConnectionStatusWarning(System.Windows.Forms.IWin32Window owner, ConnectionStatus connectionStatus)
        {
            messageBox.Show(owner,
                connectionStatus == ConnectionStatus.ConnectionError
                    ? string.Format(ContentLibrary.Resources.Properties.Resources.LandaraIsTemporarilyUnavailableWithNoDownloadedCharacters, inProductContent.GetUrl(InProductContentId.StockContent, false))
                    : ContentLibrary.Resources.Properties.Resources.YouAreOfflineWithNoDownloadedCharacters, ContentLibrary.Resources.Properties.Resources.ContentLibrary, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
