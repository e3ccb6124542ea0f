/*
 * Bundles a video control mode with the name and initialization data of an external control set.
 */
namespace Zaldaren.Video.Design.UserControls
{
    public class VideoControlsData
    {
        public VideoControls ControlMode { get; set; }

        public string ExternalControlSetName { get; set; }

        public object ExternalControlSetInitializationData { get; set; }
    }
}
