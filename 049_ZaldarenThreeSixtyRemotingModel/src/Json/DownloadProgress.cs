/*
 * Argument records for three download events (created, progress and completed), each carrying the
 * download. MessagePack serialises them with member names as keys, so renaming a parameter changes
 * the wire format.
 */
using System;
namespace Zaldaren.ThreeSixty.Remoting.Model.Json
{
    [global::MessagePack.MessagePackObject(true)]
    public record DownloadCreatedArgs(
        Zaldaren.ThreeSixty.Model.Download Download
        );



    [global::MessagePack.MessagePackObject(true)]

    public record DownloadProgressArgs(
        Zaldaren.ThreeSixty.Model.Download Download,
        int Progress
        );

    [global::MessagePack.MessagePackObject(true)]
    public record DownloadCompletedArgs(
        Zaldaren.ThreeSixty.Model.Download Download,
        Zaldaren.ThreeSixty.Model.DownloadResultStatus Status
        );
}
