/*
 * View model for a dialog that turns images into a 3D object asset, either from up to two
 * user-imported images or from one image picked out of four AI-generated from a text description.
 * Imports arrive by drag-and-drop or a file browser and are checked by AreFilesValid and
 * IsUniqueImage. Generate3DAsync calls the AI service and downloads the first returned model into
 * a project asset, which PreviewModel shows and Insert hands out. The loading flags, preview state
 * and image collections drive the computed view-state properties, and each setter raises change
 * notifications for the properties derived from it. One CancellationTokenSource is shared by every
 * request; Cancel and Dispose cancel it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ICommand = System.Windows.Input.ICommand;
using Zaldaren.Collections.ObjectModel;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Ai.ThreeDObjects;
using Zaldaren.Design.ThreeDMedia;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.IO;
using ElbeLia.AI.Utils;
using ElbeLia.Ai.Images.ViewModel;
using ElbeLia.Ai.Images;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Wpf;
using Autofac;
using Microsoft.Extensions.Logging;
using AiResources = ElbeLia.AI.Properties.Resources;
using DesignResources = Zaldaren.Design.Properties.Resources;
using SharedResources = Zaldaren.Resources.Properties.Resources;

namespace ElbeLia.Ai.ThreeDObjects.ViewModel;

/// <summary>
/// Generates 3D objects from images.
/// </summary>
internal class AiThreeDObjectViewModel : NotifyPropertyChangedSource, IDisposable
{
	/// <summary>
	/// Cap on imported images; AreFilesValid and ImportedImagesTo3DAsync apply the same limit of 2
	/// as a literal.
	/// </summary>
	private const int MaxImagesFor3DGeneration = 2;

	private const int NumImagesFor2DGeneration = 4;

	private const int GeneratedImageDimension = 512;

	/// <summary>
	/// Per-image size limit; the two image-to-3D helpers pass the same value, 5, to
	/// IsImageSizeValid.
	/// </summary>
	private const int MaxImageSizeInMb = 5;

	private readonly IAiConnect aiConnectApi;

	private readonly AiConnectImagesHelper aiConnectImagesHelper;

	private IEngagementWindowLauncher engagementWindowLauncher;

	private bool isImageTo3DSelected;

	private bool isLoading3D;

	private bool isLoadingImages;

	private bool previewLoaded;

	private IThreeDObjectAsset generatedAsset;

	private ImportedImage selectedImportedImage;

	private AiImageViewModel selectedGeneratedImage;

	private string description;

	private string errorMessage;

	/// <summary>
	/// Shared by both generation paths: each request disposes the previous source and creates a new
	/// one, and Cancel or Dispose cancels it and sets it to null.
	/// </summary>
	private CancellationTokenSource cancellationTokenSource;

	public static int MaxLength => 3000;

	public event EventHandler RequestClose;

	public event EventHandler<IThreeDObjectAsset> InsertModel;

	public event EventHandler<IThreeDObjectAsset> PreviewModel;

	public AiImageImages UiImages { get; } = new AiImageImages();

	public ObservableCollection<ImportedImage> ImportedImages { get; } = new ObservableCollection<ImportedImage>();

	public ObservableCollection<AiImageViewModel> GeneratedImages { get; } = new ObservableCollection<AiImageViewModel>();

	public string InsertButtonText => Properties.Resources.Insert.ToUpper(CultureInfo.InvariantCulture);

	public bool IsImageTo3DSelected
	{
		get
		{
			return isImageTo3DSelected;
		}
		set
		{
			if (isImageTo3DSelected != value)
			{
				isImageTo3DSelected = value;
				NotifyPropertyChanged("IsImageTo3DSelected");
				// Mode switching changes which panel, buttons and animation apply, so every
				// derived view-state property is re-announced.
				NotifyPropertiesChanged("ShowAnimation", "IsGenerate3DEnabled", "IsGenerateImagesEnabled", "IsInitialView", "IsGeneratedImageView");
			}
		}
	}

	public bool AreImportedImagesVisible => ImportedImages.Any();

	public bool AreGeneratedImagesVisible => GeneratedImages.Any();

	public ImportedImage SelectedImportedImage
	{
		get
		{
			return selectedImportedImage;
		}
		set
		{
			if (selectedImportedImage != value)
			{
				selectedImportedImage = value;
				NotifyPropertyChanged("SelectedImportedImage");
			}
		}
	}

	public AiImageViewModel SelectedGeneratedImage
	{
		get
		{
			return selectedGeneratedImage;
		}
		set
		{
			if (selectedGeneratedImage != value)
			{
				selectedGeneratedImage = value;
				NotifyPropertyChanged("SelectedGeneratedImage");
			}
			// Raised even when the value is unchanged, so re-selecting the same image still
			// re-evaluates the Generate 3D button.
			NotifyPropertyChanged("IsGenerate3DEnabled");
		}
	}

	public string Description
	{
		get
		{
			return description;
		}
		set
		{
			if (description != value)
			{
				description = value;
				NotifyPropertyChanged("Description");
				OnPropertyChanged("IsGenerateImagesEnabled");
			}
		}
	}

	public string ErrorMessage
	{
		get
		{
			return errorMessage;
		}
		set
		{
			if (errorMessage != value)
			{
				errorMessage = value;
				NotifyPropertyChanged("ErrorMessage");
			}
		}
	}

	public bool IsLoading3D
	{
		get
		{
			return isLoading3D;
		}
		set
		{
			if (isLoading3D != value)
			{
				isLoading3D = value;
				NotifyPropertyChanged("IsLoading3D");
				NotifyPropertiesChanged("IsGenerate3DEnabled", "IsInitialView", "IsGeneratedImageView", "IsGenerateImagesEnabled", "ShowPreview", "ShowAnimation");
			}
		}
	}

	public bool IsLoadingImages
	{
		get
		{
			return isLoadingImages;
		}
		set
		{
			if (isLoadingImages != value)
			{
				isLoadingImages = value;
				NotifyPropertyChanged("IsLoadingImages");
				NotifyPropertiesChanged("IsGenerate3DEnabled", "IsInitialView", "IsGeneratedImageView", "IsGenerateImagesEnabled", "ShowPreview", "ShowAnimation");
			}
		}
	}

	protected IThreeDObjectAsset GeneratedAsset
	{
		get
		{
			return generatedAsset;
		}
		set
		{
			// Assigning here does not remove the old asset from the project; callers that replace
			// it remove it themselves.
			generatedAsset = value;
			NotifyPropertyChanged("InsertEnabled");
		}
	}

	public bool PreviewLoaded
	{
		get
		{
			return previewLoaded;
		}
		set
		{
			previewLoaded = value;
			// Clearing the preview also drops GeneratedAsset, which turns InsertEnabled off.
			if (!previewLoaded)
			{
				GeneratedAsset = null;
			}
			NotifyPropertiesChanged("IsGenerate3DEnabled", "IsInitialView", "IsGeneratedImageView", "ShowPreview");
		}
	}

	public bool ShowAnimation
	{
		get
		{
			// True during any 3D request, and during image loading only in text mode; image
			// loading in image-to-3D mode shows no animation.
			if (!IsLoading3D)
			{
				if (IsLoadingImages)
				{
					return !isImageTo3DSelected;
				}
				return false;
			}
			return true;
		}
	}

	public bool ShowPreview => PreviewLoaded && !IsLoadingImages && !IsLoading3D;

	public bool IsInitialView
	{
		get
		{
			// In image-to-3D mode, true unless a 3D load is running or a preview is showing. In
			// text mode, true only when no generated images exist, nothing is loading and no
			// preview is showing.
			if (!isImageTo3DSelected || IsLoading3D || ShowPreview)
			{
				if (!isImageTo3DSelected && !AreGeneratedImagesVisible && !IsLoading3D)
				{
					return !IsLoadingImages && !ShowPreview;
				}
				return false;
			}
			return true;
		}
	}

	public bool IsGeneratedImageView
	{
		get
		{
			if (AreGeneratedImagesVisible && !IsImageTo3DSelected && !IsLoading3D && !IsLoadingImages)
			{
				return !ShowPreview;
			}
			return false;
		}
	}

	public bool IsGenerate3DEnabled
	{
		get
		{
			// In image-to-3D mode at least one imported image is needed; in text mode a generated
			// image must be selected.
			if (IsLoading3D || IsLoadingImages)
			{
				return false;
			}
			if (isImageTo3DSelected && AreImportedImagesVisible)
			{
				return true;
			}
			if (!isImageTo3DSelected && SelectedGeneratedImage != null)
			{
				return true;
			}
			return false;
		}
	}

	public bool IsGenerateImagesEnabled
	{
		get
		{
			if (!IsLoading3D && !IsLoadingImages && !isImageTo3DSelected)
			{
				return !string.IsNullOrWhiteSpace(description);
			}
			return false;
		}
	}

	public bool InsertEnabled => GeneratedAsset != null;

	public ICommand Generate3DCommand { get; }

	public ICommand RemoveImportedImageCommand { get; }

	public ICommand GenerateImagesCommand { get; }

	public ICommand SelectGeneratedImageCommand { get; }

	public ICommand CancelCommand { get; }

	public ICommand InsertCommand { get; }

	/// <summary>
	/// Resolved lazily from the container on first use and then cached.
	/// </summary>
	private IEngagementWindowLauncher EngagementWindowLauncher => engagementWindowLauncher ?? (engagementWindowLauncher = ContainerFactoryBase.Container.Resolve<IEngagementWindowLauncher>());

	public AiThreeDObjectViewModel()
	{
		// Dependencies come from the static container, so it must be set up before this view model
		// is constructed.
		aiConnectApi = ContainerFactoryBase.Container.Resolve<IAiConnect>();
		aiConnectImagesHelper = ContainerFactoryBase.Container.Resolve<AiConnectImagesHelper>();
		Generate3DCommand = new AsyncCommand(Generate3DAsync);
		RemoveImportedImageCommand = new Command(RemoveImportedImage);
		GenerateImagesCommand = new AsyncCommand(GenerateImagesAsync);
		SelectGeneratedImageCommand = new Command(SelectGeneratedImage);
		CancelCommand = new Command(Cancel);
		InsertCommand = new Command(Insert);
	}

	public void OnDragOver(object sender, DragEventArgs e)
	{
		if (CanDropFiles(e))
		{
			// Accepted drags leave Handled unset; only rejected drags are marked handled.
			e.Effects = DragDropEffects.Copy;
			return;
		}
		e.Effects = DragDropEffects.None;
		e.Handled = true;
	}

	public void OnDrop(object sender, DragEventArgs e)
	{
		if (!CanDropFiles(e))
		{
			return;
		}
		string[] array = e.Data.GetData(DataFormats.FileDrop) as string[];
		// A missing or non-array FileDrop payload becomes an empty list, so InsertFiles adds
		// nothing.
		List<FileInfo> list = ((array == null) ? null : array.Select((string f) => new FileInfo(f))?.ToList()) ?? new List<FileInfo>();
		// All dropped files go into one undo group named after the drag-and-drop action.
		using (IUndoGroup undoGroup = BeginUndoGroup(DesignResources.DragDropMediaTransactionName))
		{
			InsertFiles(list);
		}
	}

	public void ImportFromFileBrowser()
	{
		// Import is blocked while a 3D request runs, the same rule CanDropFiles applies.
		if (isLoading3D)
		{
			return;
		}
		if (new MediaBrowser
		{
			Title = DesignResources.InsertPictureTransactionName,
			MultiSelect = true,
			Mode = MediaBrowseMode.Raster
		}.Browse(out string[] fileNames))
		{
			List<FileInfo> list = fileNames?.Select((string fileName) => new FileInfo(fileName))?.ToList();
			if (AreFilesValid(list))
			{
				using (IUndoGroup undoGroup = BeginUndoGroup(DesignResources.InsertPictureTransactionName))
				{
					InsertFiles(list);
				}
			}
		}
	}

	public void Dispose()
	{
		// Cancels any request in flight before disposing; setting the field to null makes later ?.
		// calls on it no-ops.
		cancellationTokenSource?.Cancel();
		cancellationTokenSource?.Dispose();
		cancellationTokenSource = null;
		ClearImportedImages();
		ClearGeneratedImages();
	}

	private async Task Generate3DAsync()
	{
		// Generation proceeds only when the subscription check returns true.
		if (!EngagementWindowLauncher.ShowWindowIfFeatureUnavailable(SubscriptionFeatures.AiAssistant))
		{
			return;
		}
		IsLoading3D = true;
		// Captured before PreviewLoaded is set to false, because that setter clears GeneratedAsset
		// and the previous asset would otherwise never be removed from the project.
		IThreeDObjectAsset previousAsset = GeneratedAsset;
		PreviewLoaded = false;
		ErrorMessage = string.Empty;
		try
		{
			if (previousAsset != null)
			{
				ProjectProvider.Current.Assets.Remove(previousAsset);
			}
			AiConnect3DObjectResponse response;
			if (isImageTo3DSelected)
			{
				response = await ImportedImagesTo3DAsync().ConfigureAwait(continueOnCapturedContext: true);
			}
			else
			{
				response = await GeneratedImageTo3DAsync().ConfigureAwait(continueOnCapturedContext: true);
				// In text mode the generated images are cleared after the request whether or not
				// it produced a model.
				ClearGeneratedImages();
			}
			if (response?.Outputs == null || !response.Outputs.Any())
			{
				// A null or empty response, for example after a declined upload prompt or when no
				// image passed the size check, ends quietly with no error message.
				return;
			}
			AiConnect3DObjectResponse aiConnect3DObjectResponse = response;
			using HttpClient client = new HttpClient();
			// Only the first output URL is downloaded.
			HttpResponseMessage httpResponseMessage = await client.GetAsync(aiConnect3DObjectResponse.Outputs[0]).ConfigureAwait(continueOnCapturedContext: true);
			if (httpResponseMessage.IsSuccessStatusCode)
			{
				byte[] buffer = await httpResponseMessage.Content.ReadAsByteArrayAsync().ConfigureAwait(continueOnCapturedContext: true);
				IAiThreeDGenerationData generationData = CreateGenerationData();
				IThreeDObjectAsset asset = CreateAssetFromBuffer(buffer, generationData);
				// A null asset throws here, and the catch below turns that into the generic error
				// message.
				GeneratedAsset = asset ?? throw new ArgumentNullException("asset");
				PreviewModel?.Invoke(this, asset);
			}
			else
			{
				ErrorMessage = AiResources.AiImageGenerateError;
			}
		}
		catch (Exception)
		{
			// Every failure, including cancellation and download errors, shows the same generic
			// message; finally always clears the loading flag.
			ErrorMessage = AiResources.AiImageGenerateError;
		}
		finally
		{
			IsLoading3D = false;
		}
	}

	private void Insert()
	{
		// GeneratedAsset is cleared after the event, so a later Cancel does not remove the
		// inserted asset from the project.
		this.InsertModel?.Invoke(this, GeneratedAsset);
		GeneratedAsset = null;
		this.RequestClose?.Invoke(this, EventArgs.Empty);
	}

	private async Task<AiConnect3DObjectResponse> ImportedImagesTo3DAsync()
	{
		// Declining the upload prompt returns null, which Generate3DAsync treats as no result.
		if (!UserAgreesToUpload())
		{
			return null;
		}
		cancellationTokenSource?.Dispose();
		cancellationTokenSource = new CancellationTokenSource();
		List<string> imagesByteString = new List<string>();
		// Only the first two imported images are sent. Example: with two images where the second
		// fails the size check, one byte string goes out; if both fail, the method returns null
		// without calling the service.
		int num = Math.Min(ImportedImages.Count, 2);
		for (int i = 0; i < num; i++)
		{
			ImportedImage importedImage = ImportedImages[i];
			Image image = importedImage?.Image;
			ImageFormat imageFormat = importedImage?.Format;
			if (image != null && ImageExtensions.IsImageSizeValid(image, 5, imageFormat))
			{
				imagesByteString.Add(ImageExtensions.ToByteString(image, imageFormat));
			}
		}
		if (!imagesByteString.Any())
		{
			return null;
		}
		return await aiConnectApi.Get3DObjectFromImageAsync(imagesByteString.ToArray(), cancellationTokenSource.Token).ConfigureAwait(continueOnCapturedContext: true);
	}

	private async Task<AiConnect3DObjectResponse> GeneratedImageTo3DAsync()
	{
		cancellationTokenSource?.Dispose();
		cancellationTokenSource = new CancellationTokenSource();
		// Without a source format, the image is validated and encoded with a null format argument.
		Image image = SelectedGeneratedImage?.GetImage();
		if (image == null || !ImageExtensions.IsImageSizeValid(image, 5, null))
		{
			return null;
		}
		string[] array = new string[1] { ImageExtensions.ToByteString(image, null) };
		return await aiConnectApi.Get3DObjectFromImageAsync(array, cancellationTokenSource.Token).ConfigureAwait(continueOnCapturedContext: true);
	}

	private void RemoveImportedImage(object param)
	{
		Image image = param as Image;
		if (image == null)
		{
			return;
		}
		// The matched image is disposed when this block ends, after it has been removed from the
		// collection; with no match, nothing is disposed.
		using (ImportedImage importedImage = ImportedImages.FirstOrDefault((ImportedImage img) => img.Image == image))
		{
			if (importedImage != null)
			{
				ImportedImages.Remove(importedImage);
			}
			NotifyPropertiesChanged("AreImportedImagesVisible", "IsInitialView", "IsGenerate3DEnabled");
		}
	}

	private void SelectGeneratedImage(object param)
	{
		// Picks the first item that is both marked selected and has a loaded image, or null, which
		// disables Generate 3D.
		SelectedGeneratedImage = GeneratedImages.FirstOrDefault((AiImageViewModel item) => item.IsSelected && item.HasImage);
	}

	private async Task GenerateImagesAsync()
	{
		if (!EngagementWindowLauncher.ShowWindowIfFeatureUnavailable(SubscriptionFeatures.AiAssistant))
		{
			return;
		}
		IsLoadingImages = true;
		PreviewLoaded = false;
		ErrorMessage = string.Empty;
		cancellationTokenSource?.Dispose();
		cancellationTokenSource = new CancellationTokenSource();
		try
		{
			// Requests four 512x512 images for the description, tagged with the current project's
			// Guid.
			AiConnectImagesResponse response = await aiConnectApi.GetImagesAsync(Description, aiConnectImagesHelper.GetSizeApiString(new System.Drawing.Size(512, 512)), string.Empty, 4, ProjectFile.Current.Guid.ToString(), cancellationTokenSource.Token).ConfigureAwait(continueOnCapturedContext: true);
			// Fewer than four outputs counts as a failure, logged with the count received. The old
			// generated images stay in place because clearing happens only after this check.
			if (response == null || response.Outputs.Length < 4)
			{
				ErrorMessage = AiResources.AiImageGenerateError;
				string message = "GenerateImagesAsync - " + ((response == null) ? "Null response from AI Connect!" : $"Only {response.Outputs.Length} images from AI Connect!");
				Loggers.Ai3DObjects.LogError(message);
				return;
			}
			ClearGeneratedImages();
			for (int i = 0; i < response.Outputs.Length; i++)
			{
				AiImageViewModel aiImageViewModel = new AiImageViewModel(i, 0, 0, response.Outputs[i], AiImageGenerationData.Empty, null)
				{
					DisablePreview = true
				};
				// Images load one after another; any that fail to load are skipped, so fewer than
				// four can appear.
				await aiImageViewModel.LoadImageAsync().ConfigureAwait(continueOnCapturedContext: true);
				if (aiImageViewModel.HasImage)
				{
					GeneratedImages.Add(aiImageViewModel);
				}
			}
		}
		catch (Exception ex)
		{
			ErrorMessage = AiResources.AiImageGenerateError;
			Loggers.Ai3DObjects.LogError(ex, "GenerateImagesAsync - request or image load failed");
		}
		finally
		{
			IsLoadingImages = false;
		}
	}

	private void Cancel()
	{
		cancellationTokenSource?.Cancel();
		cancellationTokenSource?.Dispose();
		cancellationTokenSource = null;
		// Removes the unsaved generated asset from the project before closing; after Insert it is
		// null, so nothing is removed.
		if (GeneratedAsset != null)
		{
			ProjectProvider.Current.Assets.Remove(GeneratedAsset);
		}
		this.RequestClose?.Invoke(this, EventArgs.Empty);
	}

	private IAiThreeDGenerationData CreateGenerationData()
	{
		if (isImageTo3DSelected)
		{
			// Records the paths of all imported images as provenance, even though at most two are
			// uploaded.
			return new AiImageToThreeDGenerationData(ImportedImages.Select((ImportedImage img) => img.FullPath).ToList());
		}
		return new AiTextToThreeDGenerationData(Description);
	}

	private IThreeDObjectAsset CreateAssetFromBuffer(byte[] buffer, IGenerationData generationData)
	{
		// The asset name is the first imported image's file name without its extension in image
		// mode, and the description in text mode.
		string assetName = (isImageTo3DSelected ? Path.GetFileNameWithoutExtension(ImportedImages[0].FullPath) : Description);
		return ProjectProvider.Current.Assets.CreateThreeDObjectAsset(assetName, buffer, delegate(IMutableAsset mutableAsset)
		{
			string text = AssetNameCalculator.CalculateDisplayName(LabelHelper.MakeDisplayName(assetName));
			// The display name takes the GLB type's description as its extension.
			mutableAsset.DisplayName = Path.ChangeExtension(text, Common.DescriptionOfEnum(AssetType.Glb));
			mutableAsset.DateImported = DateTime.Now;
			// Marked hidden if unused, so a generated model that is never placed in the project
			// stays hidden.
			mutableAsset.IsHiddenIfNotUsed = true;
			mutableAsset.IsDeleted = false;
			mutableAsset.GenerationData = generationData;
		});
	}

	private static IUndoGroup BeginUndoGroup(string actionName)
	{
		return ProjectFile.Current.UndoManager.BeginUndoGrouping(actionName);
	}

	private bool CanDropFiles(DragEventArgs e)
	{
		if (isLoading3D)
		{
			return false;
		}
		IDataObject data = e.Data;
		// autoConvert is false, so only data already in FileDrop format qualifies.
		if (!data.GetDataPresent(DataFormats.FileDrop, autoConvert: false))
		{
			return false;
		}
		string[] array = data.GetData(DataFormats.FileDrop) as string[];
		List<FileInfo> files = ((array == null) ? null : array.Select((string f) => new FileInfo(f))?.ToList()) ?? new List<FileInfo>();
		// Validation runs during drag-over as well, so an invalid drag can already set
		// ErrorMessage.
		return AreFilesValid(files);
	}

	private bool AreFilesValid(List<FileInfo> files)
	{
		if (!files.Any())
		{
			return false;
		}
		// Counts files already imported. Example: one imported image plus two dropped files gives
		// 3 > 2, so the whole batch is rejected.
		if (ImportedImages.Count + files.Count > 2)
		{
			ErrorMessage = Properties.Resources.Ai3DGenerationImportImagesMax;
			return false;
		}
		if (!files.All((FileInfo f) => AssetTypeCalculator.IsImage(f.FullName)))
		{
			ErrorMessage = Properties.Resources.Ai3DGenerationInvalidFileType;
			return false;
		}
		return true;
	}

	private void InsertFiles(List<FileInfo> files)
	{
		foreach (FileInfo file in files)
		{
			if (!IsUniqueImage(file))
			{
				// Adding stops at the first duplicate, so files after it in the same batch are not
				// added either.
				break;
			}
			ImportedImages.Add(new ImportedImage(file.FullName));
		}
		// ObservableCollection changes do not notify the computed properties, so they are raised
		// here by hand.
		NotifyPropertiesChanged("AreImportedImagesVisible", "IsInitialView", "IsGenerate3DEnabled");
	}

	private void ClearGeneratedImages()
	{
		GeneratedImages.Clear();
		SelectedGeneratedImage = null;
	}

	private void ClearImportedImages()
	{
		// Iterates a copy so each image can be disposed before the collection is cleared.
		foreach (ImportedImage importedImage in ImportedImages.ToList())
		{
			importedImage?.Dispose();
		}
		ImportedImages.Clear();
		SelectedImportedImage = null;
	}

	private static bool UserAgreesToUpload()
	{
		// The prompt appears only while the workspace setting is on. Answering No leaves the
		// setting unchanged even if don't-ask-again was ticked; answering Yes with it ticked turns
		// the prompt off.
		if (Workspace.ShowAiImageTo3DUploadImagePrompt)
		{
			bool dontAskAgain = false;
			System.Windows.Forms.DialogResult dialogResult = MessageBoxEx.Show(Properties.Resources.Ai3DGenUploadImageMessage, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, ref dontAskAgain, SharedResources.DontAskAgain);
			if (dialogResult != System.Windows.Forms.DialogResult.Yes)
			{
				return false;
			}
			Workspace.ShowAiImageTo3DUploadImagePrompt = !dontAskAgain;
		}
		return true;
	}

	private bool IsUniqueImage(FileInfo file)
	{
		// Compares the file's checksum against every imported image, recomputing it once per
		// comparison. An empty collection always counts as unique.
		return ImportedImages.All((ImportedImage image) => image.Checksum != FileChecksumCalculator.GetChecksum(file.FullName));
	}
}
