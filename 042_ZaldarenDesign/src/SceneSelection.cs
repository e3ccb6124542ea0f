/*
 * Exposes the current scene as a selection by reading and writing ProjectProvider.CurrentScene.
 */
using Zaldaren.Model;

namespace Zaldaren.Design
{
	public sealed class SceneSelection : ISelection<IScene>
	{
		public IScene Current
		{
			get { return ProjectProvider.CurrentScene; }
			set { ProjectProvider.CurrentScene = value; }
		}
	}
}
