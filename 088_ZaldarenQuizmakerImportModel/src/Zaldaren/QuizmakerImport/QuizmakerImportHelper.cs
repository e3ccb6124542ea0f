/*
 * Loads a quiz with an external authoring application's own assemblies and turns it into a
 * serializable QuizProject, or upgrades an older quiz file and saves it in the newer format. Both
 * public entry points first record the archive and assembly paths, then take a reference-counted
 * hold through OpenRead, which extracts the password-protected application archive into the
 * assembly folder if the executable is missing. They then hook assembly resolution to that folder,
 * load the executable and two DLLs, and drive their types by name with reflection. Errors are
 * reported silently, and callers receive false or null instead.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Zaldaren.Drawing;
using ICSharpCode.SharpZipLib.Zip;
using Zaldaren.QuizmakerImport.Model;

namespace Zaldaren.QuizmakerImport;

public sealed class QuizmakerImportHelper : InfiniteLifetimeMarshalByRefObject
{
    /// <summary>
    /// Password applied to the archive before extraction in Open.
    /// </summary>
    private const string Password = "ZIP_PASSWORD_PLACEHOLDER";
    private string assemblypath = string.Empty;
    /// <summary>
    /// Number of outstanding holds taken through Open. It is guarded by openLock, together with the
    /// extraction check.
    /// </summary>
    private int openCount;
    private readonly object openLock = new();
    private string qmpath = string.Empty;

    // we need to ensure that all calls open the Quizmaker ZipFile, so use OpenRead()
    internal void Open()
    {
        // Extraction is checked only when the count is 0, and happens only if the executable is
        // missing from assemblypath, so an already extracted folder is reused. Every call
        // increments the count, whether it extracts or not, and must be balanced by Close.
        lock (this.openLock)
        {
            if (this.openCount == 0)
            {
                if (!File.Exists(Path.Combine(this.assemblypath, "Quizmaker.exe")))
                {
                    // The archive at qmpath is opened, given the password, unpacked into
                    // assemblypath and then disposed at the end of this block. Both paths must be
                    // set before Open runs, which the public methods do first.
                    using var zipFile = new ZipFile(this.qmpath);
                    zipFile.Password = Password;
                    Zaldaren.IO.Zip.UnZipFiles(zipFile, this.assemblypath);
                }
            }
            this.openCount++;
        }
    }

    internal void Close()
    {
        lock (this.openLock)
        {
            // Clamped at zero, so an extra Close cannot make the count negative. For example,
            // Close with the count at 0 leaves it at 0, and the next Open still checks for
            // extraction.
            this.openCount--;
            if (this.openCount < 0)
            {
                this.openCount = 0;
            }
        }
    }

    //called on a separate AppDomain
    public bool Upgrade09To13(string quizFilePath, string newFilePath, string qmPath, string assemblyPath)
    {
        // The paths are stored before OpenRead because its constructor calls Open, which reads
        // them.
        this.qmpath = qmPath;
        this.assemblypath = assemblyPath;
        using (new OpenRead(this))
        {
            // The resolve handler is attached for the length of the call and removed in finally,
            // so types in the loaded assemblies can find their dependencies in assemblyPath.
            AppDomain.CurrentDomain.AssemblyResolve += this.CurrentDomainAssemblyResolve;
            //call Quizmaker to open the Quiz
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The working directory is saved here and restored in finally, whether the conversion
            // succeeds or throws.
            var oldDir = Zaldaren.Configuration.WorkingDirectoryHelper.GetWorkingDirectory();
            try
            {
                var quizmakerFile = Path.Combine(assemblyPath, "Quizmaker.exe");
                var zaldarenFile = Path.Combine(assemblyPath, "Zaldaren.dll");
                var captureFile = Path.Combine(assemblyPath, "Capture.dll");
                var quizmakerAssembly = Assembly.LoadFile(quizmakerFile);
                var zaldarenAssembly = Assembly.LoadFile(zaldarenFile);
                var captureAssembly = Assembly.LoadFile(captureFile);
                //Set the entry Assembly.
                zaldarenAssembly.GetType("Zaldaren.Reflection.AssemblyEx")!.InvokeMember("SetEntryAssembly",
                    BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod, null, null,
                    [quizmakerAssembly]);
                // A new story file instance is created by reflection with no arguments.
                // ConvertAndReturn09Quiz may replace it through the ref parameter, and the result
                // is saved to newFilePath only if it is non-null.
                var storyFileType = captureAssembly.GetType("ElbeLia.StoryFile")!;
                object? story1 = storyFileType.InvokeMember("", BindingFlags.CreateInstance, null, null, []);
                this.ConvertAndReturn09Quiz(quizmakerAssembly, assemblyPath, quizFilePath, ref story1);
                if (story1 != null)
                {
                    storyFileType.InvokeMember("SaveToFile", BindingFlags.InvokeMethod, null, story1, [newFilePath]);
                }
            }
            catch (Exception ex)
            {
                // report silently and signal failure to the caller
                Instances.ErrorReporter.SendSilentlyAsync(ex).Forget();
                // Returning from the catch still runs the finally block, so the working directory
                // and the resolve handler are restored on failure too.
                return false;
            }
            finally
            {
                Zaldaren.Configuration.WorkingDirectoryHelper.SetWorkingDirectory(oldDir);
                AppDomain.CurrentDomain.AssemblyResolve -= this.CurrentDomainAssemblyResolve;
            }
        }

        // Reached only when the conversion did not throw.
        return true;
    }

    //called on a separate AppDomain
    public QuizProject? Import(string quizFilePath, string qmPath, string assemblyPath)
    {
        // Same setup and teardown as Upgrade09To13, but the result is a QuizProject built from the
        // loaded story instead of a saved file.
        this.qmpath = qmPath;
        this.assemblypath = assemblyPath;
        QuizProject? retVal = null;
        using (new OpenRead(this))
        {
            AppDomain.CurrentDomain.AssemblyResolve += this.CurrentDomainAssemblyResolve;
            //call Quizmaker to open the Quiz
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            var oldDir = Zaldaren.Configuration.WorkingDirectoryHelper.GetWorkingDirectory();
            try
            {
                var quizmakerFile = Path.Combine(assemblyPath, "Quizmaker.exe");
                var zaldarenFile = Path.Combine(assemblyPath, "Zaldaren.dll");
                var captureFile = Path.Combine(assemblyPath, "Capture.dll");
                var quizmakerAssembly = Assembly.LoadFile(quizmakerFile);
                var zaldarenAssembly = Assembly.LoadFile(zaldarenFile);
                var captureAssembly = Assembly.LoadFile(captureFile);
                //Set the entry Assembly.
                zaldarenAssembly.GetType("Zaldaren.Reflection.AssemblyEx")!.InvokeMember("SetEntryAssembly",
                    BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod, null, null,
                    [quizmakerAssembly]);
                var storyFileType = captureAssembly.GetType("ElbeLia.StoryFile")!;
                object? storyFile = storyFileType.InvokeMember("", BindingFlags.CreateInstance, null, null, []);
                // Older-format files go through the legacy conversion, which swaps storyFile for
                // the instance the application exposes as current. Any other file is loaded
                // directly into a fresh instance, with true as the second LoadFromFile argument.
                if (this.Is09Quiz(quizmakerAssembly, quizFilePath))
                {
                    this.ConvertAndReturn09Quiz(quizmakerAssembly, assemblyPath, quizFilePath, ref storyFile);
                }
                else
                {
                    storyFile = storyFileType.InvokeMember("", BindingFlags.CreateInstance, null, null, []);
                    storyFileType.InvokeMember("LoadFromFile", BindingFlags.InvokeMethod, null, storyFile,
                        [quizFilePath, true]);
                }
                //convert the Quiz to a serialisable QuizProject
                if (storyFile != null)
                {
                    // If either the story file or its Story is null, no project is built and
                    // retVal stays null.
                    object? story = storyFileType.InvokeMember("Story", BindingFlags.GetProperty, null, storyFile, []);
                    if (story != null)
                    {
                        //setting the current story file is required to ensure the Editing Context of the Story is set to this instance.
                        storyFileType.BaseType!.InvokeMember("Current",
                            BindingFlags.Static | BindingFlags.Public | BindingFlags.SetProperty, null, storyFile, [storyFile]);
                        // Built only after Current is set, and it is the value returned on
                        // success.
                        retVal = new QuizProject(story);
                    }
                }
            }
            catch (Exception ex)
            {
                // report silently and return null
                Instances.ErrorReporter.SendSilentlyAsync(ex).Forget();
            }
            finally
            {
                Zaldaren.Configuration.WorkingDirectoryHelper.SetWorkingDirectory(oldDir);
                AppDomain.CurrentDomain.AssemblyResolve -= this.CurrentDomainAssemblyResolve;
            }
        }

        // Null when loading or conversion failed, because exceptions are reported and not rethrown.
        return retVal;
    }

    /// <summary>
    /// Resolves dependencies of the loaded assemblies. Satellite resource assemblies are declined.
    /// Otherwise a DLL named after the simple assembly name is loaded from assemblypath if it
    /// exists. A bare name with no version or culture parts is also matched against assemblies
    /// already loaded in the domain.
    /// </summary>
    private Assembly? CurrentDomainAssemblyResolve(object? sender, ResolveEventArgs args)
    {
        var assemblyNameParts = args.Name.Split(',');
        if (assemblyNameParts.Length > 0)
        {
            if (assemblyNameParts[0].EndsWith(".resources", StringComparison.Ordinal))
            {
                //loading resources is non-blocking
                //so if can't find resource, just return null
                //otherwise any Forms will not get displayed.
                return null;
            }

            //load from the Quizmaker directory
            var localFile = Path.Combine(this.assemblypath, $"{assemblyNameParts[0]}.dll");
            // Only a .dll with that simple name is probed in the assembly folder.
            if (localFile.Length > 0 && File.Exists(localFile))
            {
                return Assembly.LoadFrom(localFile);
            }
            //Otherwise, try to find the loaded assembly

            if (assemblyNameParts.Length == 1)
            {
                // Runs only for a bare name. A loaded assembly matches when its full name starts
                // with that name plus a comma, so "Foo" matches "Foo, Version=..." but not
                // "FooBar, Version=...".
                foreach (Assembly loadedAssembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (loadedAssembly.FullName!.StartsWith(args.Name + ",", StringComparison.OrdinalIgnoreCase))
                    {
                        return loadedAssembly;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Calls the application's static IsLegacyQuiz checker to decide whether the file is in the
    /// older format that must be converted before loading.
    /// </summary>
    private bool Is09Quiz(Assembly quizmakerAssembly, string filePath)
    {
        var legacyProjectChecker = quizmakerAssembly.GetType("ElbeLia.Import.LegacyProjectChecker");
        return (bool)legacyProjectChecker!.InvokeMember("IsLegacyQuiz",
            BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod, null, null, [filePath])!;
    }

    /// <summary>
    /// Creates the application's remoting host and has its main form statically open the legacy
    /// quiz, passing false as the second argument. It then reads the static Current property from
    /// the story file's base type and hands it back through storyFile. The incoming storyFile must
    /// be non-null because only its type is used to find that property.
    /// </summary>
    private void ConvertAndReturn09Quiz(Assembly quizmakerAssembly, string assemblyPath, string filePath, ref object? storyFile)
    {
        var host = quizmakerAssembly.GetType("ElbeLia.Runtime.Remoting.Host");
        host!.InvokeMember("", BindingFlags.CreateInstance, null, null, []);
        var exMainForm = quizmakerAssembly.GetType("ElbeLia.Forms.exMainForm");
        exMainForm!.InvokeMember("OpenLegacyQuiz", BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod,
            null, null, [filePath, false]);
        Type storyFileBaseType = storyFile!.GetType().BaseType!;
        storyFile = storyFileBaseType.InvokeMember("Current",
            BindingFlags.Static | BindingFlags.Public | BindingFlags.GetProperty, null, storyFile, []);
    }

    /// <summary>
    /// Encodes an image as PNG bytes. Null input gives null, and argument, GDI+ and out-of-memory
    /// errors from encoding are reported silently and also give null, so callers must handle a null
    /// result.
    /// </summary>
    internal static byte[]? ImageToByteArray(Image? image)
    {
        if (image is null)
        {
            return null;
        }

        try
        {
            return image.ToByteArray(ImageFormat.Png);
        }
        catch (ArgumentException ex)
        {
            Instances.ErrorReporter.SendSilentlyAsync(ex).Forget();
            return null;
        }
        catch (ExternalException ex)
        {
            Instances.ErrorReporter.SendSilentlyAsync(ex).Forget();
            return null;
        }
        catch (OutOfMemoryException ex)
        {
            Instances.ErrorReporter.SendSilentlyAsync(ex).Forget();
            return null;
        }
    }

    /// <summary>
    /// Reverses ImageToByteArray by decoding the bytes through the ToImage extension and casting
    /// the result to Bitmap. It returns null for null input or when decoding throws one of the
    /// three caught exception types.
    /// </summary>
    internal static Bitmap? ByteArrayToImage(byte[]? byteArray)
    {
        if (byteArray is null)
        {
            return null;
        }

        try
        {
            return (Bitmap)byteArray.ToImage();
        }
        catch (ArgumentException ex)
        {
            Instances.ErrorReporter.SendSilentlyAsync(ex).Forget();
            return null;
        }
        catch (ExternalException ex)
        {
            Instances.ErrorReporter.SendSilentlyAsync(ex).Forget();
            return null;
        }
        catch (OutOfMemoryException ex)
        {
            Instances.ErrorReporter.SendSilentlyAsync(ex).Forget();
            return null;
        }
    }

    /// <summary>
    /// Scope guard that takes a hold with Open on construction and releases it with Close on
    /// Dispose, so a using block keeps the count balanced even when an exception escapes.
    /// </summary>
    private sealed class OpenRead : IDisposable
    {
        private readonly QuizmakerImportHelper qmFile;

        internal OpenRead(QuizmakerImportHelper importer)
        {
            this.qmFile = importer;
            this.qmFile.Open();
        }

        /// <summary>
        /// Implemented explicitly, so Dispose is reached through a using statement or an
        /// IDisposable reference rather than as a public member of OpenRead.
        /// </summary>
        void IDisposable.Dispose()
        {
            this.qmFile.Close();
        }
    }
}
