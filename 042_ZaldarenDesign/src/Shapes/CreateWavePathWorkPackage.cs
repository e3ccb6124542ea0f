/*
 * Carries the inputs and the result of building waveform path data for a sound's time range.
 * GetWaveGraphicsPath asks the context's audio API for path data at the package size, rounded to
 * whole units, between StartTime and EndTime. When progress reports cancellation it cancels that
 * API's path building instead. In both cases it returns the same package.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Threading;
using Zaldaren.Timeline.Interfaces.Model;

namespace Zaldaren.Design.Shapes;

internal sealed class CreateWavePathWorkPackage
{
    public SizeF DataSize { get;  }
    public ISoundTimeLayerContext Context { get;  }

    public IAudioAsset Asset { get;  }

    internal CreateWavePathWorkPackage(ISoundTimeLayerContext context, SizeF dataSize, IAudioAsset audioAsset)
    {
        DataSize = dataSize;
        Context = context;
        this.Asset = audioAsset;
    }

    public PathData PathData { get; private set; }

    //note: we use a static to ensure no state can be affected outside of this method
    public static CreateWavePathWorkPackage GetWaveGraphicsPath(CreateWavePathWorkPackage package, IProgress progress)
    {
        // With no context nothing runs, and PathData stays null.
        if (package.Context!=null)
        {
            if (!progress.Cancelled)
            {
                package.PathData = package.Context.AudioAPI.GetWaveGraphicsPathData(Size.Round(package.DataSize), package.Context.StartTime,
                    package.Context.EndTime, null);
            }
            else
            {
                package.Context.AudioAPI.CancelGetWaveGraphicsPath();
            }
        }

        return package;
    }
}
