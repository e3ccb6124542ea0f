/*
 * Rebuilds a target shape's states from an imported shape, replacing existing states with one new
 * state per source state, named alike and given the source state's appearance.
 */
using Zaldaren.Design;
using Zaldaren.QuizmakerImport.Model;
using Shape = Zaldaren.QuizmakerImport.Model.Shape;

namespace ElbeLia.Import.Quizmaker
{
    class QMShapeStateImporter
    {

        public static void CreateShapeStates(Shape qmShape, IShape slShape, IQMProjectImporter projectImporter)
        {
            projectImporter.CurrentInteraction = null;
            slShape.States.Clear();
            foreach (var s in qmShape.States)
            {
                var stateShape = slShape.States.Add(s.Name);
                // Passes null as the project when the state's project is not a Story.
                QMAppearanceImporter.ApplyAppearance(s.Appearance, stateShape.Appearance, ((ISlideBase)stateShape).Project as Story, useDefaultStateRotation: true);
            }
        }

    }
}
