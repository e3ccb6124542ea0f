/*
 * Inserts audio files into the current slide as sound shapes. Browse shows an open-file dialog,
 * rejects the selection with a warning if any file fails AudioFileInfo validation, and remembers
 * the folder on success. AddSoundClips turns the paths into assets through AddSoundAssets and adds
 * a shape per asset inside one undo group. It attaches a matching closed-captions asset when the
 * shape supports captions. Subclasses can change multi-select and the shape type through
 * AllowMultiSelect and AddSound(IAudioAsset).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autofac;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Audio.Design;
using Zaldaren.Audio.Design.Dialogs;
using Zaldaren.Configuration;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Doubles.IO;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using static Zaldaren.Windows.Forms.Instances;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;

    public class RibbonSoundFromFileCommand : BaseCommand, IShapeAddCommand
	{
        /// <summary>
        /// These two fields hold the cached captions service and the project it was built for; the
        /// getter compares the project by reference to decide when to rebuild the service.
        /// </summary>
        private ClosedCaptionsFileService closedCaptionsFileService;
        private IProject closedCaptionsFileServiceProject;
		/// <summary>
		/// Holds the result of the latest insertion and is reset at the start of each AddSoundClips
		/// call; it stays null or empty when nothing was inserted.
		/// </summary>
		private ISound[] lastclips;

		protected RibbonSoundFromFileCommand()
		{
			Image = StockResources.GetSharedImage(StockImages.WinMediaPlayerAdd);
		}

		public override string Text => Properties.Resources.SoundFromAndFileDotDotDot;

		public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.InsertSoundFromFileToolTip;

		protected virtual bool AllowMultiSelect => true;

	    /// <summary>
	    /// Created lazily on first use and recreated whenever the current project changes.
	    /// </summary>
	    protected ClosedCaptionsFileService ClosedCaptionsFileService
	    {
	        get
	        {
	            if (closedCaptionsFileService == null || !ReferenceEquals(closedCaptionsFileServiceProject, Project))
	            {
	                closedCaptionsFileServiceProject = Project;
	                closedCaptionsFileService = new ClosedCaptionsFileService(
	                    Project,
	                    new PathWrapper(),
	                    new FileSystemWrapper());
	            }

	            return closedCaptionsFileService;
	        }
	    }

	    public static bool Browse(ref string[] files)
		{
			return Browse(ref files, true);
		}

		public static bool Browse(ref string[] files, bool multiSelect)
		{
			return Browse(Properties.Resources.InsertSound, ref files, multiSelect);
		}

		/// <summary>
		/// Returns true only when the dialog is confirmed and every chosen file is valid audio.
		/// files is overwritten with the selection once the dialog is confirmed, even if validation
		/// then fails.
		/// </summary>
		public static bool Browse(string title, ref string[] files, bool multiSelect)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Title = title;
				dlg.Filter = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.SoundOpenFilter;
				dlg.InitialDirectory = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.SoundDirectory;
				dlg.FilterIndex = 2;
				dlg.Multiselect = multiSelect;

				try
				{
					if (Zaldaren.Windows.Forms.VisualStyles.Dialog.ShowDialog(dlg) == DialogResult.OK)
					{
						files = dlg.FileNames;

					    // One invalid file gets the single-file warning and several get the list
					    // warning; both fall through to return false.
					    List<string> faults = files.Where(file => !new AudioFileInfo(file).Valid).ToList();

					    switch (faults.Count)
					    {
					        case 0:
					            // dlg.FileName is the first selected file, and its folder becomes
					            // the next starting directory, but only for an accepted selection.
					            Zaldaren.Windows.Forms.Instances.EnvironmentSettings.SoundDirectory = Path.GetDirectoryName(dlg.FileName);
					            return true;
					        case 1:
					            Assets.WarnUnsupportedAudio(faults[0]);
					            break;
					        default:
					            Assets.WarnUnsupportedAudio(faults);
					            break;
					    }
					}
				}
				finally 
				{
                    if (Stage != null)
                        Stage.PeekMouseUp();
				}
			}
			return false;
		}

		/// <summary>
		/// Without a current slide base this returns an empty array and no dialog is shown.
		/// </summary>
		public ISound[] AddSoundClips()
		{
			lastclips = null;

			if (ProjectProvider.CurrentSlideBase != null)
			{
				string[] files = null;

				if (Browse(ref files, AllowMultiSelect))
				{
					lastclips = AddSoundClips(files);

				    List<IMediaAsset> assets = lastclips.Select(s => s.Asset as IMediaAsset).ToList();

				    // When no sounds were inserted, the assets are looked up by file name so the
				    // dispatched message still covers the chosen files.
				    if (!assets.Any())
				    {
				        assets.AddRange(files.Select(file => Project.Assets.FindAssetByFileName(file) as IMediaAsset));
				    }

                    Messages.Dispatch(new AssetMessages.NewCaptionableAssetsImported(assets.ToArray(), false, AssetMessages.NewCaptionableAssetsImportedSource.Other));
                    
                    return lastclips;
				}
			}

			return new ISound[0];
		}

		public T AddSoundToSlide<T>(IAudioAsset asset, ISlideBase slide) where T : ISound
	    {
	        // The shape is created through ShapeFactory with an initializer that binds it to the
	        // slide and the asset before the shared setup runs.
	        T shape = (T)ShapeFactory.Create(typeof(T), s => ((T)s).Initialize(slide, asset, null));

	        return AddSoundToSlide(shape, asset, slide);
	    }

        public ICompositeSound AddCompositeSoundToSlide(IAudioAsset asset, ISlideBase slide)
	    {
            ICompositeSound compositeSound = ContainerFactoryBase.Container.Resolve<ICompositeSound>();

            ShapeFactory.Initialize(compositeSound, s => s.Initialize(slide, asset, null));

	        return AddSoundToSlide(compositeSound, asset, slide);
	    }

	    /// <summary>
	    /// Shared tail of both insertion paths: the timeline is loaded first, OriginalFilename is
	    /// cleared on the shape, and a captions file is attached when one matches the asset's
	    /// original file name.
	    /// </summary>
	    public T AddSoundToSlide<T>(T soundShape, IAudioAsset asset, ISlideBase slide) where T : ISound
	    {
	        soundShape.LoadTimeline();

	        soundShape.OriginalFilename = null;

            AddClosedCaptionsFile(asset, soundShape);

	        return soundShape;
	    }

	    public ISound[] AddSoundClips(params string[] files)
		{
			lastclips = null;

			if (files != null && files.Length != 0 && ProjectProvider.CurrentSlideBase != null)
			{
				using (new WaitCursor())
				{
				    // Assets are resolved or created before the undo group opens. The group gets a
				    // plural label when more than one asset results, and it registers the current
				    // slide before any shape is added.
				    IList<IAudioAsset> assets = AddSoundAssets(Project, null, files);

					using (IUndoGroup group = UndoManager.BeginUndoGrouping(assets.Count > 1 ? Properties.Resources.InsertSounds : Properties.Resources.InsertSound))
					{
						group.Add(ProjectProvider.CurrentSlide);

						List<ISound> list = new List<ISound>();
                        foreach (IAudioAsset asset in assets)
						{
							ISound clip = AddSound(asset);

						    if (clip != null)
						    {
						        list.Add(clip);
						    }
						}

                        lastclips = list.ToArray();
                        return lastclips;
                    }
				}
			}

		    lastclips = new ISound[0];
		    return lastclips;
		}

        /// <summary>
        /// Reuses any asset the project already holds for a path and converts the remaining files
        /// through AudioProgress into the project's temp directory. Files are scanned from last to
        /// first: for files a, b, c where only b exists, b is added and c then a are queued. A
        /// converted item becomes an asset only when its PCM wave file exists.
        /// </summary>
        public static IList<IAudioAsset> AddSoundAssets(IProject project, Action<IMutableAsset> createAction, params string[] files)
        {
            List<IAudioAsset> assets = new List<IAudioAsset>();

            if (files != null && files.Length != 0)
            {
                using (new WaitCursor())
                {
                    var toProcessFilenames = new List<string>();
                    for (var i = files.Length - 1; i >= 0; i--)
                    {
                        var file = files[i];
                        IAudioAsset asset = project.Assets.FindAudioAssetByFileName(file);

                        if (asset == null)
                        {
                            toProcessFilenames.Add(file);
                        }
                        else
                        {
                            assets.Add(asset);
                        }
                    }
                    
                    List<AudioListItem> list = AudioProgress.ConvertFiles(toProcessFilenames, project.TempDirectory);

                    if (list != null)
                    {
                        foreach (AudioListItem item in list)
                        {
                            if (!string.IsNullOrEmpty(item.PcmWaveFileName) && File.Exists(item.PcmWaveFileName))
                            {
                                var asset = project.Assets.CreateAudioAsset(item.Mp3FilePath, item.OriginalFileName, AudioImportSource.File, createAction, item.PcmWaveFileName);
                                if (asset != null)
                                {
                                    assets.Add(asset);
                                }
                            }
                        }
                    }
                }
            }

            return assets;
        }

		protected virtual ISound AddSound(IAudioAsset asset)
		{
            return AddCompositeSoundToSlide(asset, ProjectProvider.CurrentSlideBase);
		}

        protected void AddClosedCaptionsFile(IAudioAsset asset, IShape shape)
        {
            IClosedCaptionedAudio cShape = shape as IClosedCaptionedAudio;
            if (cShape == null)
                return;

            // The captions match is looked up by the asset's original file name; without a match,
            // the shape's captions asset is left as it was.
            var ccAssetMatch = ClosedCaptionsFileService.GetMatchingClosedCaptionsFileAsset(asset.OriginalFilename);
            if (ccAssetMatch != null)
                cShape.ClosedCaptionsAsset = ccAssetMatch;
        }

        protected override void OnExecute(params object[] values)
        {
            AddSound();
        }

		/// <summary>
		/// After a non-empty insertion, when the slide view is visible and hosted in a
		/// MainFormBase, that form's editing context is updated with true.
		/// </summary>
		public ISound[] AddSound()
		{
			ISound[] list = AddSoundClips();

		    if (list != null && list.Length != 0)
            {
                if (SlideView != null && SlideView.Visible)
                {
                    if (SlideView.ParentForm is MainFormBase formBase)
                    {
                        formBase.UpdateEditingContext(true);
                    }
                }
            }

		    return list;
		}

		protected override void OnUpdate()
		{
			Enabled = EditingSlide && !EditingSlideDraw;
		    Visible = true;
		}

        /// <summary>
        /// Returns the inserted sounds as a read-only shape list, or an empty list when nothing was
        /// inserted.
        /// </summary>
        IList<IShape> IShapeAddCommand.Add()
        {
            ISound[] list = AddSound();

            if (list != null && list.Length != 0)
            {
                return new List<IShape>(list).AsReadOnly();
            }
            
            if (lastclips != null && lastclips.Length != 0)
            {
                return new List<IShape>(lastclips).AsReadOnly();
            }

            return new List<IShape>();
        }
	}
}
