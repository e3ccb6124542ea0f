/*
 * Writes illustrated character poses either as a package into a stream container or as review
 * poses into a directory. It exposes a step count and a Progressed event.
 */
using System;
using System.Threading.Tasks;
using Zaldaren.IO;

namespace ElbeLia.Packaging.Characters.Model;

internal interface IIllustratedCharacterPoses
{
    event EventHandler Progressed;
    int StepCount { get; }
    Task WritePosesPackageAsync(IWriteableStreamContainer destinationStreamContainer);
    Task WriteReviewPosesAsync(string outputDirectoryPath);
}
