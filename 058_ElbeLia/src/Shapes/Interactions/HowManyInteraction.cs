/*
 * "How Many" numeric interaction that is published with no right or wrong answer. It inherits its
 * numeric handling from NumericInteraction and takes its default name from resources. At publish
 * time it gives the player interaction one response, read from the text box's Text, and one
 * neutral, zero-point answer, which then gets variable adjustments and survey feedback.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using Zaldaren;
using System;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Bridgewater.Player.Actions.Quizzing;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;

namespace ElbeLia.Shapes.Interactions
{
	[Serializable]
	public sealed class HowManyInteraction : NumericInteraction
	{
		public const string LocalName = "howManyIntr";
		protected override XName XName => LocalName;

		public HowManyInteraction()
		{
		}

		public HowManyInteraction(HowManyInteraction other, CopyOptions copyOptions) : base(other, copyOptions)
		{
		}

		public HowManyInteraction(XElement xelement, IXContext context) : base(xelement, context)
		{
		}
		
		private HowManyInteraction(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		protected override string DefaultName => CaptureResources.Resources.HowMany;
		protected override string InteractionTypeId => "How Many";
		
		public override InteractionType InteractionType => InteractionType.HowMany;
		protected override bool PublishInteraction => true;

		
		public override void PublishAddChoicesCore(IPlayerService service, Zaldaren.Bridgewater.Player.Objects.bwSlide slide, bwInteraction interactionobj,
			Zaldaren.Bridgewater.Player.Objects.StageObjects.bwStageObject stageObj)
		{
			// The response path is the text box's key relative to the slide followed by "Text",
			// read as a variable value.
			var addResponse = new bwActAddResponse(interactionobj.Id, PlayerUtils.BuildPath(Slide.GetRelativeKey(TextBox, Slide), "Text"), Zaldaren.Bridgewater.Player.Objects.eValueType.var);
			interactionobj.ResponseDefinition.AddAction(addResponse);

			// A new GUID-based key is made on each publish, so the answer id differs from one
			// publish to the next.
			var answer = new bwAnswer
			{
				Id = CommonUtils.GetUniqueKey(Guid.NewGuid()),
				Points = 0,
				Status = eStatusType.neutral,
				Evaluate = new bwEvaluate()
			};
			answer.Evaluate.AddStatement(new bwEvalStatementOther());
			interactionobj.AddAnswer(answer);
			
			// Passes the same zero points and neutral status that were set on the answer above.
			AdjustVars(answer, slide, 0, eStatusType.neutral);
			AddSurveyFeedback(answer, slide);
		}
	}
}
