namespace Zaldaren.Text.Platform.DirectWrite
{
    using System.Drawing;

    /// <summary>
    ///     This is a Run which is performed at offset coordinates applied ot a Line.Layout result
    /// </summary>
    internal sealed class PositionedRun
    {
        public PositionedRun(SizeF locationOffset, Run run)
        {
            this.LocationOffset = locationOffset;
            this.Run = run;
        }

        public SizeF LocationOffset { get; }

        public Run Run { get; }
    }
}
