/*
 * Event data that carries a read-only list of scenes to event handlers.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Design
{
	public sealed class ScenesEventArgs : EventArgs
	{
		public IReadOnlyList<IScene> Scenes { get; }

		public ScenesEventArgs(IReadOnlyList<IScene> scenes) 
		{
			Scenes = scenes;
		}
	}
}
