using System.Linq;
using ElbeLia;
using Zaldaren.Design;

namespace ElbeLia.AI.Chat.ProjectModel;

/// <summary>
/// The project's results slides, as its story's quiz manager lists them.
/// </summary>
internal static class ResultsSlideContextBuilder
{
	internal static ResultsSlideContextModel[] Build(IProject project)
	{
		var resultSlides = (project as IStory)?.QuizManager?.ResultSlides;
		if (resultSlides == null)
		{
			return [];
		}

		return resultSlides.Select(resultSlide => new ResultsSlideContextModel
		{
			Id = resultSlide.Id,
			Name = resultSlide.DisplayName,
			SceneId = project!.GetAllScenes()
				.FirstOrDefault(scene => scene.Slides.Cast<ISlide>().Any(slide => slide.UniqueKey == resultSlide.Id))?.UniqueKey
		}).ToArray();
	}
}
