/*
 * A scene that adds a scene type and a collapsed flag to the base scene, stores its slides as
 * MovieSlides, and appends a prompt scene and a message scene after its own scenes when
 * publishing. Both fields are copied by the copy constructor and persisted through XML attributes
 * and binary serialization entries. Changing the scene type records history, notifies the story
 * file and marks the scene dirty, whereas Collapsed is a plain field.
 */
using Zaldaren;
using Zaldaren.Design.Publish;
using System;
using System.Xml.Linq;
using System.Runtime.Serialization;
using Zaldaren.Design;
using static Zaldaren.Design.Slides;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Slides;
using Zaldaren.ProjectVisitor;
using Zaldaren.Collections;

namespace ElbeLia
{
    [Serializable]
    public class SimulationScene : Scene, ISimulationScene
    {
        #region fields

        /// <summary>
        /// Backing value for SceneType; IsQuiz is derived from it.
        /// </summary>
        private SceneType scenetype;
        /// <summary>
        /// Changes to this flag bypass history and dirty tracking.
        /// </summary>
        private bool collapsed;

        #endregion

        #region ctor's

        public SimulationScene()
        {
        }

        public SimulationScene(SimulationScene other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            scenetype = other.scenetype;
            collapsed = other.collapsed;
        }

        #endregion

        #region IProjectScene Members

        /// <summary>
        /// A scene counts as a quiz only when its type is Quiz.
        /// </summary>
        public bool IsQuiz
        {
            get { return SceneType == SceneType.Quiz; }
        }

        public SceneType SceneType
        {
            get { return scenetype; }
            set
            {
                if (scenetype != value)
                {
                    // History is added while the old type is still in place. The change is then
                    // announced through the static StoryFile notification and the scene is marked
                    // dirty. Assigning the current type does none of this.
                    this.AddHistory(Properties.CaptureResources.Resources.SceneType);

                    bool res = !(scenetype == value);
                    
                    scenetype = value;

                    if (res)
                    {
                        ElbeLia.StoryFile.NotifySceneTypeChanged(this);
                    }

                    this.MakeDirty();
                }
            }
        }

        public bool Collapsed
        {
            get { return collapsed; }
            set
            {
                collapsed = value;
            }
        }

        /// <summary>
        /// Casts the base ProjectFile, so this throws if the scene belongs to another file type.
        /// </summary>
        public StoryFile StoryFile
        {
            get { return (StoryFile)ProjectFile; }
        }

        public Story Story
        {
            get { return StoryFile.Story; }
        }

        #endregion

        #region new CreateInstance members
        /// <summary>
        /// Both creation paths, fresh and from XML, yield MovieSlides.
        /// </summary>
        protected override ISlides CreateSlidesInstance()
        {
            return new MovieSlides(this);
        }

        protected override ISlides CreateSlidesInstance(XElement xelement, IXContext context)
        {
            return new MovieSlides(xelement, context);
        }
        #endregion

        #region GetScenes overrides

        public override System.Collections.Generic.IList<IPlayerScene> GetScenes(IPlayerService service)
        {
            var scenes = new System.Collections.Generic.List<IPlayerScene>();

            // The base scenes come first, and the prompt and message scenes are always appended
            // after them. The message scene comes from the active project rules, so under
            // QuizmakerProjectRules it is a QuizMessageScene.
            scenes.AddRange(base.GetScenes(service));

            scenes.Add(new PromptScene(Project.PlayerData));
            scenes.Add(Zaldaren.Design.ProjectFile.ProjectRules.CreateMessageScene(Project.MessageSceneName, Story.QuizManager));

            return scenes;
        }

        #endregion

        #region IXSerializable Members

        internal SimulationScene(XElement xelement, IXContext context)
            : base(xelement, context)
        { }

        public override XElement CreateXElement(IXWriter writer)
        {
            var xe = base.CreateXElement(writer);

            // sceneType and collapse are the attribute names ReadXElement expects.
            xe.Add(
                    EnumValue.ToXAttribute(XName.Get("sceneType"), scenetype),
                    new XAttribute(XName.Get("collapse"), collapsed)
                  );

            return xe;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);
            scenetype = xelement.Attribute<SceneType>(XName.Get("sceneType"));
            // The collapse attribute is required, because the bool conversion throws if it is
            // missing.
            collapsed = (bool)xelement.Attribute(XName.Get("collapse"));
        }

        #endregion

        #region ISerializable Members

        protected SimulationScene(SerializationInfo info, StreamingContext context) : base(info, context)
        { }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("scenetype", scenetype);
            info.AddValue("collapsed", collapsed);
        }


        /// <summary>
        /// Consumes one entry per call: base entries first, then scenetype or collapsed, returning
        /// false for anything else.
        /// </summary>
        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context))
                return true;

            object o;

            if ((o = Serialization.GetValue(entry, "scenetype")) != null)
            {
                scenetype = (SceneType)o;
                return true;
            }

            if ((o = Serialization.GetValue(entry, "collapsed")) != null)
            {
                collapsed = (bool)o;
                return true;
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Delegates to the shared slide-numbering helper without using anything specific to this
        /// scene.
        /// </summary>
        public void AssignNumberingData(Zaldaren.Bridgewater.Player.bwContent content)
        {
            ElbeLia.SlideNumbers.SlideNumberingPublishDataHelper.AssignNumberingData(content);
        }
    }
}
