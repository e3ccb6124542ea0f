/*
 * Saves the current project into a story package created at the given path. The main form's
 * progress display is suspended during the save, and a false return from SaveDocument becomes an
 * IOException.
 */
using System.IO;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.IO;
using Zaldaren.Package;
using Zaldaren.Windows.Forms.Forms;

namespace ElbeLia.TeamSlides
{
    internal sealed class ProjectSaveOperation : IProjectSaveOperation
    {
        public void Save(string filePath)
        {
            MainFormBase.Current.SuspendProgress();
            try
            {
                using (var package = StoryPackage.Create(filePath))
                {
                    if (!ProjectFile.Current.SaveDocument(package, false, false))
                        throw new IOException("Failed to save project");
                }   
            }
            finally
            {
                // Running in finally resumes progress even when package creation or saving throws.
                MainFormBase.Current.ResumeProgress();
            }
        }
    }
}
