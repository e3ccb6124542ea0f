using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model.CloudManager;
using System;

namespace ElbeLia.CloudManager;

/// <summary>
/// Hands the project currently being saved to cloud staging for the duration of a save, so the
/// service sees the file that's about to go to its destination instead of the one under the
/// temporary name a save is first written to.
/// </summary>
/// <remarks>
/// Only temporary packages saved for this staging's file are staged. Dispose this once the save
/// is done, so it stops listening for temporary packages.
/// </remarks>
internal sealed class CloudProjectStaging : IDisposable
{
    private readonly string filePath;
    private readonly Func<string, Guid?> stage;

    public Guid? StageId { get; private set; }

    public CloudProjectStaging(string filePath, Func<string, Guid?> stage)
    {
        this.filePath = filePath;
        this.stage = stage;
        Zaldaren.Design.ProjectFileBase<Zaldaren.Design.IProject>.SavingTempPackage += OnSavingTempPackage;
    }

    /// <summary>
    /// Unsubscribing matters because the event is static: without it this instance stays reachable
    /// and keeps staging temp packages after its save.
    /// </summary>
    public void Dispose() =>
        Zaldaren.Design.ProjectFileBase<Zaldaren.Design.IProject>.SavingTempPackage -= OnSavingTempPackage;

    internal void OnSavingTempPackage(string tempFilePath, string destinationFilePath)
    {
        // Temp packages written for other destinations raise the same static event and are
        // ignored.
        if (PathHelper.PathsEqual(destinationFilePath, filePath))
        {
            // Each matching temp package replaces StageId, so after the save it holds the ID from
            // the last one staged.
            StageId = stage(tempFilePath);
        }
    }
}
