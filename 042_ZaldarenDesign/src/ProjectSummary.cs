using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Zaldaren.Document;

namespace Zaldaren.Design
{
	/// <summary>
	/// The scene and slide summaries a project file keeps in its metadata/summary part, so its
	/// slides can be listed without loading the project.
	/// </summary>
	[XmlRoot("project")]
	public sealed class ProjectSummary : DisposableBase
	{
		[XmlArray("scenes")]
		[XmlArrayItem(typeof(SceneSummary), ElementName = "scene")]
		public List<SceneSummary> Scenes { get; set; }

		/// <summary>
		/// Reads the summary part of a project file; null when the file has none or it can't be
		/// read, and the caller then loads the project itself.
		/// </summary>
		public static ProjectSummary LoadFromFile(string filename)
		{
			try
			{
				using (var properties = XPackageProperties.Open(filename))
				using (Stream summary = properties?.Summary)
				{
					if (summary == null)
					{
						return null;
					}
					var projectSummary = (ProjectSummary)new XmlSerializer(typeof(ProjectSummary)).Deserialize(summary);
					projectSummary.Scenes ??= new List<SceneSummary>();
					return projectSummary;
				}
			}
			catch (IOException)
			{
				return null;
			}
			catch (System.InvalidOperationException)
			{
				// Not a summary this version can read.
				return null;
			}
		}

		protected override void DisposeManagedResources()
		{
			if (Scenes != null)
			{
				foreach (var scene in Scenes)
				{
					scene.Dispose();
				}
			}
		}

		protected override void DisposeUnmanagedResources()
		{
		}
	}
}
