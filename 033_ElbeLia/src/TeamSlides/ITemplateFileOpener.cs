/*
 * Opens a template file by path and reports the outcome as a bool.
 */
namespace ElbeLia.TeamSlides;

using Zaldaren.ThreeSixty.Model;
using Microsoft.Win32.TaskScheduler;

public interface ITemplateFileOpener
{
    bool Open(string filePath);
}
