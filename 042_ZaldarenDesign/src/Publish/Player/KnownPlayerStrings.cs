/*
 * Holds the list of known player languages read from KnownPlayerStrings.xml and exposes one
 * shared, lazily loaded instance of it. The file is located in the built-in players folder.
 * Instance loads the file under a lock on first use. LoadFromFile opens the file and
 * LoadFromStream deserializes it with XmlSerializer. A missing file, a wrong root element or a
 * read failure gives null rather than an exception. FindLanguageByCode searches the loaded
 * languages.
 */
using System.Runtime.Serialization;
using System.Xml;
using Zaldaren.Diagnostics;
using System.Xml.Serialization;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Windows.Forms;
using static Zaldaren.Windows.Forms.Instances;
using Microsoft.Extensions.Logging;
using System;
using System.IO;

namespace Zaldaren.Design.Publish.Player;
	[Serializable]
	[XmlRoot("knownplayerstrings")]
	public sealed class KnownPlayerStrings : ISerializable
	{
		/// <summary>
		/// This cache is null until the first successful load or an internal set.
		/// </summary>
		static KnownPlayerStrings knownStrings;
		const string KnownPlayerStringsFilename = "KnownPlayerStrings.xml";

		/// <summary> Lock</summary>
		static object knownStringsLock = new object();

		/// <summary>
		/// Constructor
		/// </summary>
		public KnownPlayerStrings()
		{
		}

		KnownPlayerLanguages? languages;

        [XmlIgnore]
        public string? FileName { get; set; }

        public static KnownPlayerStrings Instance
        {
            get
            {
                // The lock makes concurrent first reads load the file once. If loading gives null,
                // the field stays null and the next read tries the file again.
                lock (knownStringsLock)
                {
                    if (knownStrings != null)
                    {
                        return knownStrings;
                    }

					knownStrings = LoadFromFile(Path.Combine(FileEnvironmentSettings.BuiltInPlayersPath, KnownPlayerStringsFilename));
				}
                return knownStrings;
            }
			internal set
			{
				// Replaces the cached instance, which later Instance reads return without touching
				// the file.
				knownStrings=value;
			}
        }

        [XmlArray("languages")]
        [XmlArrayItem(typeof(KnownPlayerLanguage), ElementName = "language")]
		public KnownPlayerLanguages? Languages
        {
            get { return languages; }
            set { languages = value; }
        }

        public KnownPlayerLanguage? FindLanguageByCode(string? code)
        {
            // Codes are compared ordinally and case-sensitively, so "fr-fr" does not match
            // "fr-FR". Without a match the first language is returned, and an empty list gives
            // null.
            foreach (var lang in Languages)
            {
                if (string.CompareOrdinal(lang.LanguageCode, code) == 0)
                {
                    return lang;
                }
            }
            if (Languages.Count > 0)
            {
                return Languages[0];
            }
            return null;
        }



        KnownPlayerStrings(SerializationInfo info, StreamingContext context) 
        { 
            SetObjectData(info, context); 
        } 

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        { 
            info.AddValue("languages", languages);
        } 

        public void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The languages are assigned only when the key is present; otherwise the current list
            // stays.
            var languageList = info.TryGetValue("languages", typeof(KnownPlayerLanguages));
        	if (languageList != null)
        	{
        		languages = (KnownPlayerLanguages) languageList;
        	}
        } 


        public static KnownPlayerStrings? LoadFromFile(string? fileName)
        {
            // A null name throws, a missing file gives null, and any exception while opening or
            // reading also gives null.
            if (fileName == null)
            {
                throw new ArgumentNullException(nameof(fileName));
            }

            if (!File.Exists(fileName))
            {
                return null;
            }

            KnownPlayerStrings? a;
            try
            {
                // The file is opened read-only with FileShare.Read, so other readers can open it
                // at the same time.
                using var fileStream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);

                a = LoadFromStream(fileStream);
                if (a != null)
                {
                    // The source path is recorded only on a successful load.
                    a.FileName = fileName;
                }
            }
            catch
            {
                a = null;
            }
            return a;
        }

        internal static KnownPlayerStrings? LoadFromStream(Stream? stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            var xmlSerializerFactory = new XmlSerializerFactory();

            var serializer = xmlSerializerFactory.CreateSerializer(typeof(KnownPlayerStrings));

            // With XmlResolver set to null, external resources referenced by the document are not
            // resolved.
            using var xmlTextReader = new XmlTextReader(stream) { XmlResolver = null };

            // CanDeserialize checks that the root element matches this type's "knownplayerstrings"
            // root; otherwise null is returned without logging.
            if (serializer.CanDeserialize(xmlTextReader))
            {
                try
                {
                    return (KnownPlayerStrings?)serializer.Deserialize(xmlTextReader);
                }
                catch (Exception ex)
                {
                    // A deserialization failure is logged as critical and the method falls through
                    // to return null.
                    Loggers.Player.LogCritical(ex, "Failed to deserialize known player strings");
                }
            }
            return null;
        }
    }
