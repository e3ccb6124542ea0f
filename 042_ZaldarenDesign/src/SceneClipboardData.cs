/*
 * Packages scenes for the clipboard. The project constructor copies the scene list, gathers
 * related project data and merges the slides' feature names. CreateXElement writes the scenes
 * under a "scenes" child element. The string constructor rebuilds an instance from XML, and
 * OnDeserialization then marks the scenes as owned so that disposal releases them.
 */
using System;
using Zaldaren;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Zaldaren.Design
{
	public sealed class SceneClipboardData : ClipboardDataBase, ISceneClipboardData
	{
		/// <summary>
		/// When false, disposal leaves the scenes alone, because they still belong to the live
		/// project they were copied from.
		/// </summary>
		[NonSerialized]
		private bool disposeScenes;

		public const string LocalName = "sceneClipboardData";

		public static readonly DataFormats.Format XmlDataFormat = ClipboardEx.GetVersionSpecificDataFormat(typeof(SceneClipboardData), "xml");

		public List<IScene> Scenes { get; private set; }

		public override XName XName => LocalName;

		public SceneClipboardData(IProject project, IEnumerable<IScene> scenes) : base(project, false)
		{
			disposeScenes = false;
			Scenes = new List<IScene>(scenes);

			// Collected here so that Scenes.Paste can later call ProjectData.Restore and Update on
			// the target project.
			ProjectData.Assets.GetAssets(project, Scenes);
			ProjectData.Variables.GetVariables(project, Scenes);
			ProjectData.MasterSlides.GetMasterSlides(project, Scenes);
			ProjectData.ExtraData.GetExtraData(project, Scenes);

			// A set, so a feature used by several slides is recorded once.
			var manifestFeatureNames = new HashSet<string>();
			
			foreach (ISlide slide in Scenes.SelectMany(scene => scene.Slides))
			{
				manifestFeatureNames.UnionWith(slide.ManifestFeatureNames);
			}

			ManifestFeatureNames = manifestFeatureNames;
		}

		public SceneClipboardData(string xml) : base(xml)
		{
		}

		protected override void DisposeManagedResources()
		{
			base.DisposeManagedResources();
			if (disposeScenes)
			{
				foreach (IScene scene in Scenes)
				{
					scene.Dispose();
				}
			}
		}

		public override void OnDeserialization(object sender)
		{
			disposeScenes = true;
		}

		public override XElement CreateXElement(IXWriter writer, XName name = null)
		{
			var xelement =  base.CreateXElement(writer, name);

			// An empty scene list writes no "scenes" element at all.
			if (Scenes.Any())
			{
				var elements = new XElement(SerializationConstants.Scenes);
				foreach (var scene in Scenes)
				{
					elements.Add(scene.CreateXElement(writer));
				}
				xelement.Add(elements);
			}
			return xelement;
		}

		private static class SerializationConstants
		{
			public const string Scenes = "scenes";
		}
	}
}
