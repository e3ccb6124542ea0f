/*
 * Runs the shape experiment for video shapes, so videos get the shape XML cleanup; only the
 * enablement check and the typed entry point differ.
 */
using System.Xml.Linq;
using Zaldaren.Design.Shapes.Controls;

namespace Zaldaren.Design.Experiments
{
    internal sealed class VideosExperiment : ShapeExperiment<IVideoShape>
    {
        public VideosExperiment(IVideoShape oldVideo, IVideoShape newVideo) : base(oldVideo, newVideo)
        {
        }

        /// <summary>
        /// Gated by the project file's setting.
        /// </summary>
        public override bool CanRunExperiments => ProjectFile.CanRunExperiments;

        public static XElement Run
        (
            IVideoShape control,
            IVideoShape candidate,
            XElement xelement
        )
        {
            var experimenter = new VideosExperiment(control, candidate);

            return experimenter.Run(xelement);
        }
    }
}
