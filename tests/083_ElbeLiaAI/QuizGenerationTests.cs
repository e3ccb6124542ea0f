using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using ElbeLia.AI.Chat;
using ElbeLia.AI.Chat.Tools;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Create;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;
using QuestionRequestTypes = ElbeLia.AI.Chat.Workflows.QuizWorkflow.QuestionRequestTypes;
using Xunit;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.AI;

namespace Zaldaren.Tests.AI
{
    /// <summary>
    /// Quiz questions written by the assistant's quiz workflow from the course's slides: the generator asks the
    /// model (here an AI service that answers from a script) for an analysis of the source, then for the questions
    /// of each distribution entry, and reads them back as questions of that entry. (Placing them on a question slide,
    /// QuestionService.Populate, sets the question's text, which needs WPF's text services that Mono lacks.)
    /// </summary>
    public sealed class QuizGenerationTests
    {
        [Fact]
        public void TheQuestionsTheModelWritesComeBackAsTheQuestionsOfTheirDistributionEntry()
        {
            var model = new QuizModel();
            var aiConnect = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IAiConnect>(model);
            var recorder = new TokenUsageRecorder(Serilog.Core.Logger.None);
            var generator = new QuizQuestionGenerator(
                new ChatClient(aiConnect, new SchemaGenerator(new ElbeLia.AI.Utils.TokenReplacer()), recorder), Serilog.Core.Logger.None, recorder);
            var distribution = new Distribution(QuestionRequestTypes.Multiple_choice, "1");
            var text = new QuizContext.ShapeContext("t1", "Text", "TextBox", "Plants make sugar from light.", null);
            var slide = new QuizContext.SlideContext("s1", "Photosynthesis", new QuizContext.LayerContext("b1", "Base", [text]), []);
            var source = new QuizContext([new QuizContext.SceneContext("c1", "Plants", [slide])]);

            var result = Task.Run(() => generator.GenerateAsync(source, [distribution], 1, null, null, null, CancellationToken.None)).Result;

            Assert.Equal("Biology", result.Analysis.CourseSubject);
            var question = Assert.IsType<MultipleChoiceQuestion>(Assert.Single(result.Questions[distribution]));
            Assert.Equal("What do plants make from light?", question.QuestionText);
            Assert.Equal(new[] { ("Sugar", true), ("Salt", false) }, question.TypedOptions.Select(choice => (choice.Text, choice.Correct)));
            // The question request carried the source and the analysis the model gave before.
            var request = model.Requests.Last();
            Assert.Contains(request, message => message.Content?.Contains("Plants make sugar from light.") == true);
            Assert.Contains(request, message => message.Role == ChatMessageRole.Assistant && message.Content == QuizModel.Analysis);
        }

        /// <summary>
        /// The AI service's structured completion: the source analysis, then one multiple choice question for the
        /// one entry the question schema requires.
        /// </summary>
        private sealed class QuizModel : IInterceptor
        {
            public const string Analysis =
                "{\"sourceLanguage\":\"English\",\"courseSubject\":\"Biology\",\"learningObjectives\":[\"Explain photosynthesis\"]," +
                "\"voiceProfile\":{\"persona\":\"Teacher\",\"perspective\":\"Third person\",\"learnerAddress\":\"You\",\"register\":\"Plain\",\"mannerisms\":[],\"avoid\":[]}," +
                "\"contentToAvoid\":[]}";

            public List<IList<ChatMessage>> Requests { get; } = [];

            public void Intercept(IInvocation invocation)
            {
                if (invocation.Method.Name != nameof(IAiConnect.CompleteChatAsync))
                {
                    throw new NotSupportedException(invocation.Method.Name);
                }

                var messages = (IList<ChatMessage>)invocation.Arguments[0];
                var format = ((ChatCompletionOptions)invocation.Arguments[1]).StructuredResponseFormat;
                Requests.Add(messages.ToList());
                var content = Analysis;
                if (format.Name != nameof(QuizSourceAnalysis))
                {
                    var entry = JsonNode.Parse(format.SchemaJson)!["required"]!.AsArray().Single()!.GetValue<string>();
                    content = "{\"" + entry + "\":[{\"$type\":\"Multiple_choice\",\"questionText\":\"What do plants make from light?\",\"questionTopic\":[\"Photosynthesis\"]," +
                              "\"typedOptions\":[{\"text\":\"Sugar\",\"correct\":true},{\"text\":\"Salt\",\"correct\":false}]}]}";
                }

                invocation.ReturnValue = Task.FromResult(new ChatCompletion
                {
                    Id = "completion-" + Requests.Count,
                    Choices =
                    [
                        new ChatChoice
                        {
                            Message = new ChatCompletionMessage { Role = ChatMessageRole.Assistant, Content = content },
                            FinishReason = ChatFinishReason.Stop,
                        },
                    ],
                });
            }
        }
    }
}
