/*
 * Immutable bundle of the slide, player service, target file name and stage object for exporting
 * one shape, with two untyped context objects passed through unchanged.
 */
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Player;

namespace Zaldaren.Design
{
    public class ExportShapeArgs
    {
        public bwSlideBase Slide { get; }

        public IPlayerService Service { get; }

        public string FileName { get; }

        public bwStageObject StageObject { get; }

        public object StageObjectContext { get; }

        public object Context { get; }

        /// <summary>
        /// Stores every argument exactly as given, with no null checks.
        /// </summary>
        public ExportShapeArgs(
                bwSlideBase slide,
                IPlayerService service,
                string fileName,
                bwStageObject stageObject,
                object stageObjectContext,
                object context)
        {
            this.Slide = slide;
            this.Service = service;
            this.FileName = fileName;
            this.StageObject = stageObject;
            this.StageObjectContext = stageObjectContext;
            this.Context = context;
        }
    }
}
