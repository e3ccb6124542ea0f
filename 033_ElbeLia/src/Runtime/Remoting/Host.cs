/*
 * Prepares the process to run remoting commands outside the designer. Load turns design mode off
 * and registers the stock resource managers, then sets the document image. If the factory fails to
 * initialise, Load returns false before anything else is set up. Otherwise it checks whether this
 * is the first instance, optionally loads commands, installs the program's rule objects and turns
 * off splash status messages. Any exception is logged as critical and rethrown to the caller.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Diagnostics;
using Zaldaren.Globalization;
using ElbeLia.Forms;
using ElbeLia.Import.Quizmaker;
using ElbeLia.Properties;
using ElbeLia.Shared;
using Zaldaren.ThreeSixty.Facade;
using Zaldaren.Windows.Forms;
using Microsoft.Extensions.Logging;
using StorylineResources = ElbeLia.Properties.Resources;
using ThreeSixtyResources = Zaldaren.Resources.Properties.Resources;
using SharedDesignResources = Zaldaren.Design.Properties.Resources;
using StorylineCaptureResources = ElbeLia.Properties.CaptureResources.Resources;
using FormsInstances = Zaldaren.Windows.Forms.Instances;

namespace ElbeLia.Runtime.Remoting;

/// <summary>
/// Host implementation for running Zaldaren Storyline remoting commands.
/// </summary>
public static class Host
{
    public static bool Load(bool loadCommands = true)
    {
        Loggers.Remoting.LogInformation("Host.Load");

        try
        {
            IDE.DesignMode = false;

            // Registers the general stock resources first, then each of the program's and shared
            // libraries' resource managers, before the image lookup and factory start.
            SR.AddStockResources();
            SR.AddStockResources(StorylineResources.ResourceManager);
            SR.AddStockResources(ThreeSixtyResources.ResourceManager);
            SR.AddStockResources(SharedDesignResources.ResourceManager);
            SR.AddStockResources(StorylineCaptureResources.ResourceManager);
            // The image of the program's document files (the auto-recovery form's and the start page's file entries).
            ZaldarenApplication.Doc16 = Zaldaren.Resources.StockResources.GetImage("Doc16");

            // A failed factory start returns false without an exception, leaving commands and
            // rules unloaded.
            if (!Factory.Initialize(Zaldaren.Instances.ErrorReporter))
            {
                return false;
            }

            // The first-instance check is told whether the clipboard holds none of the program's
            // data, by negating that test.
            FormsInstances.EnvironmentSettings.CheckIfFirstInstance(!ClipboardDataBase.HasDataPresent());

            if (loadCommands)
            {
                Loggers.Remoting.LogInformation("Loading Commands");
                // Commands load in three steps: the executing assembly's commands, the initial UI
                // command load, then the commands in the assembly that declares Host.
                Command.LoadExecutingAssemblyCommands();
                FormsInstances.UICommands.PerformInitialCommandLoad();
                Command.LoadFromAssembly(Assembly.GetAssembly(typeof(Host)));
            }

            // The rule objects are installed only after the factory has started and any commands
            // have loaded.
            Rules.ApplicationRules = new StorylineApplicationRules();
            Rules.UserInterfaceRules = new StorylineUserInterfaceRules();
            ProjectFile.ProjectRules = new StorylineProjectRules();
            QuizImport.QuizImportRules = new StorylineQuizImportRules();

            ZaldarenApplication.DisplaySplashStatus = false;
            return true;
        }
        catch (Exception ex)
        {
            Loggers.Remoting.LogCritical(ex, "Failed to initialize Storyline host: {ExceptionMessage}", ex.Message);
            // A bare throw rethrows the exception with its original stack trace after logging.
            throw;
        }
    }
}
