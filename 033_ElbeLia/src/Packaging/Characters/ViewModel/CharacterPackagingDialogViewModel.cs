/*
 * Validates a character delivery folder, packages it as an illustrated or photographic character
 * pack, and decrypts photographic packs for a dialog. Events raised by IDirectories start
 * character-type detection and a consistency check. The result enables packaging and stores the
 * detected type in a field, and CreateCharacterPackCommand later switches on that field, so a
 * valid input must have been checked first. Each packaging run builds its own raw parts, character
 * factory and packager, reports progress through ProgressValue, and keeps the chosen thumbnail
 * configuration for the next photographic run. Decryption runs on a worker thread and adds log
 * lines through the captured synchronization context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Media;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Zaldaren;
using Zaldaren.ContentLibrary.Core;
using Zaldaren.ContentLibrary.View;
using Zaldaren.Diagnostics;
using Zaldaren.IO;
using ElbeLia.Packaging.Characters.Model;
using static ElbeLia.Packaging.Templates.DelegateFactories;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Wpf;
using Autofac.Features.Indexed;
using Microsoft.Extensions.Logging;
using Zaldaren.Doubles.IO;
using Zaldaren.Windows.Forms;
using IView = System.Windows.Forms.IWin32Window;
using ElbeLia.Packaging.Templates;
using ICommand = System.Windows.Input.ICommand;
using IWaitCursor = Zaldaren.Windows.Forms.IWaitCursor;

namespace ElbeLia.Packaging.Characters.ViewModel
{
    internal sealed class CharacterPackagingDialogViewModel : NotifyPropertyChangedSource, ICharacterPackagingDialogViewModel
    {
        /// <summary>
        /// These messages reach the user through the Warning and Error events, StatusText or
        /// message boxes. NonEmptyOutputFolderFormatMessage takes the output path as its {0}
        /// argument.
        /// </summary>
        private const string InvalidInputFolderMessage = "The input folder path is either invalid or nonexistent. Please enter a valid folder path.";
        private const string InvalidOutputFolderMessage = "The output folder path is invalid. Please enter a valid folder path.";
        private const string NonEmptyOutputFolderFormatMessage = "The folder '{0}' is not empty. Creating a character pack in this location may cause files to be overwritten.";
        private const string LockedThumbnailsMessage = "An error occured when attempting to create thumbnails.zip. The file may be locked or read-only.";
        private const string SuccessMessage = "The package was created successfully!";
        private const string FailureMessage = "The delivery was unable to be packaged successfully!";
        private const string DeliveryTypeCouldNotBeDetected = "The character type of the delivery could not be detected. The non-metadata files in the directory must all have the same extension.";

        private bool isBusy;
        private string statusText;
        private int progressValue;
        private CharacterPackagingTab currentTab;
        private bool canStartPackaging;
        private IView owner;
        /// <summary>
        /// Set by CheckConsistencyAsync and read by CreateCharacterPackAsync. A failed detection
        /// throws before the assignment, so the previous value stays in place.
        /// </summary>
        private CharacterType characterType;
        /// <summary>
        /// Thumbnail configuration from the latest packaging run. A photographic run offers it as
        /// the dialog default, so the user's last choice is preselected. An illustrated run
        /// overwrites it with an illustrated configuration.
        /// </summary>
        private ICharacterConfiguration selectedConfiguration;
        private readonly IWaitCursor waitCursor;
        private readonly IFileSystem fileSystem;
        private readonly ICharacterTypeDetector characterTypeDetector;
        /// <summary>
        /// Autofac keyed lookup that holds one consistency checker per CharacterType, picked with
        /// the detected type.
        /// </summary>
        private readonly IIndex<CharacterType, ICharacterConsistencyChecker> characterConsistencyCheckers;
        /// <summary>
        /// Called once per packaging run with a value callback and a reset callback to build that
        /// run's progress observer.
        /// </summary>
        private readonly ProgressObserver progressObserverFactory;
        /// <summary>
        /// Changed only by LogDecryptionMessage, which the decryption worker reaches through the
        /// captured context.
        /// </summary>
        private readonly List<string> decryptionLogMessages;
        private readonly PackagingFactory packagingFactory;

        public event EventHandler<string> Warning;
        public event EventHandler<string> Error;

        public bool IsBusy
        {
            get { return isBusy;}
            set
            {
                if (value == isBusy)
                {
                    return;
                }

                isBusy = value;
                NotifyPropertyChanged(nameof(IsBusy));
            }
        }

        public string StatusText
        {
            get { return statusText; }
            set
            {
                // The comparison ignores case, so changing "Done" to "DONE" raises no
                // PropertyChanged and keeps the old text.
                if (string.Equals(statusText, value, StringComparison.CurrentCultureIgnoreCase))
                {
                    return;
                }

                statusText = value;
                NotifyPropertyChanged(nameof(StatusText));
            }
        }

        public int ProgressValue
        {
            get { return progressValue; }
            set
            {
                if (value == progressValue)
                {
                    return;
                }

                progressValue = value;
                NotifyPropertyChanged(nameof(ProgressValue));
            }
        }

        public IDirectories Directories { get; }

        public ICommand CreateCharacterPackCommand { get; }

        public ICommand DecryptCommand { get; }

        public CharacterPackagingTab CurrentTab
        {
            get { return currentTab; }
            set
            {
                if (value == currentTab)
                {
                    return;
                }

                currentTab = value;
                NotifyPropertyChanged(nameof(CurrentTab));
            }
        }

        public bool CanStartPackaging
        {
            // Reports false while busy even when the stored flag is true, so a running check or
            // packaging run blocks a new start.
            get { return canStartPackaging && !IsBusy; }
            set
            {
                if (value == canStartPackaging)
                {
                    return;
                }

                canStartPackaging = value;
                NotifyPropertyChanged(nameof(CanStartPackaging));
            }
        }

        public string DecryptionLogMessages
        {
            // Rebuilt on every read by joining all messages with newlines. An empty list gives an
            // empty string.
            get { return string.Join(Environment.NewLine, decryptionLogMessages); }
        }

        public CharacterPackagingDialogViewModel(IWaitCursor waitCursor, IDirectories directories, IFileSystem fileSystem, ICharacterTypeDetector characterTypeDetector, IIndex<CharacterType, ICharacterConsistencyChecker> characterConsistencyCheckers, ProgressObserver progressObserverFactory)
        {
            this.progressObserverFactory = progressObserverFactory;
            this.waitCursor = waitCursor;
            this.fileSystem = fileSystem;
            this.characterTypeDetector = characterTypeDetector;
            this.characterConsistencyCheckers = characterConsistencyCheckers;
            packagingFactory = new PackagingFactory(new CryptorFactory());

            Directories = directories;
            CreateCharacterPackCommand = new AsyncCommand(CreateCharacterPackAsync);
            DecryptCommand = new AsyncCommand(DecryptAsync);
            CurrentTab = CharacterPackagingTab.CreatePackage;
            // Packaging stays disabled until an input folder passes the consistency check in the
            // ValidInputDirectory handler below.
            CanStartPackaging = false;
            decryptionLogMessages = new List<string>();

            directories.InvalidInputDirectory += (_, __) =>
            {
                ReportError(InvalidInputFolderMessage);
            };

            // The check is awaited with ConfigureAwait(true), so the property updates after it run
            // back on the context that raised the event.
            directories.ValidInputDirectory += async (_, __) =>
            {
                (var validConsitency, var hasWarning, var message) = await CheckConsistencyAsync().ConfigureAwait(true);

                if (validConsitency)
                {
                    IsBusy = false;
                    CanStartPackaging = true;

                    if (!hasWarning)
                    {
                        ReportWarning(message);
                    }

                    StatusText = message;
                }
                else
                {
                    // A failed detection or check disables packaging. StatusText keeps whatever it
                    // held before.
                    CanStartPackaging = false;
                    ReportError(message);
                }
            };

            directories.InvalidOutputDirectory += (_, __) =>
            {
                ReportError(InvalidOutputFolderMessage);
            };

            directories.NonEmptyOutputDirectory += (_, __) =>
            {
                // Reads directories.Output when the event is raised. The Output setter stores the
                // new path before raising the event, so the message names the folder that was just
                // assigned.
                ReportWarning(string.Format(NonEmptyOutputFolderFormatMessage, directories.Output));
            };
        }

        public void SetWindowOwner(IView window)
        {
            // The owner becomes the parent of the thumbnail selection dialog and stays null until
            // this is called.
            owner = window;
        }

        /// <summary>
        /// Sets IsBusy and shows a wait cursor while it detects the character type of
        /// Directories.Input and runs that type's checker, passing the checker's tuple through
        /// unchanged. A detection ArgumentException becomes (false, false,
        /// DeliveryTypeCouldNotBeDetected) instead of propagating, but an exception from the
        /// checker propagates. The finally block clears IsBusy on every path, including the early
        /// return.
        /// </summary>
        private async Task<(bool isValidConsistency, bool hasWarning, string message)> CheckConsistencyAsync()
        {
            IsBusy = true;
            try
            {
                using (waitCursor.Show())
                {
                    try
                    {
                        // Stored in the field before the check runs, so CreateCharacterPackAsync
                        // packages with the type found here.
                        characterType = characterTypeDetector.Detect(Directories.Input);
                    }
                    catch (ArgumentException)
                    {
                        return (false, false, DeliveryTypeCouldNotBeDetected);
                    }

                    return await characterConsistencyCheckers[characterType].CheckAsync(Directories.Input).ConfigureAwait(true);
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Reads the input and output paths once at the start, then packages according to the type
        /// found by the last consistency check. Any exception, including the rethrown access and
        /// I/O errors, is logged, shown as FailureMessage and written to StatusText. IsBusy is
        /// cleared in finally on every path.
        /// </summary>
        private async Task CreateCharacterPackAsync()
        {
            string inputDirectoryPath = Directories.Input;
            string outputDirectoryPath = Directories.Output;

            // The first callback copies progress into ProgressValue. The second resets the bar to
            // 0.
            IObserver<int> progressObserver = progressObserverFactory(value => ProgressValue = value, () => ProgressValue = 0);

            IsBusy = true;

            try
            {
                switch (characterType)
                {
                    case CharacterType.Illustrated:
                        {
                            await PackageIllustratedAsync(progressObserver, new FileSystemCleaner(), inputDirectoryPath, outputDirectoryPath)
                                .ConfigureAwait(true);
                            break;
                        }
                    case CharacterType.Photographic:
                        {
                            await PackagePhotographicAsync(progressObserver, inputDirectoryPath, outputDirectoryPath)
                                .ConfigureAwait(true);
                            // Null means PackagePhotographicAsync returned without packaging, so
                            // the success status and sound are skipped.
                            if (selectedConfiguration == null)
                            {
                                return;
                            }
                            break;
                        }
                    default:
                        {
                            // Any characterType other than the two handled values ends in the
                            // catch below as a packaging failure.
                            throw new ArgumentOutOfRangeException();
                        }
                }
                
                // Reached only when packaging completed. A cancelled selection returns above and a
                // locked-file error is rethrown to the catch below.
                StatusText = SuccessMessage;
                ProgressValue = 0;
                SystemSounds.Asterisk.Play();
            }
            catch (Exception exception)
            {
                Loggers.CharacterPackager.LogError(exception, "Failed to package character: {ExceptionMessage}", exception.FullMessage());
                MessageBoxEx.ShowError(FailureMessage);
                StatusText = FailureMessage;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Builds an illustrated pack from the files in Directories.Input. It parses them into raw
        /// parts, builds a character factory over those parts, and takes the first meta in the
        /// factory's library as the character to package. Renderers for poses and thumbnails come
        /// from that factory, and the packager writes to outputDirectoryPath. StatusText is cleared
        /// first so old text does not stay visible during the run.
        /// </summary>
        private async Task PackageIllustratedAsync(
            IObserver<int> progressObserver, 
            IFileSystemCleaner fileSystemCleaner,
            string inputDirectoryPath, 
            string outputDirectoryPath)
        {
            StatusText = string.Empty;

            RawIllustratedCharacterPartsFactory rawIllustratedCharacterPartsFactory = new RawIllustratedCharacterPartsFactory();
            IRawIllustratedCharacterParts rawParts = rawIllustratedCharacterPartsFactory.Create(fileSystem, Zaldaren.ThreeSixty.Facade.Factory.CharacterFactory.IllustratedCharacterFactory.FileNameParser, new IllustratedCharacterPartFactory(), Directories.Input);
            CharacterFactory characterFactory = new CharacterFactory(packagingFactory.CreateCharacterFactory(), new RawIllustratedCharacterPartFactory(rawParts));
            // First() throws InvalidOperationException when the library has no metas, and the
            // caller reports that as a failure.
            ICharacterMeta meta = characterFactory.Library.Metas.First();
            IllustratedCharacter character = new IllustratedCharacter(new RawIllustratedCharacterPartFactory(rawParts));
            ZipStreamContainerFactory zipStreamContainerFactory = new ZipStreamContainerFactory();

            // Thumbnails for an illustrated pack always use the neutral front-facing pose and expression.
            selectedConfiguration = characterFactory.CharacterConfigurationFactory.CreateIllustrated(meta.Id, IllustratedCharacterExpression.Neutral, IllustratedCharacterPose.Neutral, IllustratedCharacterPerspective.Front);
            IllustratedCharacterPackager packager = new IllustratedCharacterPackager(progressObserver, fileSystem, fileSystemCleaner, zipStreamContainerFactory, rawParts, new IllustratedCharacterPartSerializer(),
                new IllustratedCharacterPoses(new IllustratedCharacterPosesFactory(), characterFactory.IllustratedCharacterRenderer, zipStreamContainerFactory, fileSystem, character.Id), 
                new IllustratedCharacterThumbnails(characterFactory.IllustratedCharacterRenderer, selectedConfiguration as IIllustratedCharacterConfiguration, character.Id), new CryptorFactory());
            
            await packager.CreateAsync(outputDirectoryPath).ConfigureAwait(true);
        }

        /// <summary>
        /// Asks the user for a thumbnail pose before building anything. If the selection comes back
        /// null, nothing is written. The chosen pose id goes to both the packager and the
        /// thumbnails, and the packager is disposed once CreateAsync completes or throws.
        /// </summary>
        private async Task PackagePhotographicAsync(IObserver<int> progressObserver, string inputDirectoryPath, string outputDirectoryPath)
        {
            StatusText = string.Empty;
            // The "as" cast gives null when the previous run stored an illustrated configuration,
            // so the dialog then falls back to the first pose of the first meta.
            selectedConfiguration = SelectPhotographicCharacterConfiguration(selectedConfiguration as IPhotographicCharacterConfiguration);

            if (selectedConfiguration == null)
            {
                return;
            }

            RawPhotographicCharacterPosesFactory rawPhotographicCharacterPosesFactory = new RawPhotographicCharacterPosesFactory();
            IRawPhotographicCharacterPoses rawPoses = rawPhotographicCharacterPosesFactory.Create(fileSystem, inputDirectoryPath);
            PhotographicCharacterPoseFactory poseFactory = new PhotographicCharacterPoseFactory();
            PhotographicCharacterPoseSerializer poseSerializer = new PhotographicCharacterPoseSerializer();
            ZipStreamContainerFactory zipStreamContainerFactory = new ZipStreamContainerFactory();
            CharacterFactory characterFactory = new CharacterFactory(packagingFactory.CreateCharacterFactory(), rawPoses);

            using (PhotographicCharacterPackager packager = new PhotographicCharacterPackager(progressObserver, fileSystem, rawPoses, ((IPhotographicCharacterConfiguration)selectedConfiguration).PoseId, poseFactory, poseSerializer,
                new PhotographicCharacterThumbnails(rawPoses, ((IPhotographicCharacterConfiguration)selectedConfiguration).PoseId, fileSystem), zipStreamContainerFactory, characterFactory.PhotographicCharacterFactory.PoseMap, new RubyCaseJsonConvertSerializer(), new CryptorFactory(),
                new PackagingFactory(new CryptorFactory()).CreatePhotographicCharacterCryptorFactory()))
                {
                    try
                    {
                        await packager.CreateAsync(outputDirectoryPath).ConfigureAwait(true);
                    }
                    catch (UnauthorizedAccessException)
                    {
                        MessageBoxEx.ShowError(LockedThumbnailsMessage);
                        throw;
                    }
                    catch (System.IO.IOException)
                    {
                        MessageBoxEx.ShowError(LockedThumbnailsMessage);
                        throw;
                    }
                }
        }

        /// <summary>
        /// Loads the raw poses from Directories.Input to build a character factory for the
        /// selection dialog. With no default, the first pose of the first meta is preselected. For
        /// example, with defaultConfiguration null and meta poses [p1, p2], the dialog opens on p1;
        /// with an earlier choice, that choice is offered instead.
        /// </summary>
        private ICharacterConfiguration SelectPhotographicCharacterConfiguration(ICharacterConfiguration defaultConfiguration)
        {
            RawPhotographicCharacterPosesFactory rawPhotographicCharacterPosesFactory = new RawPhotographicCharacterPosesFactory();
            IRawPhotographicCharacterPoses rawPoses = rawPhotographicCharacterPosesFactory.Create(fileSystem, Directories.Input);
            CharacterFactory characterFactory = new CharacterFactory(packagingFactory.CreateCharacterFactory(), rawPoses);
            // The cast expects the library's first meta to be photographic. Otherwise it throws
            // InvalidCastException, which CreateCharacterPackAsync catches.
            IPhotographicCharacterMeta meta = (IPhotographicCharacterMeta) characterFactory.Library.Metas.First();
            ICharacterConfiguration configuration = defaultConfiguration ?? characterFactory.CharacterConfigurationFactory.CreatePhotographic(meta.Id, meta.Poses.First().Id);
            return SelectThumbnailConfiguration(configuration, characterFactory);
        }

        private ICharacterConfiguration SelectThumbnailConfiguration(ICharacterConfiguration defaultConfiguration, ICharacterFactory characterFactory)
        {
            // Opens the single-character editor parented to owner, offline and with
            // CropType.Unknown. The editor's return value becomes the selected configuration.
            return ((ISingleCharacterView)Zaldaren.ContentLibrary.View.Factory.View).EditSingleCharacter(owner, CropType.Unknown, defaultConfiguration, ConnectionStatus.Offline, characterFactory);
        }

        private Task DecryptAsync()
        {
            // A missing folder raises Error and returns a task that has already completed, so the
            // command finishes at once.
            if (!System.IO.Directory.Exists(Directories.Decrypt))
            {
                ReportError("Invalid directory " + Directories.Decrypt);
                return Task.FromResult(false);
            }

            // Decryption runs on a thread-pool thread. Each log message is passed back to the
            // calling context, so the list and PropertyChanged are touched on the UI thread.
            SynchronizationContext uiContext = SynchronizationContext.Current ?? new SynchronizationContext();
            return Task.Run(() =>
            {
                PhotographicCharacterDecryptor decryptor = new PhotographicCharacterDecryptor(new CryptorFactory(), new PackagingFactory(new CryptorFactory()).CreatePhotographicCharacterCryptorFactory(), new ZipStreamContainerFactory());
                // Send blocks the worker until the message has been added, which keeps the log in
                // order. With the fallback context, Send runs the delegate directly on the worker
                // thread.
                decryptor.Decrypt(Directories.Decrypt, message => uiContext.Send(_ => LogDecryptionMessage(message), null));
            });
        }

        private void LogDecryptionMessage(string message)
        {
            // Each message is appended, then PropertyChanged is raised for the joined
            // DecryptionLogMessages so a bound view rereads it.
            decryptionLogMessages.Add(message);
            NotifyPropertyChanged(nameof(DecryptionLogMessages));
        }

        private void ReportWarning(string message)
        {
            // Both report helpers do nothing when no handler is attached.
            Warning?.Invoke(this, message);
        }

        private void ReportError(string message)
        {
            Error?.Invoke(this, message);
        }
    }
}
