/*
 * Creates scenes either blank, with an optional callback run on the new scene before it is
 * returned, or from an XML element and context.
 */
using System;
using Zaldaren.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design
{
	internal static class SceneFactory
	{
		public static IScene CreateScene(Action<IScene> sceneInit = null)
		{
			IScene scene = new Scene();
			if (sceneInit != null)
			{
				sceneInit(scene);
			}
			return scene;
		}

		public static IScene CreateScene(XElement xelement, IXContext context)
		{
			return new Scene(xelement, context);
		}
	}
}
