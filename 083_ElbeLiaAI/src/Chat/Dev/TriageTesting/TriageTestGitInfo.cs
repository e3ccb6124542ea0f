/*
 * Records the branch, the commit and whether the working tree has uncommitted changes for a path,
 * by running the git command line. TryRead asks for the HEAD commit first. If that yields nothing,
 * it makes no further git calls and returns all nulls. RunGit gives null for any failure: a
 * process that did not start, a timeout, a nonzero exit, or git being unavailable.
 */
using System.Diagnostics;


namespace ElbeLia.AI.Chat.Dev.TriageTesting;

internal sealed record TriageTestGitInfo(
    string? Branch,
    string? Commit,
    bool? HasUncommittedChanges = null)
{
    /// <summary>
    /// Applies to each of RunGit's two waits separately, so one call can block for up to about ten
    /// seconds.
    /// </summary>
    private const int GitTimeoutMilliseconds = 5_000;

    public static TriageTestGitInfo TryRead(string pathInRepository)
    {
        // An empty path or a missing commit, such as outside a repository, ends the lookup here.
        if (string.IsNullOrEmpty(pathInRepository) || RunGit(pathInRepository, "rev-parse HEAD") is not { Length: > 0 } commit)
        {
            return new TriageTestGitInfo(Branch: null, Commit: null);
        }

        var branch = RunGit(pathInRepository, "rev-parse --abbrev-ref HEAD");
        var dirty = RunGit(pathInRepository, "status --porcelain --untracked-files=normal");

        // When HEAD is detached, git prints "HEAD" for the abbreviated ref, so that value becomes
        // a null branch. Empty porcelain status output means a clean tree; a failed status call
        // leaves the flag unknown (null).
        return new TriageTestGitInfo(
            Branch: branch is null or "HEAD" ? null : branch,
            Commit: commit,
            HasUncommittedChanges: dirty is null ? null : dirty.Length > 0);
    }

    static string? RunGit(string workingDirectory, string arguments)
    {
        var startInfo = new ProcessStartInfo("git", arguments)
        {
            WorkingDirectory = workingDirectory,
            RedirectStandardOutput = true,
            UseShellExecute = false,
            CreateNoWindow = true,
        };

        // Only Win32Exception is caught, which Process.Start throws when the git executable cannot
        // be launched.
        try
        {
            using var process = Process.Start(startInfo);
            if (process is null)
            {
                return null;
            }

            var output = new System.Text.StringBuilder();
            // Signalled by the null-data event, which marks the end of the redirected output
            // stream.
            using var outputEnded = new System.Threading.ManualResetEventSlim();

            process.OutputDataReceived += (_, line) =>
            {
                if (line.Data is null)
                {
                    outputEnded.Set();
                    return;
                }

                lock (output)
                {
                    output.AppendLine(line.Data);
                }
            };

            process.BeginOutputReadLine();

            // A timed WaitForExit does not guarantee that the asynchronous output handlers have
            // finished, so the end-of-stream signal is awaited as well before the buffer is read.
            if (!process.WaitForExit(GitTimeoutMilliseconds) ||
                !outputEnded.Wait(GitTimeoutMilliseconds))
            {
                process.Kill(entireProcessTree: true);
                return null;
            }

            lock (output)
            {
                // The lock orders this read after any handler still appending. Trim removes the
                // trailing newline that AppendLine added.
                return process.ExitCode == 0 ? output.ToString().Trim() : null;
            }
        }
        catch (System.ComponentModel.Win32Exception)
        {
            return null;
        }
    }
}
