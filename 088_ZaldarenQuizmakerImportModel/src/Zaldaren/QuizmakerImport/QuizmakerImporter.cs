/*
 * Runs a Quizmaker upgrade or import inside a separate AppDomain, which is unloaded once the call
 * is done. Each method finds a zip archive next to the executing assembly and builds a temp folder
 * path. It creates a domain whose base directory is that folder, then creates the helper type from
 * the current assembly inside it and calls through the returned object. Exceptions raised once the
 * domain exists are reported as Failure, not thrown.
 */
namespace Zaldaren.QuizmakerImport;

using System;
using System.IO;
using System.Reflection;
using Zaldaren.Configuration;
using Zaldaren.IO;
using Zaldaren.QuizmakerImport.Model;

public sealed class QuizmakerImporter
{
    /// <summary>
    /// The archive is looked up in the executing assembly's folder and its full path is passed to
    /// the helper.
    /// </summary>
    private const string ZipArchiveFilename = "QMImporter.zip";

    public static QuizmakerImportResult Upgrade09To13(
        string quizFile,
        string newFilePath)
    {
        var zipFile = Path.Combine(
            Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)!,
            ZipArchiveFilename);
        // The folder name includes the entry assembly's major version, so version 5.x gives
        // "QMImport5".
        var appDomain = Path.Combine(PathHelper.GetTempPath(),
            $"QMImport{AssemblyEx.GetEntryAssemblyVersion().Major}");

        var ad = AppDomain.CreateDomain(
            "QuizmakerImport",
            null,
            appDomain,
            "",
            false);
        AppDomainHelper.SetDomainEntryAssembly(ad);

        var result = QuizmakerImportResult.Failure;

        try
        {
            var instance =
                ad.CreateInstanceFromAndUnwrap(Assembly
                    .GetExecutingAssembly().Location,
                    "Zaldaren.QuizmakerImport.QuizmakerImportHelper") as
                    QuizmakerImportHelper;

            // Failure results both when the cast gives null and when the helper returns false.
            if (instance is not null &&
                instance.Upgrade09To13(quizFile, newFilePath, zipFile,
                    appDomain))
            {
                result = QuizmakerImportResult.Success;
            }
        }
        catch (Exception)
        {
            result = QuizmakerImportResult.Failure;
        }
        finally
        {
            // Unloading sits in finally so the domain is released even after an exception, and the
            // collections then run twice around the finalizer wait.
            AppDomain.Unload(ad);
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.WaitForFullGCComplete();
            GC.Collect();
        }

        return result;
    }

    public static QuizProject? Import(
        string quizFile,
        out QuizmakerImportResult result)
    {
        var zipFile = Path.Combine(
            Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)!,
            ZipArchiveFilename);
        var appDomain = Path.Combine(PathHelper.GetTempPath(),
            $"QMImport{AssemblyEx.GetEntryAssemblyVersion().Major}");

        var ad = AppDomain.CreateDomain(
            "QuizmakerImport",
            null,
            appDomain,
            "",
            false);
        AppDomainHelper.SetDomainEntryAssembly(ad);

        // Starts as Success and is changed to Failure when no project comes back or an exception
        // occurs.
        result = QuizmakerImportResult.Success;

        QuizProject? project = null;

        try
        {
            var instance =
                ad.CreateInstanceFromAndUnwrap(Assembly
                    .GetExecutingAssembly().Location,
                    "Zaldaren.QuizmakerImport.QuizmakerImportHelper") as
                    QuizmakerImportHelper;

            if (instance is not null)
            {
                project = instance.Import(quizFile, zipFile, appDomain);
            }

            if (project is null)
            {
                result = QuizmakerImportResult.Failure;
            }

            // The finally block still unloads the domain before the caller receives this project.
            return project;
        }
        catch (Exception)
        {
            result = QuizmakerImportResult.Failure;
        }
        finally
        {
            AppDomain.Unload(ad);
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.WaitForFullGCComplete();
            GC.Collect();
        }

        // Reached only after an exception, when project is still null.
        return project;
    }
}
