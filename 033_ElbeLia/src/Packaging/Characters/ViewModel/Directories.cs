/*
 * Holds the input, output and decrypt folder paths for the packaging dialog and turns each input
 * or output assignment into validity events. A valid input also moves Output to a folder named
 * after the input under MyDocuments, for as long as the user has not chosen an output of their
 * own. The usingDefaultDirectory flag tracks that and is set to true only in the constructor.
 * Output is validated on every assignment, even when the value is unchanged. Decrypt is stored
 * without validation.
 */
using System;
using System.Linq;
using Zaldaren.Doubles;
using Zaldaren.Doubles.IO;
using Zaldaren.IO;

namespace ElbeLia.Packaging.Characters.ViewModel
{
    internal sealed class Directories : NotifyPropertyChangedSource, IDirectories
    {
        private const string AnyFile = "*.*";
        
        private string input;
        private string output;
        private string decrypt;

        /// <summary>
        /// True until Output is set to something other than the default for the current input. Once
        /// it is cleared, later inputs no longer move the output.
        /// </summary>
        private bool usingDefaultDirectory;

        private readonly IEnvironment environment;
        private readonly IFileSystem fileSystem;
        private readonly IPathHelper pathHelper;
        
        public event EventHandler ValidInputDirectory;
        public event EventHandler InvalidInputDirectory;

        public event EventHandler ValidOutputDirectory;
        public event EventHandler InvalidOutputDirectory;

        public event EventHandler NonEmptyOutputDirectory;

        public string Input
        {
            get { return input; }
            set
            {
                // string.Equals accepts null on either side. A null value differs from any
                // non-null input.
                if (!string.Equals(input, value))
                {
                    input = value;
                    // The input must be a valid path and an existing directory. A valid path to a
                    // folder that does not exist raises InvalidInputDirectory.
                    if (!pathHelper.IsValidFilePath(input) || !fileSystem.DirectoryExists(input))
                    {
                        NotifyInvalidInputDirectory();
                    }
                    else
                    {
                        // Handlers run before Output is updated, so a handler that reads Output
                        // still sees the previous value.
                        NotifyValidInputDirectory();
                        if (usingDefaultDirectory)
                        {
                            // Goes through the Output setter, so the new path is validated and
                            // checked for files. The value equals the default, so the flag stays
                            // set.
                            Output = DefaultOutputDirectoryPath;
                        }
                    }
                }

                // Raised whether or not the value changed.
                NotifyPropertyChanged(nameof(Input));
            }
        }

        public string Output
        {
            get { return output; }
            set
            {
                // An assignment made while Input is empty also clears the flag.
                if (string.IsNullOrEmpty(Input) || !value.Equals(DefaultOutputDirectoryPath))
                {
                    usingDefaultDirectory = false;
                }

                output = value;
                if (!pathHelper.IsValidFilePath(output))
                {
                    NotifyInvalidOutputDirectory();
                }
                else
                {
                    // Counts files in all subfolders, so a folder holding only empty subfolders is
                    // not reported. A valid path that does not exist yet is accepted as an output.
                    if (fileSystem.DirectoryExists(output) && fileSystem.DirectoryGetFiles(output, AnyFile, System.IO.SearchOption.AllDirectories).Any())
                    {
                        NotifyNonEmptyOutputDirectory();
                    }

                    // A non-empty folder raises both the warning and ValidOutputDirectory, in that
                    // order.
                    NotifyValidOutputDirectory();
                }

                NotifyPropertyChanged(nameof(Output));
            }
        }

        public string Decrypt
        {
            get { return decrypt; }
            set
            {
                if (Equals(decrypt, value))
                {
                    return;
                }

                decrypt = value;
                NotifyPropertyChanged(nameof(Decrypt));
            }
        }

        /// <summary>
        /// Example: Input "D:\deliveries\Knight" gives MyDocuments\Knight. An invalid Input gives
        /// an empty string.
        /// </summary>
        private string DefaultOutputDirectoryPath
        {
            get
            {
                if (pathHelper.IsValidFilePath(Input))
                {
                    return System.IO.Path.Combine(environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), new System.IO.DirectoryInfo(Input).Name);
                }
                
                return string.Empty;
            }
        }

        public Directories(IEnvironment environment, IFileSystem fileSystem, IPathHelper pathHelper)
        {
            this.environment = environment;
            this.fileSystem = fileSystem;
            this.pathHelper = pathHelper;
            input = string.Empty;
            output = string.Empty;
            usingDefaultDirectory = true;
        }

        private void NotifyValidInputDirectory()
        {
            OnValidInputDirectory(EventArgs.Empty);
        }

        private void OnValidInputDirectory(EventArgs args)
        {
            ValidInputDirectory?.Invoke(this, args);
        }

        private void NotifyInvalidInputDirectory()
        {
            OnInvalidInputDirectory(EventArgs.Empty);
        }

        private void OnInvalidInputDirectory(EventArgs args)
        {
            InvalidInputDirectory?.Invoke(this, args);
        }

        private void NotifyValidOutputDirectory()
        {
            OnValidOutputDirectory(EventArgs.Empty);
        }

        private void OnValidOutputDirectory(EventArgs args)
        {
            ValidOutputDirectory?.Invoke(this, args);
        }

        private void NotifyInvalidOutputDirectory()
        {
            OnInvalidOutputDirectory(EventArgs.Empty);
        }

        private void OnInvalidOutputDirectory(EventArgs args)
        {
            InvalidOutputDirectory?.Invoke(this, args);
        }

        private void NotifyNonEmptyOutputDirectory()
        {
            OnNonEmptyOutputDirectory(EventArgs.Empty);
        }

        private void OnNonEmptyOutputDirectory(EventArgs args)
        {
            NonEmptyOutputDirectory?.Invoke(this, args);
        }
    }
}
