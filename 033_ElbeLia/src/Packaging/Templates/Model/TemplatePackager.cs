using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Zaldaren.ContentLibrary.Core.Internal;
using Zaldaren.Doubles.IO;
using Zaldaren.IO;
using Zaldaren.Model;

namespace ElbeLia.Packaging.Templates.Model;

/// <summary>
/// Writes a template package as the content library reads it (see TemplateFileFactory): one
/// password-protected container holding the 4:3 story as "four_three" and the 16:9 story as
/// "sixteen_nine", with a "slides" entry that pairs each 4:3 slide id with its 16:9 slide id.
/// </summary>
internal sealed class TemplatePackager : ITemplatePackager
{
    internal const string SlidesEntryName = "slides";

    public delegate ITemplatePackager Factory(IObserver<int> progressObserver, string fourThreeStoryFilePath, string sixteenNineStoryFilePath);

    private readonly IObserver<int> progressObserver;
    private readonly string fourThreeStoryFilePath;
    private readonly string sixteenNineStoryFilePath;
    private readonly IStreamContainerFactory streamContainerFactory;
    private readonly IFileSystem fileSystem;

    public TemplatePackager(IObserver<int> progressObserver, string fourThreeStoryFilePath, string sixteenNineStoryFilePath,
        IStreamContainerFactory streamContainerFactory, IFileSystem fileSystem)
    {
        this.progressObserver = progressObserver;
        this.fourThreeStoryFilePath = fourThreeStoryFilePath;
        this.sixteenNineStoryFilePath = sixteenNineStoryFilePath;
        this.streamContainerFactory = streamContainerFactory;
        this.fileSystem = fileSystem;
    }

    public void Package(IList<ITemplateSlide> fourThreeSlides, IList<ITemplateSlide> sixteenNineSlides, string destinationPath)
    {
        progressObserver.OnNext(0);

        using (Stream destination = fileSystem.FileCreate(destinationPath))
        using (IWriteableStreamContainer container = streamContainerFactory.Create(destination, TemplateFileFactory.TemplatePassword))
        {
            AddFile(container, TemplateFileFactory.FourThreePackageFileName, fourThreeStoryFilePath);
            progressObserver.OnNext(40);

            AddFile(container, TemplateFileFactory.SixteenNinePackageFileName, sixteenNineStoryFilePath);
            progressObserver.OnNext(80);

            var slides = fourThreeSlides.Zip(sixteenNineSlides, (fourThree, sixteenNine) => new
            {
                four_three_id = fourThree.Id.ToString(),
                sixteen_nine_id = sixteenNine.Id.ToString(),
                name = fourThree.Title
            });

            using (var slidesStream = new MemoryStream(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(slides))))
            {
                container.AddEntry(SlidesEntryName, slidesStream);
            }
        }

        progressObserver.OnNext(100);
    }

    private void AddFile(IWriteableStreamContainer container, string entryName, string filePath)
    {
        using (Stream stream = fileSystem.FileOpen(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
            container.AddEntry(entryName, stream);
        }
    }
}
