using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.Doubles.IO;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Packaging.Characters.Model;

/// <summary>
/// Checks that an illustrated delivery's .svg files all name a head or body the file name parser
/// understands, and that every expression and pose has a part for each perspective it is drawn in.
/// </summary>
internal sealed class IllustratedCharacterConsistencyChecker : ICharacterConsistencyChecker
{
    private const string FileExtension = ".svg";

    private const string IllustratedNoPartsMessage =
        "The illustrated character delivery does not contain any parts. It cannot be packaged.";
    private const string IllustratedUnknownFilesFormatMessage =
        "The following files are not named as heads or bodies. This illustrated character delivery cannot be packaged.{0}";
    private const string IllustratedMissingPartsFormatMessage =
        "The following parts are missing. This illustrated character delivery cannot be packaged.{0}";
    private const string IllustratedConsistentDeliveryMessage =
        "The illustrated character delivery is consistent!";

    private readonly IFileSystem fileSystem;
    private readonly IIllustratedCharacterFileNameParser fileNameParser;

    public IllustratedCharacterConsistencyChecker(IFileSystem fileSystem, IIllustratedCharacterFileNameParser fileNameParser)
    {
        this.fileSystem = fileSystem;
        this.fileNameParser = fileNameParser;
    }

    public Task<(bool isValid, bool isCancelled, string message)> CheckAsync(string directoryPath)
    {
        return Task.Run<(bool, bool, string)>(() =>
        {
            string[] filePaths = fileSystem.DirectoryGetFiles(directoryPath, "*" + FileExtension, SearchOption.TopDirectoryOnly);
            if (!filePaths.Any())
            {
                return (false, false, IllustratedNoPartsMessage);
            }

            var heads = new HashSet<(IllustratedCharacterExpression, IllustratedCharacterPerspective)>();
            var bodies = new HashSet<(IllustratedCharacterPose, IllustratedCharacterPerspective)>();
            var unknownFiles = new List<string>();
            foreach (string filePath in filePaths)
            {
                string fileName = Path.GetFileNameWithoutExtension(filePath);
                try
                {
                    if (fileNameParser.ParseType(fileName) == IllustratedCharacterPartType.Head)
                    {
                        var head = fileNameParser.ParseHead(fileName);
                        heads.Add((head.Item1, head.Item2));
                    }
                    else
                    {
                        var body = fileNameParser.ParseBody(fileName);
                        bodies.Add((body.Item1, body.Item2));
                    }
                }
                catch (Exception exception) when (exception is ArgumentException || exception is InvalidOperationException)
                {
                    unknownFiles.Add(fileName);
                }
            }

            if (unknownFiles.Any())
            {
                return (false, false, string.Format(IllustratedUnknownFilesFormatMessage, FormatList(unknownFiles)));
            }

            var perspectives = Enum.GetValues(typeof(IllustratedCharacterPerspective)).Cast<IllustratedCharacterPerspective>().ToList();
            var missingParts = Enum.GetValues(typeof(IllustratedCharacterExpression)).Cast<IllustratedCharacterExpression>()
                .SelectMany(expression => perspectives.Where(perspective => expression.SupportsNative(perspective)).Where(perspective => !heads.Contains((expression, perspective))).Select(perspective => $"head {expression} {perspective}"))
                .Concat(Enum.GetValues(typeof(IllustratedCharacterPose)).Cast<IllustratedCharacterPose>()
                    .SelectMany(pose => perspectives.Where(perspective => pose.SupportsNative(perspective)).Where(perspective => !bodies.Contains((pose, perspective))).Select(perspective => $"body {pose} {perspective}")))
                .ToList();

            if (missingParts.Any())
            {
                return (false, false, string.Format(IllustratedMissingPartsFormatMessage, FormatList(missingParts)));
            }

            return (true, true, IllustratedConsistentDeliveryMessage);
        });
    }

    private static string FormatList(IEnumerable<string> items)
    {
        return Environment.NewLine + string.Concat(items.OrderBy(item => item).Select(item => "\t" + item + Environment.NewLine));
    }
}
