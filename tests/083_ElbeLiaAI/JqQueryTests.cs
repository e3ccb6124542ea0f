using System.Threading;
using System.Threading.Tasks;
using ElbeLia.AI.Chat.Tools.JQ;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Serilog;
using Xunit;

namespace Zaldaren.Tests.AI
{
    /// <summary>
    /// The jq queries that the assistant's JSON tools run over the project model, through the engine the
    /// tools use (libjq, Debian's libjq1, copied beside the tests as libjq-1.dll).
    /// </summary>
    public sealed class JqQueryTests
    {
        private const string ProjectModelJson =
            "{\"slides\":[" +
            "{\"id\":\"6Xk1\",\"title\":\"Welcome\",\"shapes\":[{\"id\":\"5a\",\"name\":\"Title 1\"}]}," +
            "{\"id\":\"6Xk2\",\"title\":\"Quiz\",\"shapes\":[{\"id\":\"5b\",\"name\":\"Question\"},{\"id\":\"5c\",\"name\":\"Submit\"}]}]}";

        private static readonly ILogger Logger = new LoggerConfiguration().CreateLogger();

        [Fact]
        public async Task QueryOverTheProjectModelGivesEachMatchOnItsOwnLine()
        {
            var (result, error) = await JqQueryRunner.ExecuteAsync(
                new JqEngine(Logger),
                Logger,
                JqQueryRunner.BuildStandardQueryHeader(".slides[] | select((.shapes | length) > 1) | .shapes[].id"),
                ProjectModelJson,
                CancellationToken.None);

            Assert.Null(error);
            Assert.Equal("\"5b\"\n\"5c\"", result);
        }

        [Fact]
        public async Task BadQueriesAndRuntimeErrorsComeBackAsFailuresForTheAssistant()
        {
            var engine = new JqEngine(Logger);

            var (result, error) = await JqQueryRunner.ExecuteAsync(engine, Logger, ".slides[", ProjectModelJson, CancellationToken.None);
            Assert.Null(result);
            Assert.False(error.IsSuccessful);

            (result, error) = await JqQueryRunner.ExecuteAsync(engine, Logger, ".slides[0].title + 1", ProjectModelJson, CancellationToken.None);
            Assert.Null(result);
            Assert.Contains("cannot be added", error.ToolResponse.ToString());
        }

        // A query may raise an error whose value is not a string (here an object): the assistant gets that value
        // as compact JSON in the failure.
        [Fact]
        public async Task AnErrorRaisedWithAnObjectComesBackAsItsJson()
        {
            var (result, error) = await JqQueryRunner.ExecuteAsync(
                new JqEngine(Logger), Logger, "error({\"slide\": .slides[0].id})", ProjectModelJson, CancellationToken.None);

            Assert.Null(result);
            Assert.Contains("{\"slide\":\"6Xk1\"}", error.ToolResponse.ToString());
        }
    }
}
