/*
 * Links a player image to a project asset by GUID and keeps the asset system informed of which
 * consumers use which asset. An image arrives either as an asset (LoadFromAsset, LoadFromImage,
 * LoadFromFile) or as raw bytes through ByteArray. Bytes with no matching project asset are parked
 * in a temp file and become an asset only when GetAsset runs during SaveToFile. Setting AssetGuid
 * dispatches consumer removed and added messages, while copying and history restore write the
 * field directly and send none. Subclasses decide HasImage, which gates the asset lookup in
 * FindAsset.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Collections;
using Zaldaren.History;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Publish.Player;

using Resources = Zaldaren.Design.Properties.Resources;

public abstract class PlayerImageBase : IHistoryData, ISerializable, IAssetUser, IAssetConsumer, IPlayerImage, IAssetConsumerSlide
{
    // Strings in witch to link the consumer to the asset.
    private readonly string projectAssetName;
    /// <summary>
    /// consumerName is reported to the asset system. projectAssetName is the fallback asset name
    /// when ByteArray replaces an asset and AssetName is empty. Only the two-argument constructor
    /// sets them, so copies leave both null.
    /// </summary>
    private readonly string consumerName;

    protected PlayerImageBase() { }

    protected PlayerImageBase(string projectAssetName, string consumerName)
    {
        this.projectAssetName = projectAssetName;
        this.consumerName = consumerName;
    }

    /// <summary>
    /// Copies the GUID field directly, so no ConsumerAdded message is sent for the copy; the temp
    /// image path is not copied.
    /// </summary>
    protected PlayerImageBase(PlayerImageBase other, CopyOptions copyOptions)
    {
        assetguid = other.assetguid;
        assetName = other.assetName;
        ImageSourceType = other.ImageSourceType;
    }

    private Guid assetguid = Guid.Empty;
    private string assetName = string.Empty;

    /// <summary>
    /// Path of a temp file holding bytes that have not yet become an asset; empty when there is
    /// none.
    /// </summary>
    [SerializationTestIgnore] protected string tempImage = string.Empty;

    protected static IProject Project => ProjectProvider.Current;
    public abstract bool HasImage { get; }

    /// <summary>
    /// Equality and the hash code both use only AssetGuid, so two images with no asset (Guid.Empty)
    /// compare equal and hash alike.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (this == obj)
        {
            return true;
        }

        // Two player images compare equal when they point at the same asset.
        return obj is PlayerImageBase other && AssetGuid == other.AssetGuid;
    }

    public override int GetHashCode() => AssetGuid.GetHashCode();

    public Size ImageSize
    {
        get
        {
            try
            {
                // Any failure while finding or decoding the image yields Size.Empty, the same as
                // having no image.
                return FindAsset()?.GetImage()?.Image.Size ?? Size.Empty;
            }
            catch (Exception)
            {
                return Size.Empty;
            }
        }
    }

    public void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
    {
        // Acts only if this image uses the old asset. Clear sends ConsumerRemoved for the old
        // GUID, then setting the new GUID sends ConsumerAdded.
        if (AssetGuid == replacementAssetInfo.OldAsset.Guid)
        {
            Clear();
            AssetGuid = replacementAssetInfo.NewAsset.Guid;
            AssetName = replacementAssetInfo.NewAsset.Source;
        }
    }

    public void AddAssetReference(IAssetUsageCalculator calculator) => calculator.AddReference(this, AssetGuid);

    public string ConsumerName => consumerName;

    public IndexPath IndexPath => IndexPath.Empty;

    public IAssetConsumerSlide ConsumerSlide => this;

    /// <summary>
    /// These images are never inside a scene or slide; navigating opens the player properties
    /// through a ribbon command.
    /// </summary>
    public bool IsContainedWithinScene(object scene)
    {
        return false;
    }

    public bool IsContainedWithinSlide(object slide)
    {
        return false;
    }

    void IAssetConsumer.Navigate() => Command.GetCommand("RibbonPlayerProperties").Execute();
    public string ConsumerSlideName => Resources.PlayerProperties;

    public void Clear()
    {
        // Clearing the GUID dispatches ConsumerRemoved for the previous asset, if there was one.
        AssetGuid = Guid.Empty;
        AssetName = string.Empty;

        ImageSourceType = ImageSourceType.Unknown;
        tempImage = string.Empty;
        ByteArray = null;
    }

    [XmlAttribute("assetguid")]
    public Guid AssetGuid
    {
        get => assetguid;
        set
        {
            // Nothing is sent when the value is unchanged. Going from A to B dispatches
            // ConsumerRemoved(A), then ConsumerAdded(B); going from A to Empty sends only the
            // removal.
            if (assetguid != value)
            {
                if (assetguid != Guid.Empty)
                {
                    Zaldaren.ApplicationDispatcher.Messages.Dispatch(new AssetMessages.ConsumerRemoved(assetguid, new IAssetConsumer[] { this }));
                }

                assetguid = value;

                if (assetguid != Guid.Empty)
                {
                    Zaldaren.ApplicationDispatcher.Messages.Dispatch(new AssetMessages.ConsumerAdded(assetguid, new IAssetConsumer[] { this }));
                }
            }
        }
    }

    [XmlAttribute("AssetName")]
    public string AssetName
    {
        get => assetName;
        set => assetName = value;
    }

    [XmlElement("asset")]
    public byte[] ByteArray
    {
        // Null when the subclass reports no image, the project has no assets, or the GUID does not
        // resolve.
        get => FindAsset()?.GetBuffer();
        set
        {
            // Replace case: the current GUID already resolves to a project asset. The name is
            // captured before Clear wipes AssetName, then a new asset is created from the bytes
            // and linked, giving a new GUID.
            if (value != null && Project?.Assets != null && Project.Assets?.FindAsset(AssetGuid) != null)
            {
                string originalTempName = string.IsNullOrEmpty(AssetName) ? projectAssetName : AssetName;
                //Remove old asset.

                Clear();
                IAsset iAsset = Project.Assets.CreateAsset(originalTempName, value);

                LoadFromAsset(iAsset);
                return;
            }

            // Otherwise the bytes go to a temp file for GetAsset to turn into an asset later; a
            // null value takes neither branch.
            if (value != null)
            {
                tempImage = PathHelper.GetTempFileName();
                // The previous temp path is deleted, and the new one takes AssetName's extension,
                // so "logo.png" gives a .png temp file.
                if (!string.IsNullOrEmpty(AssetName))
                {
                    FileHelper.TryDelete(tempImage);
                    tempImage = Path.ChangeExtension(tempImage, Path.GetExtension(AssetName));
                }

                // A path still ending in .tmp has no usable extension, so the bytes are discarded
                // and no temp image is kept.
                if (Path.GetExtension(tempImage) == ".tmp")
                {
                    tempImage = string.Empty;
                    return;
                }

                // An existing file is opened and written from the start; otherwise the file is
                // created new.
                if (File.Exists(tempImage))
                {
                    using (FileStream fs = new FileStream(tempImage, FileMode.Open))
                    {
                        fs.Seek(0, SeekOrigin.Begin);
                        fs.Write(value, 0, value.Length);
                        fs.Close();
                    }
                }
                else
                {
                    using FileStream fs = new FileStream(tempImage, FileMode.CreateNew);
                    fs.Write(value, 0, value.Length);
                    fs.Close();
                }
            }
        }
    }

    [XmlAttribute("imageSourceType")]
    public ImageSourceType ImageSourceType { get; set; }

    private IAsset FindAsset()
    {
        if (!HasImage || Project?.Assets == null)
        {
            return null;
        }
        return Project.Assets.FindAsset(AssetGuid);
    }


    public void LoadFromImage(Image image)
    {
        // With no project the asset is null, and LoadFromAsset returns without changes.
        IAsset newImage = Project?.Assets.CreateAsset(image);
        LoadFromAsset(newImage);
    }

    public void LoadFromFile(string fileName)
    {
        var asset = Project?.Assets.CreateAsset(fileName);
        LoadFromAsset(asset);
        // AssetName is overwritten with the given path even when no asset was created.
        AssetName = fileName;
    }

    public void LoadFromAsset(IAsset asset)
    {
        if (asset == null)
        {
            return;
        }

        // Setting AssetGuid dispatches the consumer messages; the temp path is cleared because the
        // asset now holds the image.
        AssetGuid = asset.Guid;
        AssetName = asset.DisplayName;
        tempImage = string.Empty;
    }

    /// <summary>
    /// Requires a non-null Project. If the GUID does not resolve but the temp file exists, creates
    /// an asset from it inside a BeginUpdate batch, records AssetName as the original filename, and
    /// links the new GUID.
    /// </summary>
    private IAsset GetAsset()
    {
        var asset = Project.Assets.FindAsset(AssetGuid);
        if (asset == null && File.Exists(tempImage))
        {

            using (Project.Assets.BeginUpdate())
            {
                asset = Project.Assets.CreateAsset(tempImage, mutableAsset =>
                                                              {
                                                                  mutableAsset.OriginalFilename = AssetName;
                                                              }, false);

                AssetGuid = asset.Guid;
            }
        }

        return asset;
    }

    /// <summary>
    /// Returns the path actually written, or fileName unchanged when there is no project, no asset,
    /// the asset is not an image, or saving fails. Through GetAsset, this can turn a parked temp
    /// file into a project asset.
    /// </summary>
    public string SaveToFile(string fileName, bool html5)
    {
        string result = fileName;

        if (Project == null)
        {
            return result;
        }

        IAsset iAsset = GetAsset();
        if (iAsset == null)
        {
            return result;
        }

        if (AssetTypeCalculator.IsImage(iAsset.AssetType))
        {
            result = SaveImageAsset(fileName, iAsset);
        }

        return result;
    }

    private string SaveImageAsset(string fileName, IAsset asset)
    {
        //If the tempImage exists that means they browsed for it since there original was saved, therefore use that 
        //as it is the most up to date.
        string imagsFileName = File.Exists(tempImage) ? tempImage : Path.ChangeExtension(fileName, asset.AssetFileExtension);
        
        //This could fail if there was a error with getting the image back out of the its package
        if (!SaveAssetToFileName(imagsFileName, asset))
        {
            return fileName;
        }

        return imagsFileName;
    }

    private static bool SaveAssetToFileName(string fileName, IAsset asset)
    {
        //if the image is there lets give it a shot
        if (!string.IsNullOrEmpty(asset.WorkingFilename) && File.Exists(asset.WorkingFilename))
        {
            File.Copy(asset.WorkingFilename, fileName, true);
            return true;
        }

        //if is not there lets tell the asset to save it "lazy"
        return asset.SaveAssetToFile(fileName);
    }

    # region Save/Restore

    protected void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        // Writes the field directly, so a restore sends no consumer messages; missing keys keep
        // the current values.
        assetguid = info.GetGuid("assetguid", AssetGuid);
        assetName = info.TryGetString("assetName", assetName);
        ImageSourceType = info.TryGetValue("imageSourceType", ImageSourceType);
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        // The temp image and consumer names are not part of the saved state.
        info.AddValue("assetguid", assetguid);
        info.AddValue("assetName", assetName);
        info.AddValue("imageSourceType", ImageSourceType);
    }

    IHistoryState IHistoryData.Save() => HistoryState.FromISerializable(this);

    void IHistoryData.Restore(IHistoryState state)
    {
        StreamingContext context = new StreamingContext(StreamingContextStates.Other, state);
        SetObjectData(state.Info, context);
    }

    #endregion
}
