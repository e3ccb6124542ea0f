using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Zaldaren;
using Zaldaren.ContentLibrary.Core.Internal;
using Zaldaren.IO;

namespace ElbeLia.Packaging.Characters.Model;

/// <summary>
/// Unpacks the photographic packages (.apc) of a folder for checking: each pose's image is written
/// as "poseId.png" into a folder named after the package, beside it.
/// </summary>
internal sealed class PhotographicCharacterDecryptor
{
    private readonly ICryptor cryptor;
    private readonly ICryptor imageCryptor;
    private readonly IStreamContainerFactory streamContainerFactory;

    public PhotographicCharacterDecryptor(ICryptorFactory cryptorFactory, ICryptorFactory imageCryptorFactory, IStreamContainerFactory streamContainerFactory)
    {
        cryptor = cryptorFactory.Create(PhotographicCharacter.PhotographicPassword);
        imageCryptor = imageCryptorFactory.Create(PhotographicCharacter.PhotographicPassword);
        this.streamContainerFactory = streamContainerFactory;
    }

    /// <summary>
    /// A package that can't be read is logged and skipped.
    /// </summary>
    public void Decrypt(string directoryPath, Action<string> log)
    {
        foreach (string packageFilePath in Directory.GetFiles(directoryPath, "*" + PhotographicCharacterPackager.PackageExtension, SearchOption.TopDirectoryOnly))
        {
            try
            {
                string outputDirectoryPath = Path.Combine(directoryPath, Path.GetFileNameWithoutExtension(packageFilePath));
                Directory.CreateDirectory(outputDirectoryPath);
                using (Stream packageStream = File.OpenRead(packageFilePath))
                using (IReadableStreamContainer package = streamContainerFactory.Open(packageStream, PhotographicCharacter.PhotographicPassword))
                {
                    PhotographicCharacterPoses poses;
                    using (Stream metadata = package.FindEntry(IllustratedCharacterPackager.MetadataEntryName, true).Open())
                    using (Stream decrypted = cryptor.Decrypt(metadata))
                    {
                        poses = (PhotographicCharacterPoses)new XmlSerializer(typeof(PhotographicCharacterPoses)).Deserialize(decrypted);
                    }

                    foreach (PhotographicCharacterPose pose in poses)
                    {
                        using (var image = new MemoryStream())
                        {
                            using (Stream entry = package.FindEntry(pose.Path, true).Open())
                            {
                                entry.CopyTo(image);
                            }

                            image.Position = 0;
                            using (Stream decrypted = imageCryptor.Decrypt(image))
                            using (Stream file = File.Create(Path.Combine(outputDirectoryPath, pose.Id + ".png")))
                            {
                                decrypted.CopyTo(file);
                            }
                        }

                        log("Decrypted " + pose.Id);
                    }
                }

                log("Decrypted " + packageFilePath);
            }
            catch (Exception exception)
            {
                log("Failed to decrypt " + packageFilePath + ": " + exception.Message);
            }
        }
    }
}
