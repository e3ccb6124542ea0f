/*
 * Builds an XML outline of published content and writes it as map.xml into the player service's
 * content folder. Write wraps the content in a PlayerMap, whose private constructor turns each
 * scene and each slide-bank slide into a node through the static Create factories. Each factory
 * sets its own id and name and then calls the factories of its children, so the tree follows the
 * content: scenes hold slides and slide draws, slides hold shapes, layers and interactions, and
 * shapes hold nested shapes. Child lists stay null until their first item is added.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Configuration;

namespace Zaldaren.Player
{
    [DataContract]
    [XmlRoot("map")]
    public sealed class PlayerMap
    {
        private readonly bwContent content;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to handle this type; the
        /// content-based constructor is private and used only by Write.
        /// </summary>
        public PlayerMap()
        {
        }

        /// <summary>
        /// Scenes and Slides are left null when the source collection is missing or empty. The
        /// slide bank itself may be null, which the null-conditional access covers.
        /// </summary>
        private PlayerMap(bwContent content)
        {
            this.content = content;

            var scenes = this.content.Scenes;

            if (scenes != null && scenes.Count > 0)
                Scenes = scenes.Select(PlayerMapSceneItem.Create).ToList();

            var slides = this.content.SlideBank?.Slides;

            if (slides != null && slides.Count > 0)
                Slides = slides.Select(PlayerMapSlideItem.Create).ToList();
        }

        /// <summary>
        /// True only when the EnablePublishMap setting reads exactly "1"; the setting defaults to
        /// "0" when absent, so the map is off unless explicitly turned on.
        /// </summary>
        public static bool Enabled => (string)RegistryHelper.ReadFromCommonSettingsRegistryPath("EnablePublishMap", "0") == "1";

        [XmlArray("scenes")]
        [XmlArrayItem(ElementName = "scene")]
        public List<PlayerMapSceneItem> Scenes { get; set; }

        /// <summary>
        /// The slide bank is written as a "slidebank" element whose children are named "slides",
        /// one per slide.
        /// </summary>
        [XmlArray("slidebank")]
        [XmlArrayItem(ElementName = "slides")]
        public List<PlayerMapSlideItem> Slides { get; set; }

        /// <summary>
        /// The file is always named map.xml in service.ContentFolder; the XmlTextWriter creates it
        /// or replaces an existing one. The using block disposes the writer, which flushes and
        /// closes the file even if serialization throws.
        /// </summary>
        public static void Write(IPlayerService service, bwContent content)
        {
            var map = new PlayerMap(content);
            var serializer = new XmlSerializer(typeof(PlayerMap));

            using (var sw = new XmlTextWriter(System.IO.Path.Combine(service.ContentFolder, "map.xml"), Encoding.UTF8))
            {
                // Indented output keeps the map readable by hand; it does not change the data.
                sw.Formatting = Formatting.Indented;
                serializer.Serialize(sw, map);
            }
        }
    }

    /// <summary>
    /// Node for one quiz interaction. Each choice and each statement becomes a plain id/name pair,
    /// with its name taken from the LMSText.
    /// </summary>
    public sealed class PlayerMapInteractionItem : PlayerMapItem
    {
        [XmlArray("choices")]
        [XmlArrayItem(ElementName = "choice")]
        public List<PlayerMapItem> Choices { get; set; }

        [XmlArray("statements")]
        [XmlArrayItem(ElementName = "statement")]
        public List<PlayerMapItem> Statements { get; set; }

        /// <summary>
        /// The list is created on first use, so an interaction without choices keeps Choices null.
        /// </summary>
        private void AddChoice(bwInteractionData choice)
        {
            Choices ??= new List<PlayerMapItem>();
            Choices.Add(new PlayerMapItem
            {
                Id = choice.Id,
                Name = choice.LMSText
            });
        }

        private void AddStatement(bwInteractionData statement)
        {
            Statements ??= new List<PlayerMapItem>();
            Statements.Add(new PlayerMapItem
            {
                Id = statement.Id,
                Name = statement.LMSText
            });
        }

        /// <summary>
        /// The interaction's name comes from its LMSId rather than a friendly name. If LMSId is
        /// null, the Name getter falls back to Id. Null Choices or Statements collections are
        /// skipped.
        /// </summary>
        public static PlayerMapInteractionItem Create(bwInteraction interaction)
        {
            var playerMapItem = new PlayerMapInteractionItem
            {
                Id = interaction.Id,
                Name = interaction.LMSId
            };
            var choices = interaction.Choices;
            if (choices != null)
            {
                foreach (var choice in choices)
                {
                    playerMapItem.AddChoice(choice);
                }
            }
            var statements = interaction.Statements;
            if (statements != null)
            {
                foreach (var statement in statements)
                {
                    playerMapItem.AddStatement(statement);
                }
            }
            return playerMapItem;
        }
    }

    /// <summary>
    /// Base node carrying the id and name attributes shared by all map entries.
    /// </summary>
    public class PlayerMapItem
    {
        private string name;

        [XmlAttribute("id")]
        public string Id { get; set; }

        [XmlAttribute("name")]
        public string Name
        {
            get
            {
                // Falls back to Id when no name was set. For example, Id "a1" with a null name
                // serializes as name="a1". Setting Name back to null restores this fallback.
                return name ?? Id;
            }
            set
            {
                name = value;
            }
        }
    }

    /// <summary>
    /// The base Items is ignored by the serializer; each subclass overrides it with its own element
    /// names ("slides" or "shapes"), so one Add method fills differently named lists.
    /// </summary>
    public abstract class PlayerMapItem<T> : PlayerMapItem
    {
        [XmlIgnore]
        public abstract List<T> Items { get; set; }

        public void Add(T item)
        {
            this.Items ??= new List<T>();
            this.Items.Add(item);
        }
    }

    public sealed class PlayerMapSceneItem : PlayerMapItem<PlayerMapSlideItem>
    {
        [XmlArray("slides")]
        [XmlArrayItem(ElementName = "slide")]
        public override List<PlayerMapSlideItem> Items { get; set; }

        [XmlArray("slidedraws")]
        [XmlArrayItem(ElementName = "slidedraw")]
        public List<PlayerMapItem> SlideDraws { get; set; }

        public void AddSlideDraw(PlayerMapItem slideDraw)
        {
            SlideDraws ??= new List<PlayerMapItem>();
            SlideDraws.Add(slideDraw);
        }

        /// <summary>
        /// Scene slides go through the same slide factory used for the slide bank. Slide draws
        /// become plain items named by their LMSId.
        /// </summary>
        public static PlayerMapSceneItem Create(bwScene scene)
        {
            var item = new PlayerMapSceneItem
            {
                Id = scene.Id,
                Name = scene.FriendlyName
            };

            if (scene.Slides != null)
            {
                foreach (var slide in scene.Slides)
                {
                    item.Add(PlayerMapSlideItem.Create(slide));
                }
            }

            if (scene.SlideDraws != null)
            {
                foreach (var slideDraw in scene.SlideDraws)
                {
                    item.AddSlideDraw(new PlayerMapItem
                    {
                        Id = slideDraw.Id,
                        Name = slideDraw.LMSId
                    });
                }
            }

            return item;
        }
    }

    /// <summary>
    /// Shape node that can contain further shapes, so groups nest to any depth.
    /// </summary>
    public sealed class PlayerMapShapeItem : PlayerMapItem<PlayerMapShapeItem>
    {
        [XmlArray("shapes")]
        [XmlArrayItem(ElementName = "shape")]
        public override List<PlayerMapShapeItem> Items { get; set; }

        public static PlayerMapShapeItem Create(bwStageObject stageObject)
        {
            var item = new PlayerMapShapeItem
            {
                Id = stageObject.Id,
                Name = stageObject.FriendlyName
            };

            // Only stage objects that implement bwIObjectList and carry a non-null object list
            // recurse. Each child is built by this same Create method.
            if (stageObject is bwIObjectList objectList && objectList.Objects?.Objects != null)
            {
                foreach (var child in objectList.Objects.Objects)
                {
                    item.Add(Create(child));
                }
            }

            // Entries in the object's data item list are added as leaf shapes. Their Id is the
            // item's ItemData, not an object id.
            if (stageObject.Data?.ItemList != null)
            {
                foreach (var data in stageObject.Data.ItemList)
                {
                    item.Add(new PlayerMapShapeItem
                    {
                        Id = data.ItemData,
                        Name = data.FriendlyName
                    });
                }
            }

            return item;
        }
    }

    public sealed class PlayerMapSlideItem : PlayerMapItem<PlayerMapShapeItem>
    {
        [XmlArray("shapes")]
        [XmlArrayItem(ElementName = "shape")]
        public override List<PlayerMapShapeItem> Items { get; set; }

        [XmlArray("slidelayers")]
        [XmlArrayItem(ElementName = "slidelayer")]
        public List<PlayerMapSlideItem> SlideLayers { get; set; }

        [XmlArray("interactions")]
        [XmlArrayItem(ElementName = "interaction")]
        public List<PlayerMapInteractionItem> Interactions { get; set; }

        public void AddSlideLayer(PlayerMapSlideItem slideLayer)
        {
            SlideLayers ??= new List<PlayerMapSlideItem>();
            SlideLayers.Add(slideLayer);
        }

        public void AddInteraction(PlayerMapInteractionItem interaction)
        {
            Interactions ??= new List<PlayerMapInteractionItem>();
            Interactions.Add(interaction);
        }

        /// <summary>
        /// Any slide base contributes its stage objects as shapes. Only a bwSlide also adds layers
        /// and interactions.
        /// </summary>
        public static PlayerMapSlideItem Create(bwSlideBase slideBase)
        {
            var item = new PlayerMapSlideItem
            {
                Id = slideBase.Id,
                Name = slideBase.FriendlyName
            };

            if (slideBase.Objects?.Objects != null)
            {
                foreach (var stageObject in slideBase.Objects.Objects)
                {
                    item.Add(PlayerMapShapeItem.Create(stageObject));
                }
            }

            if (slideBase is bwSlide slide)
            {
                if (slide.SlideLayers != null)
                {
                    foreach (var slideLayer in slide.SlideLayers)
                    {
                        // Each layer is built by this same Create method, so its shapes appear
                        // under the layer node.
                        item.AddSlideLayer(PlayerMapSlideItem.Create(slideLayer));
                    }
                }

                if (slide.Interactions != null)
                {
                    foreach (var interaction in slide.Interactions)
                    {
                        item.AddInteraction(PlayerMapInteractionItem.Create(interaction));
                    }
                }
            }

            return item;
        }
    }
}
