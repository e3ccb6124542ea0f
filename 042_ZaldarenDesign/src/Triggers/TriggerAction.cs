/*
 * Wraps one Action value with the display and behaviour flags a trigger editor needs. The
 * constructor copies its flags from the first UI setting that ActionDataValues reports for the
 * action, while the label, inline string and description are looked up from ActionInfo on each
 * read. For the quiz actions that count as custom, Items lists the current project's slides that
 * hold a results interaction, so one of them can be picked.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers.UI;

namespace Zaldaren.Design.Triggers
{
    public class TriggerAction
    {
        public TriggerAction(Action value)
        {
            Action = value;

            var uiSettings = ActionDataValues.GetUiSettings(value);

            EnumName = value.ToString();

            // With no UI settings the action keeps every flag false and ActionGroup at its default
            // value; only the first entry of the settings is ever read.
            if (uiSettings == null || uiSettings.Length == 0)
            {
                return;
            }
            
            ActionGroup = uiSettings[0].ActionGroup;
            IsOpenAction = uiSettings[0].IsOpenAction;
            HasWindow = uiSettings[0].HasWindow;
            IsList = uiSettings[0].IsList;
            HasButton = uiSettings[0].HasButton;
            IsSimple = uiSettings[0].IsSimple;
            HasVaue = uiSettings[0].HasVaue;
            Navigates = uiSettings[0].Navigates;
            CustomPublishedAction = uiSettings[0].CustomPublishedAction;
        }

        public Action Action { get; set; }

        public bool CustomPublishedAction { get; protected set; }

        /// <summary>
        /// True for exactly the six quiz-related actions listed, and this decides whether Items
        /// returns a slide list at all.
        /// </summary>
        public bool IsCustomAction
        {
            get
            {
                return Action == Action.BlankSlideFeedbackQM
                       || Action == Action.FinishQuizSL
                       || Action == Action.PrintQuizResultsSL
                       || Action == Action.ResetQuizSL
                       || Action == Action.ReviewQuizSL
                       || Action == Action.SubmitQuizSL;
            }
        }

        public string EnumName { get; private set;  }
        public string InlineString => ActionInfo.GetInlineString(Action);

        public string UiLabelTitle => ActionInfo.GetUiLabel(Action);
        
        public string Description => ActionInfo.GetDescription(Action);

        public ActionGroup ActionGroup { get; private set; }

        public bool IsOpenAction { get; private set; }

        public bool HasWindow { get; private set; }
        
        public bool IsList { get; private set; }

        public bool HasButton { get; private set; }

        public bool IsSimple { get; private set; }

        public bool HasVaue { get; private set; }

        public bool Navigates { get; private set; }

        /// <summary>
        /// Rebuilt from ProjectProvider.Current on every read, so it reflects slides added since
        /// the last call; it is null for any action that is not custom and an empty list when no
        /// slide qualifies.
        /// </summary>
        public IList<IObjectComboBoxItem> Items
        {
            get
            {
                if (!IsCustomAction)
                {
                    return null;
                }

                List<IObjectComboBoxItem> items = new List<IObjectComboBoxItem>();

                foreach (var scene in ProjectProvider.Current.Scenes)
                {
                    foreach (var slide in scene.Slides)
                    {
                        if (slide.Shapes.Any(shape => shape is IResultsInteraction))
                        {
                            // A slide with a results interaction is still skipped unless it can
                            // appear as a combo box item.
                            if (slide is IObjectComboBoxItem item)
                            {
                                items.Add(item);
                            }
                        }
                    }
                }

                return items;
            }
        }

    }
}
