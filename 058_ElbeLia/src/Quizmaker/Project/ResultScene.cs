/*
 * Picks which of the scene's result slides and transcripts reach the player, and can detach the
 * quizzes that its result slides hold. GetSlides and Transcripts follow the same rule. If the quiz
 * manager hides results, they return an empty list. If the base lists hold exactly two items, the
 * first is used for a graded quiz and the second for any other type. The scene reads its settings
 * from the owning Story's quiz manager, so Project is expected to be a Story.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Document;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Publish;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Player;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.ProjectVisitor;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;
using Zaldaren.Undo;

namespace ElbeLia.Quizmaker.Project
{
	[Serializable]
	public sealed partial class ResultScene : SimulationScene, IResultScene
	{
		public const string ResultSceneName = "ResultScene";
		public const string LocalName = "qm-result-scene";

		public ResultScene()
		{
		}

		internal ResultScene(XElement xelement, IXContext context) : base(xelement, context)
		{
		}

		public override IList<IPlayerSlide> GetSlides(IPlayerService service)
		{
			List<IPlayerSlide> playerSlides = new List<IPlayerSlide>();
			Story story = Project as Story;
			if (story.QuizManager.ShowResult)
			{
				// The base list is ordered with the graded entry at index 0 and the other entry at
				// index 1; any other count gives an empty result.
				IList<IPlayerSlide> slides = base.GetSlides(service);

				// Sanity check
				if (slides.Count == 2)
				{
					if (story.QuizManager.QuizType == QuizType.Graded)
					{
						playerSlides.Add(slides[0]);
					}
					else
					{
						playerSlides.Add(slides[1]);
					}
				}
			}
			return playerSlides;
		}

		public override IList<IPlayerTranscript> Transcripts
		{
			get
			{								
				List<IPlayerTranscript> transcripts = new List<IPlayerTranscript>();
				Story story = Project as Story;
				if (story.QuizManager.ShowResult)
				{
					// Same index rule as GetSlides: with two transcripts, a graded quiz takes
					// index 0 and any other type takes index 1.
					IList<IPlayerTranscript> aTranscripts = base.Transcripts;

					// Sanity check
					if (aTranscripts.Count == 2)
					{
						if (story.QuizManager.QuizType == QuizType.Graded)
						{
							transcripts.Add(aTranscripts[0]);
						}
						else
						{
							transcripts.Add(aTranscripts[1]);
						}
					}
				}
				return transcripts;
			}
		}

		public override bool ExportNameForTranslation
		{
			get
			{
				// Fixed to false for this scene, overriding whatever the base class reports.
				return false;
			}
		}				

		/// <summary>
		/// Calls RemoveQuiz for each storyline slide whose interaction is a results interaction
		/// with a quiz. The slides stay in the scene; slides without such an interaction are
		/// skipped.
		/// </summary>
		public void RemoveResultSlideQuizzesFromQuizManager()
		{
			foreach (ISlide slide in Slides)
			{
				IStorylineSlideBase storyline = slide as IStorylineSlideBase;
				if (storyline != null)
				{
					IResultsInteraction ir = storyline.GetInteraction() as IResultsInteraction;
					if (ir != null)
					{
						IQuiz quiz = ir.GetQuiz() as IQuiz;
						if (quiz != null)
						{
							quiz.RemoveQuiz();
						}
					}
				}
			}
		}
	}
}
