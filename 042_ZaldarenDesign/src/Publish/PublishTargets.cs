/*
 * Keeps a project's publish targets and file publish actions and moves their settings to and from
 * publish-settings XML. A subclass adds targets through AddTarget in LoadTargets and lists their
 * names in TargetIndexList. Initialize calls Load, which adds the targets, then the four fixed
 * actions, then applies the saved state, and then, when the feature is on, starts loading credit
 * decisions in the background. SaveState writes the full XML into the project and a pruned copy
 * into the workspace; an empty project string later falls back to that copy. The saved active
 * target is a position in TargetIndexList, mapped to Targets by name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Configuration;
using Zaldaren.Drawing;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Xml;
using Autofac;
using Serilog;
using Zaldaren.Resources;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.Design.Publish
{
	public abstract class PublishTargets : IPublishTargets, IPublishFolder, IDisposable
	{
	    private readonly IList<IPublishTarget> targets = new List<IPublishTarget>();
	    private readonly IList<IFilePublishAction> actions = new List<IFilePublishAction>();

	    private readonly IProject project;
	    private readonly IPlayerContentProvider playerContentProvider;
	    private readonly IProjectMetadata projectMetadata;
	    /// <summary>
	    /// Stays null when the feature is off or after Dispose; ConsumesNovaCredits then answers
	    /// false.
	    /// </summary>
	    private NovaCreditPublishDecisions? novaCreditDecisions;
	    private bool ios;
	    private bool offline;
	    private bool honorNextButtonNavigation;
	    /// <summary>
	    /// Starts empty; SetState fills it from the settings or from a chain of fallback
	    /// directories.
	    /// </summary>
	    private string defaultfolder = string.Empty;
	    private IMediaQuality? mediaQuality;
	    private Size? projectSize;
	    private bool disposed;

	    protected PublishTargets(IProject project, IProjectMetadata projectMetadata, IPlayerContentProvider playerContentProvider)
		{
			this.project = project;
		    this.playerContentProvider = playerContentProvider;
		    this.projectMetadata = projectMetadata;
		}

	    /// <summary>
	    /// Target names in the order used for the persisted activetargetindex;
	    /// ActiveTargetIndexSetting matches entries to Targets by Name.
	    /// </summary>
	    protected abstract string[] TargetIndexList { get; }

	    /// <summary>
	    /// Must add every target through AddTarget, because later casts require TargetContext and
	    /// SetState hands the loaded state only to targets already in the list.
	    /// </summary>
	    protected abstract void LoadTargets();

	    public void Initialize()
	    {
	        Load();
	        // Runs after Load, so the background load below starts only once targets and state are
	        // in place.
	        this.LoadNovaCreditDecisions();
	    }

	    public event EventHandler<EventArgs>? DefaultFolderChanged;

	    public event EventHandler? NovaCreditDecisionsChanged;

	    public bool ConsumesNovaCredits(IList<ILanguage> selectedLanguages)
	    {
	        // Comparing with true turns a null field, or a null result, into false.
	        return this.novaCreditDecisions?.ConsumesCredits(selectedLanguages) == true;
	    }

	    protected IProject Project
	    {
	        get { return this.project; }
	    }

	    private void LoadNovaCreditDecisions()
	    {
	        if (!Features.NewVisionLighthouse.IsAvailable(false))
	        {
	            return;
	        }

	        var scope = ContainerFactoryBase.Container;
	        this.novaCreditDecisions = new NovaCreditPublishDecisions(
	            scope.Resolve<ILocalizationBillingDecisionService>(),
	            scope.Resolve<ILogger>().ForContext<NovaCreditPublishDecisions>());
	        this.novaCreditDecisions.Changed += this.OnNovaCreditDecisionsChanged;

	        // RunAsync returns before loading ends and Forget drops the task; results reach
	        // listeners only through the Changed event.
	        scope.Resolve<JoinableTaskFactory>().RunAsync(() => this.novaCreditDecisions.LoadAsync(this.project))
	            .Forget();
	    }

	    private void OnNovaCreditDecisionsChanged(object? sender, EventArgs e)
	    {
	        // Re-raised with this object as sender, so subscribers never see the inner decisions
	        // object.
	        this.NovaCreditDecisionsChanged?.Invoke(this, EventArgs.Empty);
	    }

	    public PublishFormat Format { get; set; } = PublishConstants.DefaultPublishFormat;

	    protected void Load()
		{
			// Targets and actions must exist before LoadState, because SetState applies the state
			// to each one that is already in the lists.
			LoadTargets();
            LoadActions();
			LoadState(); 
		}

		protected void LoadState()
		{
			// The project's own settings are used first; the workspace settings serve only when
			// the project string is empty.
			SetState(project.ProjectPublishSettings, Workspace.PublishSettings);
		}

        public virtual void SaveState()
        {
			// The project keeps the full state, including the compression of the active target.
			project.PublishSettings = GetState(ActiveTarget);

			// The workspace copy is parsed again so that project-specific parts can be stripped
			// from it only.
			var xDoc = new System.Xml.XmlDocument();
			xDoc.LoadXml(project.PublishSettings);

			// Removing lms and reach360, and the three ao attributes below, keeps those values out
			// of the workspace defaults that new projects load.
			var lmsNode = xDoc.DocumentElement!.SelectSingleNode("lms");

			if (lmsNode != null)
			{
				lmsNode.ParentNode!.RemoveChild(lmsNode);
			}

			var reachNode = xDoc.DocumentElement.SelectSingleNode("reach360");
			if (reachNode != null)
			{
				reachNode.ParentNode!.RemoveChild(reachNode);
			}

			var aoNode = xDoc.DocumentElement.SelectSingleNode("ao");
			if (aoNode != null)
			{
				var trackingModeAttribute = aoNode.Attributes!["trackingmode"];
				if (trackingModeAttribute != null)
				{
					aoNode.Attributes.Remove(trackingModeAttribute);
				}

				var quizSlideIdAttribute = aoNode.Attributes!["quizslideid"];
				if (quizSlideIdAttribute != null)
				{
					aoNode.Attributes.Remove(quizSlideIdAttribute);
				}

				var slidesViewedAttribute = aoNode.Attributes!["slidesviewed"];
				if (slidesViewedAttribute != null)
				{
					aoNode.Attributes.Remove(slidesViewedAttribute);
				}
			}

			// The pruned document becomes Workspace.PublishSettings, the defaultState that
			// SetState reads for projects with no settings of their own.
			using (var stringWriter = new System.IO.StringWriter())
			using (var xmlTextWriter = new XmlWorkspaceWriter(stringWriter))
			{
				xDoc.WriteContentTo(xmlTextWriter);
				xmlTextWriter.Flush();
				xmlTextWriter.Close();
				Workspace.PublishSettings = stringWriter.ToString();
			}
		}

	    /// <summary>
	    /// Builds the XML in a fixed order: header, the publish element (active index, audio
	    /// prefix, folder), each target's state, each action's state, the compression of the given
	    /// target, then the footer.
	    /// </summary>
	    private string GetState(IPublishTarget publishTarget)
	    {
		    using var writer = new PublishSettingsWriter();
		    writer.WriteHeader();
			
			// Null when the target has no UI.
			var legacyAudioCompressionPrefix = publishTarget.UI?.LegacyAudioCompressionPrefix;

		    string folder;

		    // The comparison ignores case, so a folder that differs from the default project
		    // directory only in letter case is also written as empty.
		    if (string.Compare(defaultfolder, Zaldaren.Windows.Forms.Instances.FileEnvironmentSettings.DefaultProjectDirectory, StringComparison.OrdinalIgnoreCase) == 0)
		    {
				// if default folder matches default project folder just don't publish it
				// The default folder will be derived when the project opens (Loading.)
				folder = string.Empty;
		    }
		    else
		    {
				folder = defaultfolder;
		    }

			writer.WritePublishSettings(this.ActiveTargetIndexSetting, legacyAudioCompressionPrefix, folder);

			// These casts hold because AddTarget creates only TargetContext instances and
			// AddAction only FilePublishAction instances.
			foreach (var t in targets)
		    {
			    ((TargetContext)t).GetState(writer.XmlWriter);
		    }

		    foreach (var a in actions)
		    {
			    ((Actions.FilePublishAction)a).GetState(writer.XmlWriter);
		    }

		    // AddTarget creates a new instance for each entry, so at most one target matches
		    // publishTarget and compression is written once, or not at all when it has no UI.
		    foreach (var t in targets.Cast<TargetContext>()
						.Where(t => t.UI != null && publishTarget == t))
			{
				project.PublishSetting.WritePublishCompression(t.UI!.AudioSettingsXml!, writer.XmlWriter, BaseTarget.GlobalAudioCompressionPrefix);
			}

			writer.WriteFooterAndCloseXml();
			return writer.PublishString;
		}

		public string GetPublishSettingsXmlString(IPublishTarget publishTarget)
		{
			return GetState(publishTarget);
		}

		/// <summary>
		/// A null state throws; an empty state switches to defaultState and resets the active
		/// target to DefaultTargetIndex instead of reading it from the XML.
		/// </summary>
		private void SetState(string state, string defaultState)
		{
			if (state == null)
			{
				throw new ArgumentNullException("state");
			}

			var useDefaultState = false;
			if (string.IsNullOrEmpty(state))
			{
				useDefaultState = true;
				state = defaultState;
			}

		    if (!string.IsNullOrEmpty(state))
		    {
			    var xDoc = new System.Xml.XmlDocument();
			    xDoc.LoadXml(state);

			    var publishNode = xDoc.DocumentElement!.SelectSingleNode("publish");

				if (publishNode != null)
			    {
				    // With workspace defaults, the saved index is ignored so the project starts on
				    // the first target; a missing attribute reads as "0".
				    ActiveTargetIndexSetting = useDefaultState 
					    ? DefaultTargetIndex 
					    : Convert.ToInt32(XmlHelper.GetAttribute(publishNode, "activetargetindex", DefaultTargetIndex.ToString()));
				    
					// A missing attribute keeps the current folder.
					defaultfolder = XmlHelper.GetAttribute(publishNode, "p:directory", defaultfolder);

				    // Directory.Exists is false for an empty or missing path, so such a folder
				    // falls back to ProjectDirectory and then to DefaultProjectDirectory.
				    if (!System.IO.Directory.Exists(defaultfolder))
				    {
					    defaultfolder = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.ProjectDirectory;

					    if (!System.IO.Directory.Exists(defaultfolder))
					    {
						    defaultfolder = Zaldaren.Windows.Forms.Instances.FileEnvironmentSettings.DefaultProjectDirectory;
					    }
				    }
			    }
		    }
		    else
		    {
				ActiveTargetIndex = DefaultTargetIndex;
		    }

		    //Keep default folder from loading
            var defaultProjectFolder = defaultfolder;

			// Each target parses the same state string itself.
			foreach (var t in targets)
            {
                ((TargetContext)t).SetState(state);
            }

            //Restore Default Folder if not persisted in settings
            if (string.IsNullOrEmpty(defaultProjectFolder))
            {
                // Reached only when the settings gave no folder: new projects get the environment
                // project directory and saved ones their own directory.
                if (project.ProjectFile.IsNew)
                {
                    this.defaultfolder = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.ProjectDirectory;
                }
                else
                {
                    this.defaultfolder = this.project.Directory;
                }
            }

            foreach (var a in this.actions.Cast<Actions.FilePublishAction>())
			{
				// Every action gets the environment UUID before its state is applied.
				a.UUID = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.UUID.ToString();
				// Actions receive both the chosen state and the workspace default.
				a.SetState(state, defaultState);
			}

            // Last guard, so the folder is never left empty when the project has a directory.
            if (string.IsNullOrEmpty(defaultfolder))
            {
                defaultfolder = this.project.Directory;
            }
		}

		/// <summary>
		/// targetType must derive from TargetContext and have a parameterless constructor;
		/// targetUI, when given, needs a constructor that takes that target. Call order sets the
		/// target's index in Targets.
		/// </summary>
		protected TargetContext AddTarget(string tabImage, string name, string? invariantLanguageName, Type targetUI, Type targetType)
		{
			TargetContext target = (TargetContext)Activator.CreateInstance(targetType)!;

			target.Icon = StockResources.GetImage(tabImage);
			target.Name = name;
			target.InvariantLanguageName = invariantLanguageName;
			target.Project = this.Project;
			target.ProjectMetadata = this.projectMetadata;
			target.PlayerContentProvider = this.playerContentProvider;
            target.PublishTargets = this;

			if (targetUI != null)
			{
				target.UI = (PublishTargetBase)Activator.CreateInstance(targetUI, new object[] { target })!;
			}

			targets.Add(target);
			return target;
		}

		/// <summary>
		/// Uses a plain TargetContext and drops the created instance.
		/// </summary>
		protected void AddTarget(string tabImage, string headerImage, string? invariantLanguageName, Type targetUI)
		{
			this.AddTarget(tabImage, headerImage, invariantLanguageName, targetUI, typeof(TargetContext));
		}

		/// <summary>
		/// actionType must derive from FilePublishAction; the icon is copied into a new Bitmap for
		/// each action.
		/// </summary>
		private void AddAction(StockImages image, string name, Type actionType)
		{
			var item = (Actions.FilePublishAction)Activator.CreateInstance(actionType)!;
			item.Icon = new Bitmap(StockResources.GetSharedImage(image));
			item.Name = name;
			actions.Add(item);
		}

		protected void LoadActions()
		{
            // The order of these calls sets the order of Actions and of the action entries in the
            // saved XML.
            this.AddAction(StockImages.Email16X16, Zaldaren.Design.Properties.Resources.Email, typeof(EmailActionEx));
			this.AddAction(StockImages.File16X16, Zaldaren.Design.Properties.Resources.FTP, typeof(Actions.FtpAction));
			this.AddAction(StockImages.Zip16X16, Zaldaren.Design.Properties.Resources.Zip, typeof(Actions.ZipAction));
			this.AddAction(StockImages.Open16X16, Zaldaren.Design.Properties.Resources.OpenFolder, typeof(Actions.OpenFolderAction));
		}

		public IPublishTarget? ActiveTarget
		{
			get
			{
				// ActiveTargetIndex must lie inside Targets, or the list indexer throws.
				return Targets[ActiveTargetIndex] as TargetContext;
			}
		}

        private int DefaultTargetIndex
        {
            get { return 0; }
        }

		public int ActiveTargetIndex { get; set; }

		public int ActiveTargetIndexSetting
		{
			// The getter maps the active target's name to its position in TargetIndexList, with -1
			// becoming 0. With TargetIndexList {"A","B","C"}, Targets [C, A] and index 0, it
			// returns 2; the setter maps 2 back to "C" and index 0. An out-of-range value finds no
			// match, IndexOf(null) gives -1 and the index becomes 0.
			get { return Math.Max(Array.IndexOf(TargetIndexList, Targets[ActiveTargetIndex].Name), 0); }
			set
			{
				var itemIndex = Targets.IndexOf(Targets.FirstOrDefault(t => value >= 0 && value < TargetIndexList.Length && t.Name == TargetIndexList[value]));
				ActiveTargetIndex = Math.Max(itemIndex, 0);
			}
		}

		/// <summary>
		/// Does nothing when there is no active target.
		/// </summary>
		public void View(IList<string> files, ILanguage? language = null)
		{
			(this.ActiveTarget as TargetContext)?.View(files, language);
        }

        #region IPublishTargets Members

        public IList<IFilePublishAction> Actions
        {
            get { return actions; }
        }

        public IList<IPublishTarget> Targets
        {
            get { return targets; }
        }

        #endregion 
        
        #region IPublishFolder Members

        public string Title
        {
            get
            {
	            return projectMetadata.Title;
            }
            set
            {
                // Unchanged titles are not written back to the metadata.
                if (Title != value)
                {
                    projectMetadata.Title = value;
                }
            }
        }

        public string Description
        {
            get { return projectMetadata.Description; }
        }

        public LanguageOutputType LanguageOutputType
        {
            get 
            {
	            // SingleLanguageOutput true maps to separate folders and false to one combined
	            // folder, in both directions.
	            return projectMetadata.SingleLanguageOutput ? LanguageOutputType.SeparatedIntoIndividualFolders : LanguageOutputType.CombinedIntoOneFolder;
            }
            set
            {
	            projectMetadata.SingleLanguageOutput = value == LanguageOutputType.SeparatedIntoIndividualFolders;
            }
        }

        public string DefaultFolder
        {
            get { return defaultfolder; }
            set
            {
                // The event fires only on a real change; SetState writes the field directly, so
                // loading raises no event.
                if( defaultfolder == value)
                {
                    return;
                }

                defaultfolder = value;
                this.DefaultFolderChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool iOS
        {
            get { return ios; }
            set { ios = value; }
        }

        public bool Offline
        {
            get { return offline; }
            set { offline = value; }
        }

        public bool HonorNextButtonNavigation
        {
            get { return honorNextButtonNavigation; }
            set { honorNextButtonNavigation = value; }
        }

        public IMediaQuality? MediaQuality
        {
            get { return mediaQuality; }
            set { mediaQuality = value; }
        }

        public bool DebugHTML5Only { get; set; }

        public Size? ProjectSize 
        {
            get { return projectSize; }
            set { projectSize = value; }
        }

        #endregion 

        #region IPublishRestorePointProvider Members

        public IPublishRestorePoint CreateRestorePoint()
        {
            return new PublishRestorePoint(this, this.Project.PlayerData);
        }

        #endregion

        #region IDisposable Members

	    public void Dispose()
	    {
		    Dispose(true);
		    GC.SuppressFinalize(this);
	    }

		/// <summary>
		/// A repeat call does nothing. From the finalizer (disposing false), only the flag is set.
		/// Each target and action must implement IDisposable, or the cast throws.
		/// </summary>
		private void Dispose(bool disposing)
	    {
		    if (!disposed)
		    {
			    if (disposing)
			    {
				    if (this.novaCreditDecisions != null)
				    {
					    this.novaCreditDecisions.Changed -= this.OnNovaCreditDecisionsChanged;
					    this.novaCreditDecisions = null;
				    }

                    // Free other state (managed objects).
                    foreach (var target in targets)
				    {
					    ((IDisposable)target).Dispose();
				    }

				    targets.Clear();

				    foreach (var action in actions)
				    {
					    ((IDisposable)action).Dispose();
				    }

					actions.Clear();
			    }
			}
			// Note disposing has been done.
		    this.disposed = true;
		}

		~PublishTargets()
		{
			// execute Dispose(disposing) with disposing = false
			Dispose(false);
		}
        #endregion
    }
}
