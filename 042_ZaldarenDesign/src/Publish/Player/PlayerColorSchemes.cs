/*
 * Keeps the in-memory list of player color schemes, loads scheme files into it by file name, and
 * builds paths for new custom schemes under the user's player frame folder. The list is the only
 * state GetObjectData writes. SetObjectData reads it back during deserialization and history
 * restore, and Save captures it for undo history.
 */
using System.Linq;
using System.IO;
using System.Runtime.Serialization;
using Zaldaren.History;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Player;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Publish.Player;

[Serializable]
public sealed class PlayerColorSchemes : IPlayerColorSchemes, ISerializable, IHistoryData
{
    // Serialized directly by GetObjectData / SetObjectData.
    private List<PlayerColorScheme> schemes;

    public PlayerColorSchemes()
    {
        schemes = [];
    }

    public string Folder { get; set; }
    public string DefaultFrameName { get; set; }

    private PlayerColorSchemes(SerializationInfo info, StreamingContext context)
    {
        SetObjectData(info, context);
    }

    /// <summary>
    /// The getter recreates an empty list if the field is null, for example after the setter was
    /// given null, so callers can always Add to or Find in it.
    /// </summary>
    public List<PlayerColorScheme> Schemes
    {
        get
        {
            schemes ??= [];
            return schemes;
        }
        set => schemes = value;
    }


    public string GetNewSchemeFolder()
    {
        return Path.Combine(PlayerFrameFactory.UserPath, DefaultFrameName + @"\ColorSchemes\");
    }

    /// <summary>
    /// A cached scheme is matched by file name without extension, ignoring case, so "c:\a\Blue.xml"
    /// returns an already loaded scheme named "BLUE". Otherwise the file is loaded, named after the
    /// file with its original case, cached, and returned; null comes back when loading yields
    /// nothing.
    /// </summary>
    public PlayerColorScheme LoadFromFile(string fileName)
    {
        string name = Path.GetFileNameWithoutExtension(fileName).ToUpperInvariant();
        PlayerColorScheme? colorScheme = Schemes.Find(scheme => scheme.Name.ToUpperInvariant() == name);

        if (colorScheme != null)
        {
            return colorScheme;
        }

        colorScheme = PlayerColorScheme.LoadFromFile(fileName);
        if (colorScheme != null)
        {
            colorScheme.Name = Path.GetFileNameWithoutExtension(fileName);
            Schemes.Add(colorScheme);
            return colorScheme;
        }

        return null;
    }

    /// <summary>
    /// The cast reaches the explicitly implemented DefaultExt, ".xml". The candidate path is folder
    /// plus baseName plus ".xml", passed through FileHelper.GetUniqueFileName and stripped back to
    /// a bare name.
    /// </summary>
    public string GetUniqueName(string baseName)
    {
        IPlayerColorSchemes _this = this;
        return Path.GetFileNameWithoutExtension(FileHelper.GetUniqueFileName(Path.Combine(GetNewSchemeFolder(), baseName + _this.DefaultExt)));
    }

    public bool CustomSchemeExist(string baseName)
    {
        IPlayerColorSchemes _this = this;
        return File.Exists(Path.Combine(GetNewSchemeFolder(), baseName + _this.DefaultExt));
    }

    /// <summary>
    /// Builds the same candidate as GetUniqueName but returns the full path.
    /// </summary>
    public string GetNewSchemePath(string baseName)
    {
        IPlayerColorSchemes _this = this;
        return FileHelper.GetUniqueFileName(Path.Combine(GetNewSchemeFolder(), baseName + _this.DefaultExt));
    }

    /// <summary>
    /// Contains guards against adding the same scheme twice.
    /// </summary>
    public void Add(PlayerColorScheme colorScheme)
    {
        if (!Schemes.Contains(colorScheme))
        {
            Schemes.Add(colorScheme);
        }
    }

    /// <summary>
    /// Master schemes stay in the list and are not deleted. Any other scheme is removed if present,
    /// and its own Delete then runs even when it was not in the list.
    /// </summary>
    public void Delete(PlayerColorScheme colorScheme)
    {
        if (!colorScheme.IsMaster)
        {
            if (Schemes.Contains(colorScheme))
            {
                Schemes.Remove(colorScheme);
            }

            ((IPlayerColorScheme)colorScheme).Delete();
        }
    }

    public static List<string> GetCustomSchemesFromFolder(string folder)
    {
        List<string> schemes = new List<string>();

        // GetDirectoryName drops the last path segment. A folder given with a trailing separator,
        // such as "...\ColorSchemes\", yields "...\ColorSchemes" itself, while one without it
        // yields its parent.
        string fullPath = Path.GetDirectoryName(folder)!;
        DirectoryInfo di = new DirectoryInfo(fullPath);
        if (Directory.Exists(fullPath))
        {
            // Subfolders are searched too and full paths are returned; a missing folder gives an
            // empty list.
            schemes.AddRange(di.GetFiles("*.xml", SearchOption.AllDirectories).Select(file => file.FullName));
        }

        return schemes;
    }

    // IPlayerColorSchemes interface implementations

    string IPlayerColorSchemes.DefaultExt => ".xml";

    string? IPlayerColorSchemes.Folder => Folder;

    IPlayerColorScheme? IPlayerColorSchemes.LoadFromFile(string fileName)
    {
        return LoadFromFile(fileName);
    }

    /// <summary>
    /// Returns a copy, so adding or removing through Items does not change Schemes.
    /// </summary>
    IList<IPlayerColorScheme> IPlayerColorSchemes.Items => new List<IPlayerColorScheme>(Schemes);

    // ISerializable implementation

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("schemes", schemes!);
    }

    // IHistoryData implementation

    public IHistoryState Save()
    {
        return HistoryState.FromISerializable(this, true);
    }

    /// <summary>
    /// The history state travels as the context's additional data. Only the scheme list is
    /// replaced; Folder and DefaultFrameName keep their current values.
    /// </summary>
    public void Restore(IHistoryState state)
    {
        StreamingContext context = new(StreamingContextStates.Other, state);
        SetObjectData(state.Info, context);
    }

    public void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        schemes = (List<PlayerColorScheme>)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "schemes", typeof(List<PlayerColorScheme>))!;
    }
}
