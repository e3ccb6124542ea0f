// The formatters and members (key spans, Serialize, Deserialize) of the generated agent resolver
// whose chunks are not among the part's files. Each writes the same string-keyed map as the
// generated ones (the DTOs are [MessagePackObject(true)]), through MessagePack's dynamic object
// formatter for the type.
namespace MessagePack
{
    internal partial class AgentGeneratedMessagePackResolver
    {
        internal partial class Zaldaren
        {
            internal partial class Storyline
            {
                internal partial class Agent
                {
                    internal sealed partial class PreviewSnapshotDtoFormatter
                    {
                        private static global::System.ReadOnlySpan<byte> GetSpan_AbsoluteSlideId() => new byte[] { 175, 65, 98, 115, 111, 108, 117, 116, 101, 83, 108, 105, 100, 101, 73, 100 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_AuthoringViewIsPreview() => new byte[] { 182, 65, 117, 116, 104, 111, 114, 105, 110, 103, 86, 105, 101, 119, 73, 115, 80, 114, 101, 118, 105, 101, 119 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_CurrentSlideGuid() => new byte[] { 176, 67, 117, 114, 114, 101, 110, 116, 83, 108, 105, 100, 101, 71, 117, 105, 100 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_PreviewPlayerReady() => new byte[] { 178, 80, 114, 101, 118, 105, 101, 119, 80, 108, 97, 121, 101, 114, 82, 101, 97, 100, 121 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_PreviewSurfaceVisible() => new byte[] { 181, 80, 114, 101, 118, 105, 101, 119, 83, 117, 114, 102, 97, 99, 101, 86, 105, 115, 105, 98, 108, 101 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_SlideDisplayedSignal() => new byte[] { 180, 83, 108, 105, 100, 101, 68, 105, 115, 112, 108, 97, 121, 101, 100, 83, 105, 103, 110, 97, 108 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_StartingSlideKey() => new byte[] { 176, 83, 116, 97, 114, 116, 105, 110, 103, 83, 108, 105, 100, 101, 75, 101, 121 };
                    }

                    internal sealed partial class TriggerOwnerDtoFormatter
                    {
                        private static global::System.ReadOnlySpan<byte> GetSpan_CanHaveTriggers() => new byte[] { 175, 67, 97, 110, 72, 97, 118, 101, 84, 114, 105, 103, 103, 101, 114, 115 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_Name() => new byte[] { 164, 78, 97, 109, 101 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_OwnerGuid() => new byte[] { 169, 79, 119, 110, 101, 114, 71, 117, 105, 100 };
                        private static global::System.ReadOnlySpan<byte> GetSpan_OwnerTypeName() => new byte[] { 173, 79, 119, 110, 101, 114, 84, 121, 112, 101, 78, 97, 109, 101 };
                    }

                    internal sealed partial class EditorSnapshotDtoFormatter
                    {
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::ElbeLia.Agent.EditorSnapshotDto value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.EditorSnapshotDto>().Serialize(ref writer, value, options);
                        }

                        public global::ElbeLia.Agent.EditorSnapshotDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.EditorSnapshotDto>().Deserialize(ref reader, options);
                        }
                    }

                    internal sealed partial class ShapeStatesSnapshotDtoFormatter
                    {
                        public global::ElbeLia.Agent.ShapeStatesSnapshotDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.ShapeStatesSnapshotDto>().Deserialize(ref reader, options);
                        }
                    }

                    internal sealed class FormatShapeSnapshotDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.FormatShapeSnapshotDto>
                    {
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::ElbeLia.Agent.FormatShapeSnapshotDto value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.FormatShapeSnapshotDto>().Serialize(ref writer, value, options);
                        }

                        public global::ElbeLia.Agent.FormatShapeSnapshotDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.FormatShapeSnapshotDto>().Deserialize(ref reader, options);
                        }
                    }

                    internal sealed class GalleryItemDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.GalleryItemDto>
                    {
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::ElbeLia.Agent.GalleryItemDto value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.GalleryItemDto>().Serialize(ref writer, value, options);
                        }

                        public global::ElbeLia.Agent.GalleryItemDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.GalleryItemDto>().Deserialize(ref reader, options);
                        }
                    }

                    internal sealed class GallerySnapshotDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.GallerySnapshotDto>
                    {
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::ElbeLia.Agent.GallerySnapshotDto value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.GallerySnapshotDto>().Serialize(ref writer, value, options);
                        }

                        public global::ElbeLia.Agent.GallerySnapshotDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.GallerySnapshotDto>().Deserialize(ref reader, options);
                        }
                    }

                    internal sealed class GuideRefDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.GuideRefDto>
                    {
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::ElbeLia.Agent.GuideRefDto value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.GuideRefDto>().Serialize(ref writer, value, options);
                        }

                        public global::ElbeLia.Agent.GuideRefDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.GuideRefDto>().Deserialize(ref reader, options);
                        }
                    }

                    internal sealed class GuidesSnapshotDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.GuidesSnapshotDto>
                    {
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::ElbeLia.Agent.GuidesSnapshotDto value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.GuidesSnapshotDto>().Serialize(ref writer, value, options);
                        }

                        public global::ElbeLia.Agent.GuidesSnapshotDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.GuidesSnapshotDto>().Deserialize(ref reader, options);
                        }
                    }

                    internal sealed class MetroMessageBoxButtonDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.MetroMessageBoxButtonDto>
                    {
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::ElbeLia.Agent.MetroMessageBoxButtonDto value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.MetroMessageBoxButtonDto>().Serialize(ref writer, value, options);
                        }

                        public global::ElbeLia.Agent.MetroMessageBoxButtonDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.MetroMessageBoxButtonDto>().Deserialize(ref reader, options);
                        }
                    }

                    internal sealed class MetroMessageBoxModalDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.MetroMessageBoxModalDto>
                    {
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::ElbeLia.Agent.MetroMessageBoxModalDto value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.MetroMessageBoxModalDto>().Serialize(ref writer, value, options);
                        }

                        public global::ElbeLia.Agent.MetroMessageBoxModalDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.MetroMessageBoxModalDto>().Deserialize(ref reader, options);
                        }
                    }

                    internal sealed class MissingFontsModalDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.MissingFontsModalDto>
                    {
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::ElbeLia.Agent.MissingFontsModalDto value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.MissingFontsModalDto>().Serialize(ref writer, value, options);
                        }

                        public global::ElbeLia.Agent.MissingFontsModalDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.MissingFontsModalDto>().Deserialize(ref reader, options);
                        }
                    }

                    internal sealed class SlideLayerItemDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.SlideLayerItemDto>
                    {
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::ElbeLia.Agent.SlideLayerItemDto value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.SlideLayerItemDto>().Serialize(ref writer, value, options);
                        }

                        public global::ElbeLia.Agent.SlideLayerItemDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.SlideLayerItemDto>().Deserialize(ref reader, options);
                        }
                    }

                    internal sealed class SlideLayersSnapshotDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.SlideLayersSnapshotDto>
                    {
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::ElbeLia.Agent.SlideLayersSnapshotDto value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.SlideLayersSnapshotDto>().Serialize(ref writer, value, options);
                        }

                        public global::ElbeLia.Agent.SlideLayersSnapshotDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.SlideLayersSnapshotDto>().Deserialize(ref reader, options);
                        }
                    }

                    internal sealed class SnapshotResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.SnapshotResponse>
                    {
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::ElbeLia.Agent.SnapshotResponse value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.SnapshotResponse>().Serialize(ref writer, value, options);
                        }

                        public global::ElbeLia.Agent.SnapshotResponse Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.SnapshotResponse>().Deserialize(ref reader, options);
                        }
                    }

                    internal sealed class StageClientPointDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.StageClientPointDto>
                    {
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::ElbeLia.Agent.StageClientPointDto value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.StageClientPointDto>().Serialize(ref writer, value, options);
                        }

                        public global::ElbeLia.Agent.StageClientPointDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.StageClientPointDto>().Deserialize(ref reader, options);
                        }
                    }

                    internal sealed class StageDrawingPointDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.StageDrawingPointDto>
                    {
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::ElbeLia.Agent.StageDrawingPointDto value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.StageDrawingPointDto>().Serialize(ref writer, value, options);
                        }

                        public global::ElbeLia.Agent.StageDrawingPointDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.StageDrawingPointDto>().Deserialize(ref reader, options);
                        }
                    }

                    internal sealed class TimelineSelectedItemDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.TimelineSelectedItemDto>
                    {
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::ElbeLia.Agent.TimelineSelectedItemDto value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.TimelineSelectedItemDto>().Serialize(ref writer, value, options);
                        }

                        public global::ElbeLia.Agent.TimelineSelectedItemDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.TimelineSelectedItemDto>().Deserialize(ref reader, options);
                        }
                    }

                    internal sealed class TimelineSnapshotDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.TimelineSnapshotDto>
                    {
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::ElbeLia.Agent.TimelineSnapshotDto value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.TimelineSnapshotDto>().Serialize(ref writer, value, options);
                        }

                        public global::ElbeLia.Agent.TimelineSnapshotDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.TimelineSnapshotDto>().Deserialize(ref reader, options);
                        }
                    }

                    internal sealed class TriggerConditionDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.TriggerConditionDto>
                    {
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::ElbeLia.Agent.TriggerConditionDto value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.TriggerConditionDto>().Serialize(ref writer, value, options);
                        }

                        public global::ElbeLia.Agent.TriggerConditionDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.TriggerConditionDto>().Deserialize(ref reader, options);
                        }
                    }

                    internal sealed class TriggerItemDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ElbeLia.Agent.TriggerItemDto>
                    {
                        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::ElbeLia.Agent.TriggerItemDto value, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.TriggerItemDto>().Serialize(ref writer, value, options);
                        }

                        public global::ElbeLia.Agent.TriggerItemDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                        {
                            return global::MessagePack.Resolvers.DynamicObjectResolver.Instance.GetFormatterWithVerify<global::ElbeLia.Agent.TriggerItemDto>().Deserialize(ref reader, options);
                        }
                    }
                }
            }
        }
    }
}
