/*
 * Base for timeline commands that change sound. Its static UpdateSoundWaves goes through every
 * layer in the timeline table and asks each SoundTimeLayer to rebuild its wave images. Layers of
 * any other type are skipped by the type test.
 */
using Zaldaren.Model;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI;
using static Zaldaren.Design.ProjectFile;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Undo;

namespace Zaldaren.Design.Commands
{
    public abstract class TimelineSoundCommand : BaseCommand
    {
        public static void UpdateSoundWaves()
        {
            foreach (var layer in BaseCommand.TimelineTable.Layers)
            {
                var Layer = layer as SoundTimeLayer;
                if (Layer is not null)
                {
                    Layer.UpdateWaveImages();
                }
            }
        }

        protected TimelineSoundCommand() { }
    }
}
