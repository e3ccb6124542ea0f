/*
 * Represents one resource entry of the player, which is either a plain link or a file held in the
 * project's assets, with a title, URLs, an optional icon and per-language variants of each. The
 * private fields hold the primary-language values, the LocalizedString members hold other
 * languages, and the public Url, Title and OriginalUrl resolve through the languages of the
 * current project. State is persisted in three ways: binary serialization, undo history snapshots
 * built from that same serialization, and XML. When XML is written for a single language, the
 * resolved values are written in place of the raw ones. LoadFromFile fills the item from a disk
 * file, and SaveToFolder and SaveIconImage export the file and the icon for publishing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Web;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Design.Properties;
using Zaldaren.Drawing;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text.Xml;
using Zaldaren.Translation;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms.Spelling;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Zaldaren.Design.Publish.Player {
	using Resources = Zaldaren.Design.Properties.Resources;

	[Serializable]
	[XmlRoot( "item" )]
	public sealed class PlayerResourceItem : IXmlSerializable, IHistoryData, ISerializable, IAssetUser, IAssetConsumer, IGenericTextBlockClient
	{

		#region Remoting

		#region SerializationConstants

		/// <summary>
		/// Keys for SerializationInfo, used by both the binary path and the history snapshots. They
		/// differ from the XML names below: Guid is "g" here but "guid" in XML. Renaming a key
		/// stops previously stored state from being read back.
		/// </summary>
		private static class SerializationConstants
		{
			public const string Guid = "g";
			public const string Url = "url";
			public const string Title = "title";
			public const string AssetGuid = "assetguid";
			public const string Icon = "icon";
			public const string OriginalUrl = "originalurl";
			public const string LocalizedTitle = "localizedTitle";
			public const string LocalizedUrl = "localizedUrl";
			public const string LocalizedOriginalUrl = "localizedOriginalUrl";
		}

		#endregion

		/// <summary>
		/// Field initializers run before this body, so the fallbacks that SetObjectData passes to
		/// the getters here are Guid.Empty and empty strings.
		/// </summary>
		private PlayerResourceItem(SerializationInfo info, StreamingContext context)
		{
			SetObjectData(info, context);
		}

		/// <summary>
		/// Stores the icon bitmap and the three localized strings as they are, and any of them may
		/// be null.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue(SerializationConstants.Guid, guid);
			info.AddValue(SerializationConstants.Url, url);
			info.AddValue(SerializationConstants.Title, title);
			info.AddValue(SerializationConstants.AssetGuid, assetguid);
			info.AddValue(SerializationConstants.Icon, icon);
			info.AddValue(SerializationConstants.OriginalUrl, originalurl);
			info.AddValue(SerializationConstants.LocalizedTitle, localizedTitleString);
			info.AddValue(SerializationConstants.LocalizedUrl, localizedUrlString);
			info.AddValue(SerializationConstants.LocalizedOriginalUrl, localizedOriginalUrlString);
		}

		/// <summary>
		/// The undo snapshot is produced through GetObjectData, so every value it writes is part of
		/// the history state.
		/// </summary>
		public IHistoryState Save()
		{
			return HistoryState.FromISerializable(this);
		}

		/// <summary>
		/// Wraps the state in the streaming context and reuses the same reader as deserialization,
		/// so history restore and binary loading cannot drift apart.
		/// </summary>
		public void Restore(IHistoryState state)
		{
			var context  = new StreamingContext(StreamingContextStates.Other, state);
			SetObjectData(state.Info, context);
		}

		/// <summary>
		/// The scalar fields pass their current value as the fallback. The localized strings pass
		/// null instead, and the lazy getters further down recreate an empty LocalizedString
		/// whenever one is next needed.
		/// </summary>
		public void SetObjectData(SerializationInfo info, StreamingContext context)
		{
			guid = Zaldaren.Runtime.Serialization.Serialization.GetGuid(info, SerializationConstants.Guid, guid);
			url = Zaldaren.Runtime.Serialization.Serialization.GetString(info, SerializationConstants.Url, url);
			title = Zaldaren.Runtime.Serialization.Serialization.GetString(info, SerializationConstants.Title, title);
			assetguid = Zaldaren.Runtime.Serialization.Serialization.GetGuid(info, SerializationConstants.AssetGuid, assetguid);
			icon = (Bitmap)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, SerializationConstants.Icon, typeof(Bitmap));
			originalurl = Zaldaren.Runtime.Serialization.Serialization.GetString(info, SerializationConstants.OriginalUrl, originalurl);
			localizedTitleString = Zaldaren.Runtime.Serialization.Serialization.TryGetValue<LocalizedString>(info, SerializationConstants.LocalizedTitle, null);
			localizedUrlString = Zaldaren.Runtime.Serialization.Serialization.TryGetValue<LocalizedString>(info, SerializationConstants.LocalizedUrl, null);
			localizedOriginalUrlString = Zaldaren.Runtime.Serialization.Serialization.TryGetValue<LocalizedString>(info, SerializationConstants.LocalizedOriginalUrl, null);
		}

		#endregion
		/// <summary>
		/// Read fresh on every access and may be null, which is why most members use
		/// null-conditional access. GetSanitizedTitleForLanguage, GetUrlForLanguage,
		/// GetOriginalUrlForLanguage and LoadFromFile dereference it directly, so they need a
		/// current project.
		/// </summary>
		private static IProject Project
		{
			get { return ProjectProvider.Current; }
		}

		private Guid guid = Guid.Empty;

		[XmlAttribute("guid")]
		public Guid Guid
		{
			get { return guid; }
			set { guid = value; }
		}

		private LocalizedString localizedTitleString;
		private LocalizedString localizedUrlString;
		private LocalizedString localizedOriginalUrlString;

		/// <summary>
		/// A new item gets a fresh identity, while the copy constructor keeps the source's guid.
		/// </summary>
		public PlayerResourceItem()
		{
			guid = Guid.NewGuid();
		}

		/// <summary>
		/// blockguid is not copied, so the copy generates its own guid the first time BlockGuid is
		/// read. With CloneImages the icon is a separate Bitmap; without it both items share, and
		/// so both see, the same bitmap instance.
		/// </summary>
		public PlayerResourceItem(PlayerResourceItem other, CopyOptions copyOptions)
		{
			guid = other.guid;
			url = other.url;
			title = other.title;
			assetguid = other.assetguid;
			originalurl = other.originalurl;

			localizedTitleString = ObjectCloner.CloneMember( other.localizedTitleString, copyOptions );
			localizedUrlString = ObjectCloner.CloneMember( other.localizedUrlString, copyOptions );
			localizedOriginalUrlString = ObjectCloner.CloneMember( other.localizedOriginalUrlString, copyOptions );


			if (other.icon != null)
			{
				if (copyOptions.HasFlag( CopyOptions.CloneImages ))
				{
					icon = new Bitmap( other.icon );
				}
				else
				{
					icon = other.icon;
				}
			}
		}

		/// <summary>
		/// Names for the XML attributes and child elements. ReadXml expects the child elements in
		/// the order that WriteXml emits them.
		/// </summary>
		private static class XmlSerializationConstants
		{
			public const string Guid = "guid";
			public const string Url = "url";
			public const string OriginalUrl = "originalurl";
			public const string Title = "title";
			public const string LocalizedTitle = "localizedTitle";
			public const string LocalizedUrl = "localizedUrl";
			public const string LocalizedOriginalUrl = "localizedOriginalUrl";
			public const string Icon = "Icon";
			public const string AssetGuid = "AssetGuid";
		}

		private string url = string.Empty;

		/// <summary>
		/// Exposes the raw primary-language URL to XML, bypassing localization.
		/// </summary>
		[XmlAttribute( "url" )]
		public string XmlUrl
		{
			get { return url; }
			set { url = value; }
		}

		[XmlIgnore]
		public string Url
		{
			// The getter resolves through the project's languages with the raw field as the
			// fallback. The setter passes the field by ref, so LocalizedString.Set can update
			// either the field or a language variant. With no project, null languages are passed.
			get { return LocalizedUrlString[ Project?.Languages, url ]; }
			set { LocalizedUrlString.Set( Project?.Languages, value, ref url ); }
		}

		private string originalurl = string.Empty;

		[XmlAttribute( "originalurl" )]
		public string XmlOriginalUrl
		{
			get { return originalurl; }
			set { originalurl = value; }
		}

		[XmlIgnore]
		public string OriginalUrl
		{
			get { return LocalizedOriginalUrlString[ Project?.Languages, originalurl ]; }
			set { LocalizedOriginalUrlString.Set( Project?.Languages, value, ref originalurl ); }
		}

		private string title = string.Empty;

		[XmlAttribute( "title" )]
		public string XmlTitle
		{
			get { return title; }
			set { title = value; }
		}

		[XmlIgnore]
		public string Title
		{
			get { return LocalizedTitleString[ Project?.Languages, title ]; }
			set { LocalizedTitleString.Set( Project?.Languages, value, ref title ); }
		}

		[XmlElement( "localizedTitle" )]
		public LocalizedString LocalizedTitleString
		{
			// Created on first read, so Title, Url and OriginalUrl never see null.
			// HasLocalizedUrls, HasVariants and RemoveVariants read the backing fields instead, so
			// a check does not create empty tables.
			get { return localizedTitleString ?? (localizedTitleString = new LocalizedString()); }
			set { localizedTitleString = value; }
		}

		[XmlElement( "localizedUrl" )]
		public LocalizedString LocalizedUrlString
		{
			get { return localizedUrlString ?? (localizedUrlString = new LocalizedString()); }
			set { localizedUrlString = value; }
		}

		[XmlElement( "localizedOriginalUrl" )]
		public LocalizedString LocalizedOriginalUrlString
		{
			get { return localizedOriginalUrlString ?? (localizedOriginalUrlString = new LocalizedString()); }
			set { localizedOriginalUrlString = value; }
		}

		private string GetTitleForLanguage( ILanguage language )
		{
			return LocalizedTitleString.Get( ProjectProvider.Current.Languages, language, title );
		}

		[XmlIgnore]
		public string SanitizedTitle
		{
			// Encodes only the primary-language field, not a variant, so "A & B" becomes "A &amp;
			// B".
			get { return HttpUtility.HtmlEncode( title ); }
		}

		public string GetSanitizedTitleForLanguage( ILanguage language )
		{
			return HttpUtility.HtmlEncode( LocalizedTitleString.Get( Project.Languages, language, title ) );
		}

		public string GetUrlForLanguage( ILanguage language )
		{
			return LocalizedUrlString.Get( Project.Languages, language, url );
		}

		public string GetOriginalUrlForLanguage( ILanguage language )
		{
			return LocalizedOriginalUrlString.Get( Project.Languages, language, originalurl );
		}


		private Guid assetguid = Guid.Empty;

		/// <summary>
		/// Returns the base asset guid when there is no asset, project or language, or when the
		/// language is the primary one. It also does so when the asset cannot be found. Only in the
		/// remaining case does it ask the asset's variants for the language's guid.
		/// </summary>
		public Guid GetAssetGuidForLanguage( ILanguage language )
		{
			var project = Project;

			if (assetguid == Guid.Empty || project == null || language == null || Equals( language, project.Languages.PrimaryLanguage))
			{
				return assetguid;
			}

			var asset = project.Assets.FindAsset( assetguid );
			if (asset == null)
			{
				return assetguid;
			}

			return asset.Variants.GetGuidForLanguage( language );
		}

		[XmlIgnore]
		public Bitmap Icon
		{
			get { return icon; }
			set { icon = value; }
		}

		[SerializationTestIgnore]
		private Bitmap icon;

		/// <summary>
		/// The XML form of the icon. The getter converts through the bitmap type's TypeConverter.
		/// The setter leaves the MemoryStream open, because a Bitmap created from a stream needs
		/// that stream for the image's lifetime.
		/// </summary>
		[XmlElement( XmlSerializationConstants.Icon )]
		public byte[] PictureByteArray
		{
			get
			{
				if (Icon != null)
				{
					var converter = TypeDescriptor.GetConverter( icon.GetType() );
					return (byte[])converter.ConvertTo( icon, typeof(byte[]) );
				}

				return null;
			}
			set
			{
				icon = value == null ? null : new Bitmap( new MemoryStream( value ) );
			}
		}

		[XmlElement( XmlSerializationConstants.AssetGuid)]
		public Guid AssetGuid
		{
			get { return assetguid; }
			set { assetguid = value; }
		}

		[XmlIgnore]
		public bool IsFileResource
		{
			// A non-empty asset guid marks a file stored in the project's assets, as opposed to a
			// plain link.
			get { return assetguid != Guid.Empty; }
		}

		[XmlIgnore]
		public bool HasLocalizedUrls
		{
			get
			{
				return localizedUrlString != null && localizedUrlString.Values.Any() ||
					localizedOriginalUrlString != null && localizedOriginalUrlString.Values.Any();
			}
		}

		[XmlIgnore]
		public bool HasLocalizedAssets
		{
			get
			{
				if (!IsFileResource)
				{
					return false;
				}

				var asset = Project?.Assets?.FindAsset( assetguid );
				return asset?.Variants.HasVariants ?? false;
			}
		}

		/// <summary>
		/// Clears everything that points at the resource: the asset, the URLs with their variants,
		/// and the icon. It keeps the item's guid, its title and the title variants.
		/// </summary>
		public void ResetArgs()
		{
			assetguid = Guid.Empty;
			url = string.Empty;
			originalurl = string.Empty;
			localizedUrlString = null;
			localizedOriginalUrlString = null;
			Icon = null;
		}

		/// <summary>
		/// The primary language has no variants to remove. For any other language the text entries
		/// are cleared, and the asset's variant for that language is reset to Guid.Empty.
		/// </summary>
		public void RemoveVariants( ILanguage language )
		{
			if (language == null || Equals( language, Project?.Languages?.PrimaryLanguage ))
			{
				return;
			}

			localizedTitleString?.Clear( language );
			localizedUrlString?.Clear( language );
			localizedOriginalUrlString?.Clear( language );

			if (IsFileResource)
			{
				var asset = Project?.Assets?.FindAsset( assetguid );
				asset?.Variants.SetGuidForLanguage( language, Guid.Empty );
			}
		}

		/// <summary>
		/// Uses the same primary-language rule as RemoveVariants. A variant counts if the title,
		/// either URL or the asset has an entry for the language.
		/// </summary>
		public bool HasVariants( ILanguage language )
		{
			if (language == null || Equals( language, Project?.Languages?.PrimaryLanguage ))
			{
				return false;
			}

			var hasTitleVariant = localizedTitleString?.Contains( language ) == true;
			var hasUrlVariant = localizedUrlString?.Contains( language ) == true ||
				localizedOriginalUrlString?.Contains( language ) == true;

			var hasAssetVariant = IsFileResource &&
				Project?.Assets?.FindAsset( assetguid )?.Variants.HasVariantForLanguage( language ) == true;

			return hasTitleVariant || hasUrlVariant || hasAssetVariant;
		}

		/// <summary>
		/// Requires a current project. The new asset becomes a display-language variant of the
		/// existing asset only when three things hold: the project is multi-language, the item
		/// already has an asset, and the display language is not the primary one. In that case the
		/// text goes through the localized setters. Otherwise the new asset replaces the base
		/// asset, and in a multi-language project the old variants are copied over, so other
		/// languages keep their files.
		/// </summary>
		public void LoadFromFile( string fileName )
		{
			
			var project = Project;
            var asset = project.Assets.CreateAsset( fileName );

			var isLocalizedProject = project.IsMultiLanguageProject;
			var canEditLocalized = assetguid != Guid.Empty;
			if (isLocalizedProject && canEditLocalized && !project.Languages.IsDisplayingPrimaryLanguage())
			{
				project.Assets.FindAsset( assetguid )?.Variants.SetGuidForLanguage( project.Languages.DisplayLanguage, asset.Guid );
				OriginalUrl = fileName;
				Url = Path.GetFileName( fileName );
				Title = Path.GetFileNameWithoutExtension( fileName );
			}
			else
			{
				if (isLocalizedProject && canEditLocalized)
				{
					var originalAsset = project.Assets.FindAsset(assetguid);
					if (originalAsset != null)
					{
						asset.Variants.Add(originalAsset.Variants);
					}
				}
				
                assetguid = asset.Guid;
                originalurl = fileName;
                url = Path.GetFileName( fileName );
                title = Path.GetFileNameWithoutExtension( fileName );
			}
            
			// The shell icon is copied into a Bitmap and the native icon is then disposed, so the
			// item owns only the managed copy.
			var fileIcon = shell32.GetFileIcon( fileName, IconSize.Large );
			if (fileIcon != null)
			{
				Icon = fileIcon.ToBitmap();
				fileIcon.Dispose();
			}
		}


		/// <summary>
		/// Returns the default names "url.png" and "icon.png" and the resolved URL without writing
		/// anything when there is no project. For a file resource the asset is copied into the
		/// folder under a unique name: if "report.pdf" exists it tries "report(2).pdf", then
		/// "report(3).pdf", and so on. The returned url then becomes that file name.
		/// </summary>
		public void SaveToFolder( string folder, out string url, out string image, out string iconimage, ILanguage language = null )
		{
			url = language != null ? GetUrlForLanguage( language ) : Url;
			image = "url.png";
			iconimage = "icon.png";

			var project = Project;
			if (project == null)
			{
				return;
			}

			var originalUrl = language != null ? GetOriginalUrlForLanguage( language ) : OriginalUrl;
			var originalName = Path.GetFileNameWithoutExtension( originalUrl );
			var originalExt = Path.GetExtension( originalUrl );
			var newFile = Path.Combine( folder, originalName + originalExt );

			if (assetguid != Guid.Empty)
			{
				var count = 2;
				while (File.Exists( newFile ))
				{
					newFile = Path.Combine( folder, string.Format( "{0}({1}){2}", originalName, count, originalExt ) );
					count++;
				}

				// When no language is given, the display language chooses which asset variant is
				// exported.
				var assetguidForLanguage = GetAssetGuidForLanguage( language ?? project.Languages?.DisplayLanguage );


				project.Assets.FindAsset( assetguidForLanguage )?.SaveAssetToFile( newFile );

				url = Path.GetFileName( newFile );
				// The preview image name comes from the exported asset's guid, so each language
				// variant gets its own image name.
				image = Path.ChangeExtension( CommonUtils.GetUniqueKey( assetguidForLanguage ), ".png" );
			}

			if (Icon == null)
			{
				// The stock link icon is written only once per folder and is shared by all items
				// without their own icon.
				var urlImage = Path.Combine( folder, "url.png" );
				if (!File.Exists( urlImage ))
				{
					using (var img = StockResources.GetImage( StockImages.URL_Document_Icon_256 ))
					{
						img.Save( urlImage );
					}
				}
				iconimage = Path.GetFileName( urlImage );
			}
			else
			{
				if (assetguid != Guid.Empty)
				{
					url = Path.GetFileName( newFile );
				}
				// Uses a fresh random key on every call, so repeated exports write a new icon file
				// rather than overwrite an earlier one.
				iconimage = Path.Combine( folder, CommonUtils.GetUniqueKey( Guid.NewGuid() ) + ".png" );
				Icon.Save( iconimage );
				iconimage = Path.GetFileName( iconimage );
			}
		}

		/// <summary>
		/// Does the icon half of SaveToFolder alone and returns the icon's file name relative to
		/// the folder.
		/// </summary>
		public string SaveIconImage( string folder )
		{
			string iconimage;
			if (Icon == null)
			{
				var urlImage = Path.Combine( folder, "url.png" );
				if (!File.Exists( urlImage ))
				{
					using (var img = StockResources.GetImage( StockImages.URL_Document_Icon_256 ))
					{
						img.Save( urlImage );
					}
				}
				iconimage = Path.GetFileName( urlImage );
			}
			else
			{
				iconimage = Path.Combine( folder, CommonUtils.GetUniqueKey( Guid.NewGuid() ) + ".png" );
				Icon.Save( iconimage );
				iconimage = Path.GetFileName( iconimage );
			}

			return iconimage;
		}
		

		/// <summary>
		/// Writes the primary-language field directly, ignoring the display language and the URL
		/// variants.
		/// </summary>
		public void SetUrlDirect( string value )
		{
			url = value;
		}
		
		#region IAssetUser

		/// <summary>
		/// Acts only when this item uses the old asset. The variants are moved onto the new asset
		/// before the switch, so the language-specific files stay linked.
		/// </summary>
		public void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
		{
			if (AssetGuid == replacementAssetInfo.OldAsset.Guid)
			{
				replacementAssetInfo.NewAsset.Variants.Add(replacementAssetInfo.OldAsset.Variants);
				AssetGuid = replacementAssetInfo.NewAsset.Guid;
			}
		}

		/// <summary>
		/// Always registers the base guid, even when it is Empty. With a calculator language, only
		/// that language's variant is added, and only if it differs from the base. Without a
		/// language, every variant guid for the project's languages is added.
		/// </summary>
		public void AddAssetReference(IAssetUsageCalculator calculator)
		{
			calculator.AddWeakReference(this, new[] {assetguid});

			if (assetguid == Guid.Empty)
			{
				return;
			}

			if (calculator.Language != null)
			{
				var assetGuidForLanguage = GetAssetGuidForLanguage(calculator.Language);

				if (assetGuidForLanguage != assetguid)
				{
					calculator.AddWeakReference(this, new[] {assetGuidForLanguage});
				}

				return;
			}

			var asset = Project?.Assets?.FindAsset(assetguid);
			if (asset != null)
			{
				foreach (var variant in asset.Variants.GetAssetGuidsForProjectLanguages())
				{
					calculator.AddWeakReference(this, new[] {variant});
				}
			}
		}

		public string ConsumerName
		{
			get { return Resources.PlayerResourceItemMediaLibraryConsumerName; }
		}

		public IndexPath IndexPath
		{
			get { return IndexPath.Empty; }
		}

		/// <summary>
		/// Null unless the current project itself implements IAssetConsumerSlide.
		/// </summary>
		public IAssetConsumerSlide ConsumerSlide
		{
			get { return Project as IAssetConsumerSlide; }
		}

		/// <summary>
		/// The item belongs to the player rather than to a scene or slide, so both containment
		/// checks report false, and Navigate has nowhere to go.
		/// </summary>
		public bool IsContainedWithinScene( object scene )
		{
			return false;
		}

		public bool IsContainedWithinSlide( object slide )
		{
			return false;
		}

		void IAssetConsumer.Navigate()
		{
		}

		#endregion

		private Guid blockguid = Guid.Empty;

		/// <summary>
		/// Created on first read and not serialized, so it stays stable only for the lifetime of
		/// this instance.
		/// </summary>
		public Guid BlockGuid
		{
			get
			{
				if (blockguid == Guid.Empty)
				{
					blockguid = Guid.NewGuid();
				}

				return blockguid;
			}
		}

		public string SpellingLink
		{
			get { return string.Empty; }
		}

		public void SpellingLinkClicked( SpellingLinkClickedEventArgs e ) { }

		public IUndoManager UndoManager
		{
			get { return ProjectFile.Current.UndoManager; }
		}

		#region xml

		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// A missing guid attribute keeps the current guid, but a missing url, originalurl or title
		/// attribute sets that field to null, because XmlReader.GetAttribute returns null for it.
		/// After Read moves past the start tag, each child element is optional but must appear in
		/// WriteXml's order. The final ReadEndElement consumes the closing item tag.
		/// </summary>
		public void ReadXml( XmlReader reader )
		{
			guid = reader.GetAttributeAsGuid(XmlSerializationConstants.Guid) ?? guid;
			url = reader.GetAttribute(XmlSerializationConstants.Url);
			originalurl = reader.GetAttribute(XmlSerializationConstants.OriginalUrl);
			title = reader.GetAttribute(XmlSerializationConstants.Title);
			reader.Read();

			if (reader.IsStartElement(XmlSerializationConstants.LocalizedTitle))
			{
				localizedTitleString = PlayerLocalizedStringXmlSerializer.Deserialize(reader);
			}

			if (reader.IsStartElement(XmlSerializationConstants.LocalizedUrl))
			{
				localizedUrlString = PlayerLocalizedStringXmlSerializer.Deserialize(reader);
			}

			if (reader.IsStartElement(XmlSerializationConstants.LocalizedOriginalUrl))
			{
				localizedOriginalUrlString = PlayerLocalizedStringXmlSerializer.Deserialize(reader);
			}

			if (reader.IsStartElement(XmlSerializationConstants.Icon))
			{
				reader.ReadStartElement(XmlSerializationConstants.Icon);
				var base64 = reader.ReadContentAsString();
				PictureByteArray = Convert.FromBase64String(base64);
				reader.ReadEndElement();
			}

			if (reader.IsStartElement(XmlSerializationConstants.AssetGuid))
			{
				reader.ReadStartElement(XmlSerializationConstants.AssetGuid);
				var guidString = reader.ReadContentAsString();
				AssetGuid = new Guid( guidString );
				reader.ReadEndElement();
			}

			reader.ReadEndElement();
		}

		/// <summary>
		/// When the writer is an XmlTextLanguageWriter with a language, the resolved
		/// single-language values are written and the localized tables are omitted. Otherwise the
		/// raw primary values and all the tables are written. AssetGuid is always written, even
		/// when Empty, in the Guid string format that ReadXml parses back.
		/// </summary>
		public void WriteXml(XmlWriter writer)
		{
			var textWriter = writer as XmlTextLanguageWriter;
			var language = textWriter?.Language;

			writer.WriteAttribute(XmlSerializationConstants.Guid, guid);
			writer.WriteAttribute(XmlSerializationConstants.Url, language == null ? url : GetUrlForLanguage( language ) );
			writer.WriteAttribute(XmlSerializationConstants.OriginalUrl, language == null ? originalurl : GetOriginalUrlForLanguage( language ) );
			writer.WriteAttribute(XmlSerializationConstants.Title, language == null ? title : GetTitleForLanguage( language ) );

			if (language == null)
			{
				PlayerLocalizedStringXmlSerializer.Serialize(writer, localizedTitleString, XmlSerializationConstants.LocalizedTitle);
				PlayerLocalizedStringXmlSerializer.Serialize(writer, localizedUrlString, XmlSerializationConstants.LocalizedUrl);
				PlayerLocalizedStringXmlSerializer.Serialize(writer, localizedOriginalUrlString, XmlSerializationConstants.LocalizedOriginalUrl);
			}

			if (Icon != null)
			{
				writer.WriteStartElement( XmlSerializationConstants.Icon );
				writer.WriteString( Convert.ToBase64String( PictureByteArray ) );
				writer.WriteEndElement();
			}

			var assetguidForLanguage = language == null ? AssetGuid : GetAssetGuidForLanguage( language );
			writer.WriteStartElement( XmlSerializationConstants.AssetGuid );
			writer.WriteString( assetguidForLanguage.ToString() );
			writer.WriteEndElement();
		}
		#endregion
	}
}
