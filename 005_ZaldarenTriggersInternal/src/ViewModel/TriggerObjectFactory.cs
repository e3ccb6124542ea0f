/*
 * Creates objects used while editing triggers. CreateVariable shows a modal variable editor. On OK
 * it wraps a new Variable built from the dialog's name, type, value and random range; any other
 * result returns null, and the editor is disposed either way. AddShapeHandler reacts to a stage
 * operation by creating a custom motion path for its stored shape inside a history transaction,
 * passing the wrapped path to its callback and showing the animations tab.
 * ExecuteInHistoryTransaction runs an action inside a transaction to which a given object has
 * already been added.
 */
using System;
using Zaldaren.Design;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Model;
using Zaldaren.Resources;
using Action = System.Action;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class TriggerObjectFactory : ITriggerObjectFactory
    {
        public IVariable CreateVariable()
        {
            // Setting Variable to null opens the editor for a new variable rather than for an
            // existing one.
            using (var variableEditor = new VariableEditor {Variable = null}) {
                if (variableEditor.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    return new VariableWrapper(new Variable(variableEditor.VariableName, variableEditor.VariableDataType, variableEditor.VariableValue)
                    {
                        IsRandom = variableEditor.Random,
                        RandomMin = variableEditor.RandomMin,
                        RandomMax = variableEditor.RandomMax
                    });
                }
            }

            return null;
        }

        private sealed class AddShapeHandler
        {
            private readonly Action<IMotionPath> callback;

            private Shape Shape { get; }

            private CustomMotionPathType CustomPathType { get;}

            public AddShapeHandler(Shape shape, CustomMotionPathType customPathType, Action<IMotionPath> callback)
            {
                this.callback = callback;

                this.Shape = shape;
                this.CustomPathType = customPathType;
            }

            public void AddShape(object sender, StageOperationEventArgs e)
            {
                // With no current slide base the event is ignored and the callback is not called.
                if (Design.ProjectProvider.CurrentSlideBase == null)
                    return;

                // The slide is added before the path is created. The path creation, the callback
                // and the tab switch all run inside this one transaction, named with the
                // CustomAnimation resource.
                using (var ts = ProjectFile.Current.Project.History.BeginTransaction(Design.Properties.Resources.CustomAnimation))
                {

                    ts.Add(this.Shape.Slide);

                    // The path is built from the points carried by the stage event and uses the
                    // shape's current Selected value.
                    var cmp = ShapeFactory<CustomMotionPath>.Create(this.Shape, this.CustomPathType, e.Points, Shape.Selected, false);
                    this.callback(new MotionPathWrapper(cmp, new ShapeWrapper(this.Shape)));

                    Windows.Forms.Forms.MainFormBase.Current.ShowAnimationsTab();

                }
            }
        }

        /// <summary>
        /// This uses the same order as AddShape: the object is added to the transaction before the
        /// action runs, and the transaction closes after it.
        /// </summary>
        private void ExecuteInHistoryTransaction(IHistoryData slide, Action action)
        {
            using (var history = ProjectFile.Current.Project.History.BeginTransaction(Design.Properties.Resources.CustomAnimation))
            {
                history.Add(slide);
                action.Invoke();
            }
        }

    }
}
