/*
 * Quizmaker's project file type. It fixes major file version 5, creates QuizmakerStory projects
 * and the Quizmaker class factory, and seeds a new project with one question draw scene. It can
 * also inspect a package on disk to read its version before opening it. Each version check opens
 * the package, reads its Version property and disposes the package when the using block ends.
 */
using System.Xml.Linq;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Document;
using Zaldaren.Doubles;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Package;
using Zaldaren.Runtime.Remoting;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Quiz;
using ElbeLia.Quizmaker.Project;
using ElbeLia.Quizmaker.Resources.Strings;

namespace ElbeLia.Quizmaker
{
    public sealed class QuizFile : StoryFile
    {
        private const int MajorFileVersion = 5;

        public QuizFile()
            : base(new EnvironmentOperations(MajorFileVersion))
        {
        }

        public bool IsFutureVersion(string filePath, out bool canOpenDirectly)
        {
            using (var package = OpenPackage(filePath))
            {
                if (package == null)
                {
                    // A package that could not be opened is reported as neither a future version
                    // nor directly openable.
                    canOpenDirectly = false;
                    return false;
                }

                // Parsed by System.Version, so a version string that is not numeric and dotted
                // throws here instead of returning false.
                var fileVersion = new System.Version(package.PackageProperties.Version);

                var isFutureVersion = FileVersionEnforcer.IsMajorVersionNewer(fileVersion);
                canOpenDirectly = !isFutureVersion;

                return isFutureVersion;
            }
        }

        public string GetFileVersion(string filePath)
        {
            using (var package = OpenPackage(filePath))
            {
                // A package that could not be opened gives an empty string instead of a version.
                return package == null ? string.Empty : package.PackageProperties.Version;
            }
        }

        protected override void InitializeNewProjectFile(IProject newProject)
        {
            newProject.Scenes.Add(exSceneFactory.CreateQuestionDrawScene(null));
        }

        protected override IProject CreateProjectInstance(global::System.Guid? projectGuid = null)
        {
            // Creating a fresh project also sets the shared workspace default player to the
            // Quizmaker player. The optional guid is not passed to the story.
            Workspace.DefaultPlayerGuid = Workspace.QuizmakerPlayerGuid;
            return new QuizmakerStory(this);
        }

        protected override IProject CreateProjectInstance(XElement xelement, IXContext context)
        {
            return new QuizmakerStory(xelement, context);
        }

        protected override IClassFactory CreateClassFactoryInstance()
        {
            return new Project.QuizmakerClassFactory();
        }

        protected override string GetBackupTag(System.Version fileVersion)
        {
            return QuizmakerStrings.BackupTag;
        }
    }
}
