/*
 * Scans one directory, without subdirectories, for .svg files and sorts each into heads or bodies
 * by the type its name parses to, keyed by full path. Each key maps to the native part parsed from
 * the file name and, for a left-facing part whose expression or pose has no native right version,
 * also to a flipped copy. KneelCross body files get their perspective swapped before that check.
 * The scan runs in the constructor, so both dictionaries are filled as soon as the object exists.
 */
using System;
using System.IO;
using Zaldaren.Doubles.IO;
using Zaldaren.ThreeSixty.Model;
using System.Collections.Generic;

namespace ElbeLia.Packaging.Characters.Model;

/// <summary>
/// Indexes the .svg head and body files of one directory by full path, adding a mirrored part where
/// a left-facing file has no native right-facing version.
/// </summary>
internal sealed class RawIllustratedCharacterParts : IRawIllustratedCharacterParts
{
    private const string Wildcard = "*";
    private const string FileExtension = ".svg";

    /// <summary>
    /// Both dictionaries are replaced, not cleared, on every CreateParts call, so references
    /// already handed out through Heads or Bodies keep their old contents.
    /// </summary>
    private IDictionary<string, IEnumerable<IIllustratedCharacterHead>> heads = null!;
    private IDictionary<string, IEnumerable<IIllustratedCharacterBody>> bodies = null!;

    private readonly IFileSystem fileSystem;
    private readonly IIllustratedCharacterFileNameParser illustratedCharacterFileNameParser;
    private readonly IIllustratedCharacterPartFactory illustratedCharacterPartFactory;
    private readonly string directoryPath;


    public IDictionary<string, IEnumerable<IIllustratedCharacterHead>> Heads => heads;

    public IDictionary<string, IEnumerable<IIllustratedCharacterBody>> Bodies
    {
        get
        {
            if (bodies == null)
            {
                CreateParts();
            }

            return bodies;
        }
    }


    internal RawIllustratedCharacterParts(IFileSystem fileSystem,
        IIllustratedCharacterFileNameParser illustratedCharacterFileNameParser,
        IIllustratedCharacterPartFactory illustratedCharacterPartFactory, string directoryPath)
    {
        this.fileSystem = fileSystem;
        this.illustratedCharacterFileNameParser = illustratedCharacterFileNameParser;
        this.directoryPath = directoryPath;
        this.illustratedCharacterPartFactory = illustratedCharacterPartFactory;
        CreateParts();
    }


    private void CreateParts()
    {
        // The pattern is "*.svg" and only the top directory is searched; an empty directory leaves
        // both dictionaries empty.
        string[] filePaths = fileSystem.DirectoryGetFiles(directoryPath, Wildcard + FileExtension, SearchOption.TopDirectoryOnly);
        heads = new Dictionary<string, IEnumerable<IIllustratedCharacterHead>>();
        bodies = new Dictionary<string, IEnumerable<IIllustratedCharacterBody>>();
        foreach (string filePath in filePaths)
        {
            switch (illustratedCharacterFileNameParser.ParseType(Path.GetFileNameWithoutExtension(filePath)))
            {
                case IllustratedCharacterPartType.Head:
                    heads[filePath] = CreateHeads(filePath);

                    break;
                case IllustratedCharacterPartType.Body:
                    bodies[filePath] = CreateBodies(filePath);
                    break;
                default:
                    // A file name that parses to any other part type aborts the whole scan, and
                    // because this runs in the constructor, construction fails.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    private IEnumerable<IIllustratedCharacterHead> CreateHeads(string filePath)
    {
        List<IIllustratedCharacterHead> createdHeads = new List<IIllustratedCharacterHead>();
        IIllustratedCharacterHead nativeHead = CreateNativeHead(Path.GetFileNameWithoutExtension(filePath));
        createdHeads.Add(nativeHead);
        // A flip is added only for a left head whose expression has no native right
        // version.
        if (NeedToCreateFlippedHead(nativeHead))
        {
            createdHeads.Add((IIllustratedCharacterHead)nativeHead.Flip());
        }

        return createdHeads;
    }

    private IEnumerable<IIllustratedCharacterBody> CreateBodies(string filePath)
    {
        List<IIllustratedCharacterBody> createdBodies = new List<IIllustratedCharacterBody>();
        IIllustratedCharacterBody nativeBody = CreateNativeBody(Path.GetFileNameWithoutExtension(filePath));
        createdBodies.Add(nativeBody);
        if (NeedToCreatedFlippedBody(nativeBody))
        {
            createdBodies.Add((IIllustratedCharacterBody)nativeBody.Flip());
        }

        return createdBodies;
    }

    private IIllustratedCharacterHead CreateNativeHead(string fileName)
    {
        var head = illustratedCharacterFileNameParser.ParseHead(fileName);
        return illustratedCharacterPartFactory.Create(head.Item1, head.Item2);
    }

    private IIllustratedCharacterBody CreateNativeBody(string fileName)
    {
        var body = illustratedCharacterFileNameParser.ParseBody(fileName);
        IIllustratedCharacterBody toCreate = illustratedCharacterPartFactory.Create(body.Item1, body.Item2);
        // KneelCross bodies always swap perspective: any perspective other than Right becomes
        // Right, and Right becomes Left.
        if (toCreate.Pose == IllustratedCharacterPose.KneelCross)
        {
            if (toCreate.Perspective != IllustratedCharacterPerspective.Right)
            {
                return illustratedCharacterPartFactory.Create(toCreate.Pose, IllustratedCharacterPerspective.Right);
            }

            return illustratedCharacterPartFactory.Create(toCreate.Pose, IllustratedCharacterPerspective.Left);
        }

        return toCreate;
    }

    private static bool NeedToCreateFlippedHead(IIllustratedCharacterHead head)
    {
        // Example: a Left head whose expression supports native Right yields one entry, while a
        // Left head whose expression lacks it yields two, native then flipped. A head with any
        // perspective other than Left never gets a flip.
        return head.Perspective == IllustratedCharacterPerspective.Left &&
               !head.Expression.SupportsNative(IllustratedCharacterPerspective.Right);
    }

    private static bool NeedToCreatedFlippedBody(IIllustratedCharacterBody body)
    {
        return body.Perspective == IllustratedCharacterPerspective.Left &&
               !body.Pose.SupportsNative(IllustratedCharacterPerspective.Right);
    }
}
