using System;
using System.Collections.Generic;
using System.Globalization;

namespace Zaldaren.ScreenRecorder.Model
{
    /// <summary>
    /// What the launching app tells the recorder on its command line: the pipe to connect back on, the session,
    /// and (when a project is open) the slide size the recording should fit.
    /// </summary>
    public sealed class ScreenRecorder2LaunchArguments
    {
        public const string PipeNameSwitch = "--pipe";
        public const string SessionIdSwitch = "--session";
        public const string SlideWidthSwitch = "--slide-width";
        public const string SlideHeightSwitch = "--slide-height";

        public string PipeName { get; set; }

        public Guid SessionId { get; set; }

        /// <summary>Null: no slide size is passed and the recorder uses its own.</summary>
        public int? SlideWidth { get; set; }

        public int? SlideHeight { get; set; }

        /// <summary>The arguments one by one (each is quoted by the caller as needed), switch before value.</summary>
        public IEnumerable<string> ToCommandLineArguments()
        {
            yield return PipeNameSwitch;
            yield return PipeName;
            yield return SessionIdSwitch;
            yield return SessionId.ToString("D");

            if (SlideWidth is { } width && SlideHeight is { } height)
            {
                yield return SlideWidthSwitch;
                yield return width.ToString(CultureInfo.InvariantCulture);
                yield return SlideHeightSwitch;
                yield return height.ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
