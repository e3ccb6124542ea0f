using System;
using ElbeLia.Agent;
using MessagePack;
using Xunit;

namespace Zaldaren.Tests.ElbeLiaAgent
{
    public class AgentEnvelopeTests
    {
        private static AgentOperationResult Envelope() => new AgentOperationResult
        {
            OperationId = "commands.search",
            Succeeded = true,
            DurationMs = 42,
            ExceptionData = new[] { new AgentDataEntry("slide", "3") },
            CommandSearchMatches = new[] { new CommandSearchMatchDto { RegistrationName = "InsertSlide", Enabled = true, MatchScore = 10060 } },
            Snapshot = new EditorSnapshotDto
            {
                ContractVersion = AuthoringAgentContractVersion.Current,
                ProjectGuid = new Guid("0b5a3c1e-6f62-4d55-8a4e-2f1d9c7b0a11"),
                SelectedSlideIds = new[] { Guid.Empty },
                RuntimeIdentity = new AgentRuntimeIdentityDto { ProcessId = 4242, RuntimeVersion = "4.8" },
            },
            PreviewSnapshot = new PreviewSnapshotDto { PreviewPlayerReady = true, AbsoluteSlideId = "6B1" },
        };

        [Fact]
        public void EnvelopeRoundTripsThroughTheAgentResolver()
        {
            var options = StorylineAgentMessagePackAppResolver.CreateOptions();

            var back = MessagePackSerializer.Deserialize<AgentOperationResult>(MessagePackSerializer.Serialize(Envelope(), options), options);

            Assert.Equal("commands.search", back.OperationId);
            Assert.Equal(42, back.DurationMs);
            Assert.Equal("3", back.ExceptionData[0].Value);
            Assert.Equal(10060, back.CommandSearchMatches[0].MatchScore);
            Assert.Equal("0.2", back.Snapshot.ContractVersion);
            Assert.Equal(new Guid("0b5a3c1e-6f62-4d55-8a4e-2f1d9c7b0a11"), back.Snapshot.ProjectGuid);
            Assert.Equal(4242, back.Snapshot.RuntimeIdentity.ProcessId);
            Assert.True(back.PreviewSnapshot.PreviewPlayerReady);
            Assert.Equal("6B1", back.PreviewSnapshot.AbsoluteSlideId);
            Assert.Null(back.GallerySnapshot);
        }

        [Fact]
        public void GeneratedAndStandardFormattersWriteTheSameKeys()
        {
            // The pipe transport reads with the standard options; what the generated resolver
            // writes must read back there and the other way round.
            var generated = StorylineAgentMessagePackAppResolver.CreateOptions();
            var standard = AuthoringAgentMessagePackDefaults.SerializerOptions;

            var viaStandard = MessagePackSerializer.Deserialize<AgentOperationResult>(MessagePackSerializer.Serialize(Envelope(), generated), standard);
            var viaGenerated = MessagePackSerializer.Deserialize<AgentOperationResult>(MessagePackSerializer.Serialize(Envelope(), standard), generated);

            Assert.Equal("6B1", viaStandard.PreviewSnapshot.AbsoluteSlideId);
            Assert.Equal(4242, viaStandard.Snapshot.RuntimeIdentity.ProcessId);
            Assert.Equal("InsertSlide", viaGenerated.CommandSearchMatches[0].RegistrationName);
            Assert.Equal("slide", viaGenerated.ExceptionData[0].Key);
        }

        [Fact]
        public void NotAvailableFailsWithACodeOutsideTheClosedSet()
        {
            var result = AgentOperationResult.NotAvailable("preview.snapshot");

            Assert.False(result.Succeeded);
            Assert.Equal("feature_unavailable", result.FailureCode);
            Assert.False(AuthoringAgentFailureCode.IsKnown(result.FailureCode));
            Assert.True(AuthoringAgentFailureCode.IsKnown(AuthoringAgentFailureCode.PipeBusy));
            Assert.False(AuthoringAgentFailureCode.IsKnown(null));
        }
    }
}
