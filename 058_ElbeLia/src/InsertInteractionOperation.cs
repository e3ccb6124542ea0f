using ElbeLia.Slides;
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Shapes;
using Zaldaren.Undo;

namespace ElbeLia
{
    /// <summary>
    /// Method to add an interaction to a slide or scene.
    /// </summary>
    public sealed class InsertInteractionOperation : IInsertInteractionOperation
    {
        private readonly IApplicationRules applicationRules;
        private readonly IUndoManager undoManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="InsertInteractionOperation"/> class.
        /// </summary>
        /// <param name="applicationRules">The application rules.</param>
        /// <param name="undoManager">The undo manager.</param>
        public InsertInteractionOperation(IApplicationRules applicationRules, IUndoManager undoManager)
        {
            this.applicationRules = applicationRules;
            this.undoManager = undoManager;
        }

        /// <summary>
        /// Executes the insert operation.
        /// </summary>
        /// <param name="insertSlideLayout">The insert slide layout.</param>
        /// <param name="slideCreateInfo">The slide create information.</param>
        /// <param name="actionName">The action name.</param>
        /// <returns>The created slide.</returns>
        public ISlide Execute(InsertSlideLayout insertSlideLayout, SlideCreateInfo slideCreateInfo, string actionName)
        {
            using IUndoGroup undoGroup = undoManager.BeginUndoGrouping(actionName);

            // Everything from here until the group is disposed is recorded as one undo step named
            // by actionName.
            ISlide slide = applicationRules.CreateNewSlide();
            // The project variables are added to the undo group because creating the interaction
            // may change them.
            undoGroup.Add(slide.Project.Variables);

            CreateInteraction(insertSlideLayout, slide);
            // The layout type is set before sub-slides are built, after the command has placed the
            // interaction shape.
            UpdateSlideType(insertSlideLayout, slide);
            
            // Single throws unless the command left exactly one interaction shape on the slide, so
            // a layout with no command or with two interactions fails here.
            FindInteractionShape(slide).CreateInteractionSubSlides();
            
            slideCreateInfo.CreatedSlides = new List<ISlide> { slide };
            // Inserting an interaction adds one slide and never a new scene.
            slideCreateInfo.CreatedScene = null;

            return slide;
        }

        // Method to create the interaction shape and insert it onto the slide.
        private static void CreateInteraction(InsertSlideLayout insertSlideLayout, ISlide slide)
        {
            var command = InsertSlideLayoutData.GetCommandName(insertSlideLayout);
            
            // An empty or null command name skips creation, which then makes FindInteractionShape
            // throw.
            if (!string.IsNullOrEmpty(command))
            {
                Command.GetCommand(command).Execute(slide);
            }
            
        }

        // Sets the slide layout type that matches the group of the inserted layout.
        private static void UpdateSlideType(InsertSlideLayout insertSlideLayout, ISlide slide)
        {
            // Groups not listed, such as All, QuestionBankQuestions or CaptureSlides, leave the
            // layout type unchanged.
            switch (InsertSlideSubGroupData.GetGroup(InsertSlideLayoutData.GetSubGroup(insertSlideLayout)))
            {
                case InsertSlideGroups.ContentSlides:
                case InsertSlideGroups.InteractiveSlides:
                case InsertSlideGroups.SlideTemplates:
                case InsertSlideGroups.ImportSlides:
                    slide.LayoutSlideType = "Content";
                    break;
                case InsertSlideGroups.QuizQuestions:
                case InsertSlideGroups.SurveyQuestions:
                case InsertSlideGroups.FreeformQuestions:
                    slide.LayoutSlideType = "Quiz Questions";
                    break;
                case InsertSlideGroups.ResultSlides:
                    slide.LayoutSlideType = "Quiz Review";
                    break;
            }
        }

        // Find the interaction shape on the slide once created.
        private static IInteractionBaseShape FindInteractionShape(ISlide slide) 
        {
            return slide.Shapes.OfType<IInteractionBaseShape>().Single();
        }
    }
}
