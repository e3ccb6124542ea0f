using System;
namespace Zaldaren.CloudProjects;

/// <summary>
/// A cloud blob could not be downloaded. Retryable - unlike a corrupt-data <see cref="InvalidDataException"/>
/// or cancellation, which a retry would never clear.
/// </summary>
internal sealed class CloudBlobDownloadException(Exception innerException)
    : Exception("Couldn't download a blob from the cloud.", innerException);
