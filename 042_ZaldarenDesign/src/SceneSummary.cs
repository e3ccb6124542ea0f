/*
 * Holds an XML-serializable summary of a scene: its name, its guid and one SlideSummary per slide,
 * built from a live scene for a given language. Disposing the summary disposes the slide summaries
 * it holds.
 */
using System;
using Zaldaren.Collections.Generic;
using System.Collections.Generic;
using Zaldaren.Model;
using System.Xml.Serialization;
using Zaldaren.ProjectVisitor;
using Zaldaren.Translation;

namespace Zaldaren.Design
{
	[XmlRoot("scene")]
	public sealed class SceneSummary : DisposableBase
	{
		[XmlAttribute("name")]
		public string Name { get; set; }

		[XmlAttribute("g")]
		public Guid Guid { get; set; }

		[XmlArray("slides")]
		[XmlArrayItem(typeof(SlideSummary), ElementName = "slide")]
		public List<SlideSummary> Slides { get; set; }

		private SceneSummary()
		{
		}

		internal SceneSummary(IScene scene, ILanguage language)
		{
			// In a multi-language project a null language falls back to the primary language;
			// otherwise the plain Name is used, though the language still passes to each
			// SlideSummary.
			this.Name = scene.Project.IsMultiLanguageProject ? scene.GetNameForLanguage(language ?? scene.Project.Languages.PrimaryLanguage) : scene.Name;
			this.Guid = scene.Guid;
			this.Slides = new List<SlideSummary>();
			foreach (var slide in scene.Slides.AsReadOnly())
			{
				this.Slides.Add(new SlideSummary(slide, language));
			}
		}

		protected override void DisposeManagedResources()
		{
			// Null when the instance came from the private constructor, which sets no slides.
			if (Slides != null)
			{
				foreach (var slide in this.Slides)
				{
					slide.Dispose();
				}
			}
		}

		protected override void DisposeUnmanagedResources()
		{
		}
	}
}
