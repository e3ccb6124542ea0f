/*
 * Builds a new ProjectFrameRenderer on each Create call. Each one gets the device options given at
 * construction and the single CompositionFactory shared by every renderer this factory makes.
 */
namespace Zaldaren.Replay.Platform
{
	public class ProjectFrameRendererFactory : Zaldaren.Replay.Model.Project.IProjectFrameRendererFactory
	{
		private Zaldaren.Replay.Model.Media.DeviceOptions _deviceOptions;
		private readonly ICompositionFactory _compositionFactory;

		public ProjectFrameRendererFactory(Zaldaren.Replay.Model.Media.DeviceOptions deviceOptions)
		{
			_deviceOptions = deviceOptions;
			_compositionFactory = new CompositionFactory();
		}

		public virtual Zaldaren.Replay.Model.Project.IProjectFrameRenderer Create()
		{
			return new ProjectFrameRenderer(_deviceOptions, _compositionFactory);
		}
	}
}
