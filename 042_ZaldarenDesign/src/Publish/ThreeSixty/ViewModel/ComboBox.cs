/*
 * Builds the grouped list of review items offered when publishing a new version of an existing
 * item. UpdateItems takes one snapshot of the factory's metas and splits it into a linked section
 * and an others section. Each section opens with a header row, then lists its items newest first,
 * or a single placeholder row when it is empty. The first row whose meta belongs to the current
 * project becomes the selection. Every item row gets a ReviewItemImageContainer that renders its
 * thumbnail on first use, and all of them share the one unavailable image that this class creates
 * and disposes.
 */
using System.Linq;
using System.Drawing;
using Zaldaren.Caching;
using Zaldaren.Design.Properties;
using Zaldaren.Drawing;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.ViewModel;
using Zaldaren.Model;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Publish.ThreeSixty.ViewModel;

using Resources = Zaldaren.Design.Properties.Resources;

internal sealed class ComboBox : RadioButtonComboBox, IUpdatableComboBox
{
    /// <summary>
    /// Row height passed alike for every header, placeholder and item row.
    /// </summary>
    private const int PublishItemHeight = 36;
    private readonly IReviewItemFactory reviewItemFactory;
    private readonly IProjectMetadata projectMetadata;
    private readonly IReviewItemMetaRenderer reviewItemMetaRenderer;
    private readonly IImageContainerFactory imageContainerFactory;
    private readonly IComboBoxItemFactory comboBoxItemFactory;
    private readonly IProductInformation productInformation;
    private readonly IProjectResourceCache resourceCache;
    /// <summary>
    /// Fallback thumbnail shared by every ReviewItemImageContainer this list creates; those
    /// containers never dispose it, so it lives until this combo box is disposed.
    /// </summary>
    private readonly IImageContainer unavailableImage;

    public ComboBox(IRadioButton radioButton, IReviewItemFactory reviewItemFactory, IProjectMetadata projectMetadata, IReviewItemMetaRenderer reviewItemMetaRenderer, IImageContainerFactory imageContainerFactory, IComboBoxItemFactory comboBoxItemFactory, IProductInformation productInformation, IProjectResourceCache resourceCache)
        : base(radioButton, Enumerable.Empty<IMetroComboBoxItem>())
    {
        // Created before UpdateItems runs, because CreateItems hands this image to each item's
        // container.
        this.unavailableImage = imageContainerFactory.Create(new Bitmap(Zaldaren.ContentLibrary.Resources.Properties.Resources.Unavailable320px));
        
        this.reviewItemFactory = reviewItemFactory;
        this.projectMetadata = projectMetadata;
        this.reviewItemMetaRenderer = reviewItemMetaRenderer;
        this.imageContainerFactory = imageContainerFactory;
        this.comboBoxItemFactory = comboBoxItemFactory;
        this.productInformation = productInformation;
        this.resourceCache = resourceCache;

        // Runs only after every field is set, because CreateItems reads all of them.
        UpdateItems();
    }

    public override void Dispose()
    {
        base.Dispose();
        unavailableImage.Dispose();
    }

    public void UpdateItems()
    {
        // ToList runs the lazy section iterators once, so the selection search and the Items
        // assignment see the same row objects.
        var currentItems = CreateItems(reviewItemFactory, projectMetadata, reviewItemMetaRenderer, imageContainerFactory, comboBoxItemFactory, productInformation, unavailableImage, resourceCache).ToList();
        // Null when no row belongs to the current project.
        SelectedItem = FindSelectedItem(currentItems, projectMetadata);
        Items = currentItems;
    }

    private static IMetroComboBoxItem? FindSelectedItem(IEnumerable<IMetroComboBoxItem> currentItems, IProjectMetadata projectMetadata)
    {
        // Scans in list order, so a match in the linked section wins over one among the others,
        // and within a section the most recently updated match wins.
        return currentItems.FirstOrDefault(comboBoxItem => IsItemFromProject(comboBoxItem, projectMetadata));
    }

    private static IEnumerable<IMetroComboBoxItem> CreateItems(IReviewItemFactory reviewItemFactory, IProjectMetadata projectMetadata, IReviewItemMetaRenderer reviewItemMetaRenderer, IImageContainerFactory imageContainerFactory, IComboBoxItemFactory comboBoxItemFactory, IProductInformation productInformation, IImageContainer unavailableImage, IProjectResourceCache resourceCache)
    {
        // One snapshot feeds both sections, so the factory's Metas is enumerated once here; the
        // two predicates are complements, so each meta lands in exactly one section. Example: A
        // and B linked and C not gives five rows: header, A and B newest first, header, C.
        var reviewItemMetas = reviewItemFactory.Metas.ToList();
        var items = new List<IMetroComboBoxItem>();
        
        items.AddRange(CreateSectionComboBoxItems(reviewItemMetas, comboBoxItemFactory, imageContainerFactory, reviewItemMetaRenderer, Resources.LinkedItemsHeader, reviewItemMeta => projectMetadata.LinkedReviewItems.Contains(reviewItemMeta.Id), Resources.LinkedItemsPlaceholder, unavailableImage, resourceCache));
        // The placeholder text for the others section is formatted with the product name.
        items.AddRange(CreateSectionComboBoxItems(reviewItemMetas, comboBoxItemFactory, imageContainerFactory, reviewItemMetaRenderer, Resources.OtherItemsHeader, reviewItemMeta => !projectMetadata.LinkedReviewItems.Contains(reviewItemMeta.Id), string.Format(Resources.OtherItemsPlaceholder, productInformation.Product), unavailableImage, resourceCache));

        return items;
    }

    private static IEnumerable<IMetroComboBoxItem> CreateSectionComboBoxItems(IEnumerable<IReviewItemMeta> reviewItemMetas, IComboBoxItemFactory comboBoxItemFactory, IImageContainerFactory imageContainerFactory, IReviewItemMetaRenderer reviewItemMetaRenderer, string sectionHeader, Func<IReviewItemMeta, bool> reviewItemMetaPredicate, string sectionPlaceholder, IImageContainer unavailableImage, IProjectResourceCache resourceCache)
    {
        // The header is yielded even when the section turns out empty.
        yield return CreateHeader(comboBoxItemFactory, sectionHeader);

        // UpdatedAt descending puts the newest item of the section first.
        var items = reviewItemMetas.Where(reviewItemMetaPredicate).OrderByDescending(reviewItemMeta => reviewItemMeta.UpdatedAt).ToList();

        if (items.Count == 0)
        {
            yield return CreatePlaceholder(comboBoxItemFactory, sectionPlaceholder);
        }
        else
        {
            foreach (var reviewItemMeta in items)
            {
                yield return CreateItem(comboBoxItemFactory, imageContainerFactory, reviewItemMeta, reviewItemMetaRenderer, unavailableImage, resourceCache);
            }
        }
    }

    private static IMetroComboBoxItem CreateHeader(IComboBoxItemFactory comboBoxItemFactory, string text)
    {
        // Header and placeholder rows pass no value and no image; they differ only in the fifth
        // and sixth flags.
        return comboBoxItemFactory.Create(null, text, null, false, true, true, null, ContentAlignment.MiddleLeft, PublishItemHeight);
    }

    private static IMetroComboBoxItem CreatePlaceholder(IComboBoxItemFactory comboBoxItemFactory, string text)
    {
        return comboBoxItemFactory.Create(null, text, null, false, false, false, null, ContentAlignment.MiddleLeft, PublishItemHeight);
    }

    private static IMetroComboBoxItem CreateItem(IComboBoxItemFactory comboBoxItemFactory, IImageContainerFactory imageContainerFactory, IReviewItemMeta reviewItemMeta, IReviewItemMetaRenderer reviewItemMetaRenderer, IImageContainer unavailableImage, IProjectResourceCache resourceCache)
    {
        // Only item rows pass the meta as the first argument, with the meta's title as the text;
        // IsItemFromProject casts any non-null Value to a meta.
        return comboBoxItemFactory.Create(reviewItemMeta, reviewItemMeta.Title, null, true, false, true, GetReviewItemImageContainer(reviewItemMetaRenderer, imageContainerFactory, reviewItemMeta, unavailableImage, resourceCache), ContentAlignment.MiddleLeft, PublishItemHeight);
    }

    private static IImageContainer? GetReviewItemImageContainer(IReviewItemMetaRenderer reviewItemMetaRenderer, IImageContainerFactory imageContainerFactory, IReviewItemMeta reviewItemMeta, IImageContainer unavailableImage, IProjectResourceCache resourceCache)
    {
        // Nothing is rendered here; the container renders the thumbnail the first time its image
        // is requested.
        return new ReviewItemImageContainer(reviewItemMetaRenderer, imageContainerFactory, reviewItemMeta, unavailableImage, resourceCache);
    }

    private static bool IsItemFromProject(IMetroComboBoxItem comboBoxItem, IProjectMetadata projectMetadata)
    {
        // Rows with a null Value are skipped before the cast. Project ids compare ordinally and
        // case-insensitively, so a ProjectId of ABC matches a project id of abc;
        // OnlineTargetContext uses the same test to choose its starting option.
        return comboBoxItem.Value is not null && string.Equals(((IReviewItemMeta)comboBoxItem.Value).ProjectId, projectMetadata.Id.Id, StringComparison.OrdinalIgnoreCase);
    }
}
