/*
 * Builds scene objects either fresh, with an optional callback that configures the new scene
 * before it is returned, or from serialized XML.
 */
using System;
using System.Xml.Linq;
using Zaldaren.Design;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Quiz;
using ElbeLia.Quizmaker.Project;

namespace ElbeLia
{
    public static class exSceneFactory
    {
        /// <summary>
        /// sceneInit runs exactly once on the new scene, or not at all when null; the question bank
        /// and question draw overloads below follow the same pattern.
        /// </summary>
        public static IScene CreateScene(Action<IScene> sceneInit = null)
        {
            var scene = new SimulationScene();
            if (sceneInit != null)
            {
                sceneInit(scene);
            }
            return scene;
        }

        public static IQuestionBankScene CreateQuestionBankScene(Action<IScene> sceneInit = null)
        {
            var scene = new QuestionBankScene();
            if (sceneInit != null)
            {
                sceneInit(scene);
            }
            return scene;
        }

        public static IQuestionDrawScene CreateQuestionDrawScene(Action<IScene> sceneInit = null)
        {
            var scene = new QuestionDrawScene();
            if (sceneInit != null)
            {
                sceneInit(scene);
            }
            return scene;
        }

        public static IQuestionBankScene CreateQuestionBankScene(XElement xelement, IXContext context)
        {
            return new QuestionBankScene(xelement, context);
        }

        public static IScene CreateScene(XElement xelement, IXContext context)
        {
            // Never returns null: "qm-question-draw-scene" and "qm-result-scene" pick their own
            // types, and every other name, unknown ones included, becomes a SimulationScene.
            return xelement.Name.LocalName == "qm-question-draw-scene" ? new QuestionDrawScene(xelement, context) : 
                       (xelement.Name.LocalName == "qm-result-scene" ? new ResultScene(xelement, context) :
                           new SimulationScene(xelement, context));
        }
    }
}
