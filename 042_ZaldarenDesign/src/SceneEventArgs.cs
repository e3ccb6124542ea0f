/*
 * Event data that carries a single scene to event handlers.
 */
using System;

namespace Zaldaren.Design
{
	public sealed class SceneEventArgs : EventArgs
	{
		public IScene Scene { get; }

		public SceneEventArgs(IScene scene)
		{
			Scene = scene;
		}
	}
}
