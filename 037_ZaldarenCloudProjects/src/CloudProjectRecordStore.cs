using System;
using System.Collections.Generic;
using System.IO;
using Zaldaren.ThreeSixty.Model.CloudManager;
using Zaldaren.ThreeSixty.Model.CloudProjects;
using Newtonsoft.Json;
using Serilog;

namespace Zaldaren.CloudProjects;

/// <summary>
/// One account's sync bookkeeping on disk: a record per project (what the cloud last confirmed, the
/// save staged or waiting to upload), the project's outbox, and the account's notices.
/// </summary>
internal sealed class CloudProjectRecordStore
{
    private const string NoticesFileName = "notices.json";

    private readonly ILogger logger;

    public CloudProjectRecordStore(ILogger logger, string directory)
    {
        this.logger = logger;
        Directory = directory;
    }

    public string Directory { get; }

    public string GetOutboxDirectory(string projectId) => Path.Combine(Directory, projectId, "Outbox");

    public string GetDownloadDirectory(string projectId) => Path.Combine(Directory, projectId, "Download-" + Guid.NewGuid().ToString("N"));

    public string GetLockPath(string projectId) => Path.Combine(Directory, projectId, "project.lock");

    /// <summary>The project's record; a new one when none was written, or when it can't be read.</summary>
    public Record Load(string projectId)
    {
        CloudProjectPaths.ValidateProjectId(projectId);
        return Read<Record>(GetRecordPath(projectId)) is { } record && record.Version <= CloudProjectFormat.RecordVersion
            ? record
            : new Record();
    }

    public void Save(string projectId, Record record)
    {
        CloudProjectPaths.ValidateProjectId(projectId);
        CloudProjectFileWriter.WriteAllTextAtomically(GetRecordPath(projectId), JsonConvert.SerializeObject(record with { Version = CloudProjectFormat.RecordVersion }));
    }

    public List<CloudProjectNotice> LoadNotices() => Read<List<CloudProjectNotice>>(Path.Combine(Directory, NoticesFileName)) ?? [];

    public void SaveNotices(List<CloudProjectNotice> notices) =>
        CloudProjectFileWriter.WriteAllTextAtomically(Path.Combine(Directory, NoticesFileName), JsonConvert.SerializeObject(notices));

    private string GetRecordPath(string projectId) => Path.Combine(Directory, projectId, "record.json");

    private T? Read<T>(string path)
        where T : class
    {
        if (!File.Exists(path))
        {
            return null;
        }

        try
        {
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(path));
        }
        catch (Exception exception) when (exception is JsonException or IOException)
        {
            logger.Warning(exception, "A cloud project record could not be read: {Path}", path);
            return null;
        }
    }

    /// <summary>What is recorded of one project.</summary>
    public sealed record Record
    {
        public int Version { get; init; }

        /// <summary>The version the cloud last confirmed for the local copy.</summary>
        public CloudProjectBaseline? Baseline { get; init; }

        /// <summary>A save staged and not committed yet.</summary>
        public CloudProjectPendingSave? StagedSave { get; init; }

        /// <summary>A committed save the cloud has not confirmed yet.</summary>
        public CloudProjectPendingSave? PendingSave { get; init; }

        public CloudProjectCreation? Creation { get; init; }

        public List<string> PreservedCopyPaths { get; init; } = [];
    }
}
