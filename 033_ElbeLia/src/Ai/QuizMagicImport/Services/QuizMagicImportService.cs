/*
 * Returns a fixed set of quiz blocks as an import result after a cancellable three-second wait.
 * The blocks come from a JSON literal that is parsed once, under a static lock, into a cache
 * shared by every instance of the service. During that parse each blockData object goes through
 * QuizMagicImportBlockDataJsonConverter, which picks its multiple-choice, fill-in-the-blank or
 * matching class. Each ImportAsync call hands out a new list over the cached items, wrapped in a
 * QuizMagicImportResponse. No setup call is needed: the first import triggers the parse, and a
 * failed parse leaves the cache empty so that the next call tries again.
 */
using System;
using System.Linq;
using ElbeLia.Ai.QuizMagicImport.Models;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.Ai.QuizMagicImport.Services
{
    /// <summary>
    /// Instances differ only in the connection they hold. The block cache and its lock are static,
    /// so every instance returns the same cached items. Once a parse has succeeded, the JSON is not
    /// parsed again however many instances are created.
    /// </summary>
    internal sealed class QuizMagicImportService : IQuizMagicImportService
    {
        /// <summary>
        /// Monitor object for the cache. It is private and used only by GetOrLoadPrototypeBlocks,
        /// so code outside this class cannot take the same lock and stall the first load. It guards
        /// the null check and the assignment of prototypeBlocks as one step.
        /// </summary>
        private static readonly object PrototypeLock = new();

        /// <summary>
        /// Null until the first parse succeeds, then the parsed list for as long as the type stays
        /// loaded; nothing here replaces or clears it afterwards. It is read and written only
        /// inside the lock. Because it is static, all service instances share it. Because callers
        /// get copies of the list rather than this reference, they cannot add or remove cached
        /// entries through a response.
        /// </summary>
        private static IReadOnlyList<QuizMagicImportBlockItem>? prototypeBlocks;

        private readonly Zaldaren.ThreeSixty.Model.IAiConnect aiConnect;

        /// <summary>
        /// Stores the given connection in a readonly field and does nothing else. Creating an
        /// instance never touches the cache, so the JSON parse waits until the first import.
        /// </summary>
        public QuizMagicImportService(Zaldaren.ThreeSixty.Model.IAiConnect aiConnect)
        {
            this.aiConnect = aiConnect;
        }

        /// <summary>
        /// The result comes from two steps in order: first the 3000 ms Task.Delay, then the
        /// snapshot of the cached blocks. If the token is cancelled during the wait, Task.Delay
        /// ends in a TaskCanceledException and the returned task is cancelled before any parsing or
        /// copying happens. A token that is already cancelled ends the task at once. On success the
        /// caller receives a new response object every time, for example 14 blocks in the order
        /// they appear in the JSON literal.
        /// </summary>
        public async Task<QuizMagicImportResponse> ImportAsync(string sourceText, CancellationToken cancellationToken)
        {
            _ = aiConnect;

            // Simulated delay to keep UI behavior prototype-like.
            await Task.Delay(TimeSpan.FromMilliseconds(3000), cancellationToken)
                .ConfigureAwait(false);

            // Parse errors surface here, after the delay. On the first call a bad literal makes
            // GetPrototypeBlocksSnapshot throw a Newtonsoft exception such as
            // JsonSerializationException, or an InvalidOperationException, which faults the
            // returned task instead of producing an empty response. Because the awaited delay used
            // ConfigureAwait(false), this line may run on a thread-pool thread rather than in the
            // caller's context, so the lock may be taken there.
            return new QuizMagicImportResponse(GetPrototypeBlocksSnapshot());
        }

        /// <summary>
        /// Gives each caller its own list: the cached list is loaded or reused and then copied, so
        /// the response never exposes the shared reference. The copy is shallow, so the block items
        /// and their BlockData objects are the same instances in every response. Their properties
        /// have public setters, so a change made through one response shows up in later ones.
        /// </summary>
        private static IReadOnlyList<QuizMagicImportBlockItem> GetPrototypeBlocksSnapshot()
        {
            // The lock is taken inside this call, and on the first successful call the JSON is
            // parsed here. Later calls only take the lock, find the cache set and return it.
            var blocks = GetOrLoadPrototypeBlocks();
            // ToList runs after the lock is released, which works because the cached list is not
            // changed once assigned. It copies references in order: the 14 cached items become a
            // new 14-element List whose element 0 is the same heart-rate multiple-choice item as
            // in the cache.
            return blocks.ToList();
        }

        /// <summary>
        /// Builds the cache lazily. It returns the stored list if there is one; otherwise it parses
        /// the embedded JSON, stores the result and returns it. It returns the cached reference
        /// itself, and its only caller copies that reference before it leaves the class.
        /// </summary>
        private static IReadOnlyList<QuizMagicImportBlockItem> GetOrLoadPrototypeBlocks()
        {
            // The null check and the assignment happen inside one lock, so two first calls
            // arriving together cannot both parse and overwrite each other's list. Otherwise
            // earlier responses could hold items from a different parse than later ones. The lock
            // is released when the block exits, including when the parse throws.
            lock (PrototypeLock)
            {
                // A set field means an earlier call parsed successfully. A null field means that
                // no call has run yet or that every earlier parse threw, and in both cases this
                // call parses again.
                if (prototypeBlocks is not null)
                {
                    // Fast path for every call after the first successful one: there is no
                    // parsing, only the lock and this reference.
                    return prototypeBlocks;
                }

                // Fourteen blocks in a raw string literal, so the JSON's double quotes need no
                // escaping, and the compiler strips the whitespace that comes before the closing
                // delimiter from every line. There are nine multiple-choice, three
                // fill-in-the-blank and two matching blocks. Multiple-choice entries may flag more
                // than one answer correct: the fourth block marks 3 of its 5 answers and the sixth
                // marks 4 of its 6. Every block has empty feedback and explanation strings and the
                // feedbackType CORRECT_INCORRECT. In both matching blocks the match at position i
                // has choiceIndex i, which pairs choices[i] with its value.
                const string json =
                    """
                    [
                        {
                            "blockData": {
                                "type": "multiple-choice",
                                "question": "You have 2 minutes before a difficult conversation and you notice your heart rate rising. Which action is MOST likely to reduce physiological arousal quickly?",
                                "answers": [
                                    {
                                        "title": "Take several slow breaths, making your exhale longer than your inhale.",
                                        "correct": true,
                                        "explanation": ""
                                    },
                                    {
                                        "title": "Open your inbox and clear a few emails to feel productive.",
                                        "correct": false,
                                        "explanation": ""
                                    },
                                    {
                                        "title": "Drink a large coffee to “power through.”",
                                        "correct": false,
                                        "explanation": ""
                                    },
                                    {
                                        "title": "Mentally rehearse everything that could go wrong so you’ll be prepared.",
                                        "correct": false,
                                        "explanation": ""
                                    }
                                ],
                                "feedback": "",
                                "feedbackType": "CORRECT_INCORRECT",
                                "feedbackCorrect": "Correct. Slow, regulated breathing can reduce short-term physiological arousal and support calm focus.",
                                "feedbackIncorrect": "Not quite. Actions like adding caffeine, multitasking, or rumination tend to maintain or increase arousal rather than downshift it."
                            },
                            "blockType": "knowledgeCheck"
                        },
                        {
                            "blockData": {
                                "type": "fill-in-the-blank",
                                "feedback": "",
                                "feedbackType": "CORRECT_INCORRECT",
                                "feedbackCorrect": "Correct. A longer exhale can help cue the body’s relaxation response.",
                                "feedbackIncorrect": "Not quite. The intended word is the part of the breath where air leaves your lungs.",
                                "question": "To quickly downshift stress, try slow breathing with a longer _______ than your inhale.",
                                "acceptableAnswers": [
                                    "exhale",
                                    "out-breath",
                                    "outbreath",
                                    "expiration"
                                ]
                            },
                            "blockType": "knowledgeCheckFillInTheBlank"
                        },
                        {
                            "blockData": {
                                "type": "multiple-choice",
                                "question": "Which statement best reflects how mindfulness is commonly defined in evidence-based practice?",
                                "answers": [
                                    {
                                        "title": "Mindfulness is about emptying your mind and stopping thoughts.",
                                        "correct": false,
                                        "explanation": ""
                                    },
                                    {
                                        "title": "Mindfulness is training attention and an accepting, non-judgmental stance toward experience.",
                                        "correct": true,
                                        "explanation": ""
                                    },
                                    {
                                        "title": "Mindfulness works only if you meditate for at least an hour a day.",
                                        "correct": false,
                                        "explanation": ""
                                    },
                                    {
                                        "title": "Mindfulness is mainly a personality trait; it cannot be trained.",
                                        "correct": false,
                                        "explanation": ""
                                    }
                                ],
                                "feedback": "",
                                "feedbackType": "CORRECT_INCORRECT",
                                "feedbackCorrect": "Correct. In evidence-based programs, mindfulness typically includes attention (noticing) and acceptance (how you relate to what you notice).",
                                "feedbackIncorrect": "Not quite. Evidence-based mindfulness is not about “no thoughts,” and it can be trained with practice."
                            },
                            "blockType": "knowledgeCheck"
                        },
                        {
                            "blockData": {
                                "type": "multiple-choice",
                                "question": "Select ALL statements that are consistent with the evidence on mindfulness-based approaches in working adults.",
                                "answers": [
                                    {
                                        "title": "Mindfulness practice can be brief and still be beneficial when done consistently.",
                                        "correct": true,
                                        "explanation": ""
                                    },
                                    {
                                        "title": "Mindfulness is primarily about suppressing stress and negative emotions.",
                                        "correct": false,
                                        "explanation": ""
                                    },
                                    {
                                        "title": "Mindfulness-based interventions in the workplace have been studied in randomized controlled trials.",
                                        "correct": true,
                                        "explanation": ""
                                    },
                                    {
                                        "title": "Mindfulness requires a specific religious belief to work.",
                                        "correct": false,
                                        "explanation": ""
                                    },
                                    {
                                        "title": "Mindfulness commonly trains noticing thoughts/feelings without immediately reacting to them.",
                                        "correct": true,
                                        "explanation": ""
                                    }
                                ],
                                "feedback": "",
                                "feedbackType": "CORRECT_INCORRECT",
                                "feedbackCorrect": "Correct. Mindfulness is a trainable skill; workplace RCTs exist; and many practices emphasize noticing without immediate reaction.",
                                "feedbackIncorrect": "Partially correct. Review the items you selected: evidence supports brief consistent practice, the existence of workplace RCTs, and noticing without immediate reaction. Mindfulness is not about suppression and does not require a religious belief."
                            },
                            "blockType": "knowledgeCheck"
                        },
                        {
                            "blockData": {
                                "type": "multiple-choice",
                                "question": "In workplace research, a “microbreak” is usually defined as:",
                                "answers": [
                                    {
                                        "title": "A vacation of at least one full day away from work.",
                                        "correct": false,
                                        "explanation": ""
                                    },
                                    {
                                        "title": "A short break (typically 10 minutes or less) taken between work tasks.",
                                        "correct": true,
                                        "explanation": ""
                                    },
                                    {
                                        "title": "Switching to a different work task without stopping.",
                                        "correct": false,
                                        "explanation": ""
                                    },
                                    {
                                        "title": "A break taken only when you finish all your work for the day.",
                                        "correct": false,
                                        "explanation": ""
                                    }
                                ],
                                "feedback": "",
                                "feedbackType": "CORRECT_INCORRECT",
                                "feedbackCorrect": "Correct. Microbreaks are short breaks taken between tasks (often 10 minutes or less).",
                                "feedbackIncorrect": "Not quite. Microbreaks are short breaks between tasks, not vacations or task-switching."
                            },
                            "blockType": "knowledgeCheck"
                        },
                        {
                            "blockData": {
                                "type": "multiple-choice",
                                "question": "Which microbreak activities are MOST likely to support recovery (reduce fatigue / restore energy) between tasks? Select all that apply.",
                                "answers": [
                                    {
                                        "title": "Stand up and stretch for 1–2 minutes.",
                                        "correct": true,
                                        "explanation": ""
                                    },
                                    {
                                        "title": "Take a brief walk (e.g., down the hall or around the office).",
                                        "correct": true,
                                        "explanation": ""
                                    },
                                    {
                                        "title": "Do 1–2 minutes of slow breathing.",
                                        "correct": true,
                                        "explanation": ""
                                    },
                                    {
                                        "title": "Start another “quick task” so you don’t lose momentum.",
                                        "correct": false,
                                        "explanation": ""
                                    },
                                    {
                                        "title": "Check work email “just in case.”",
                                        "correct": false,
                                        "explanation": ""
                                    },
                                    {
                                        "title": "Look away from your screen and focus on something at a distance for 20–30 seconds.",
                                        "correct": true,
                                        "explanation": ""
                                    }
                                ],
                                "feedback": "",
                                "feedbackType": "CORRECT_INCORRECT",
                                "feedbackCorrect": "Correct. Brief physical movement, breathing, and visual rest are common recovery microbreak activities.",
                                "feedbackIncorrect": "Partially correct. Recovery breaks usually involve pausing work demands rather than adding more work (like more tasks or checking email)."
                            },
                            "blockType": "knowledgeCheck"
                        },
                        {
                            "blockData": {
                                "type": "multiple-choice",
                                "question": "Which outcome has the strongest evidence from microbreak research?",
                                "answers": [
                                    {
                                        "title": "Microbreaks reliably increase overall job performance across all task types.",
                                        "correct": false,
                                        "explanation": ""
                                    },
                                    {
                                        "title": "Microbreaks have small but significant benefits for well-being (higher vigor and lower fatigue).",
                                        "correct": true,
                                        "explanation": ""
                                    },
                                    {
                                        "title": "Microbreaks work only if they are at least 30 minutes long.",
                                        "correct": false,
                                        "explanation": ""
                                    },
                                    {
                                        "title": "Microbreaks are harmful because they interrupt concentration and always reduce performance.",
                                        "correct": false,
                                        "explanation": ""
                                    }
                                ],
                                "feedback": "",
                                "feedbackType": "CORRECT_INCORRECT",
                                "feedbackCorrect": "Correct. Evidence shows small but significant effects on vigor and fatigue; performance effects are less consistent.",
                                "feedbackIncorrect": "Not quite. Microbreaks show more consistent benefits for well-being than for overall performance across tasks."
                            },
                            "blockType": "knowledgeCheck"
                        },
                        {
                            "blockData": {
                                "type": "multiple-choice",
                                "question": "Which option is the BEST example of cognitive reframing during a stressful workday?",
                                "answers": [
                                    {
                                        "title": "“This project is doomed. There’s no point trying.”",
                                        "correct": false,
                                        "explanation": ""
                                    },
                                    {
                                        "title": "“I’m noticing I’m thinking ‘I’ll get fired.’ What evidence do I have, and what’s a more balanced interpretation?”",
                                        "correct": true,
                                        "explanation": ""
                                    },
                                    {
                                        "title": "“I’ll ignore the deadline and hope it goes away.”",
                                        "correct": false,
                                        "explanation": ""
                                    },
                                    {
                                        "title": "“I need to work nonstop without breaks to prove my worth.”",
                                        "correct": false,
                                        "explanation": ""
                                    }
                                ],
                                "feedback": "",
                                "feedbackType": "CORRECT_INCORRECT",
                                "feedbackCorrect": "Correct. Reframing involves noticing an automatic thought, checking it against evidence, and generating a more balanced alternative.",
                                "feedbackIncorrect": "Not quite. Reframing is not catastrophizing, avoidance, or overworking; it is a structured way to evaluate and adjust unhelpful thinking."
                            },
                            "blockType": "knowledgeCheck"
                        },
                        {
                            "blockData": {
                                "type": "fill-in-the-blank",
                                "feedback": "",
                                "feedbackType": "CORRECT_INCORRECT",
                                "feedbackCorrect": "Correct. Automatic thoughts (and related beliefs/interpretations) can increase stress, especially when they are extreme or inaccurate.",
                                "feedbackIncorrect": "Not quite. The intended answer is a mental statement or interpretation that pops up quickly in response to a situation.",
                                "question": "In cognitive-behavioral terms, an automatic _______ can amplify stress. Noticing and testing it can help reduce emotional intensity.",
                                "acceptableAnswers": [
                                    "thought",
                                    "thoughts",
                                    "belief",
                                    "beliefs",
                                    "interpretation"
                                ]
                            },
                            "blockType": "knowledgeCheckFillInTheBlank"
                        },
                        {
                            "blockData": {
                                "type": "matching",
                                "question": "Match each strategy to what it primarily targets.",
                                "feedback": "",
                                "feedbackType": "CORRECT_INCORRECT",
                                "feedbackCorrect": "Correct. Different strategies work through different pathways (physiology, attention, thinking patterns, or the work situation itself).",
                                "feedbackIncorrect": "Not quite. Review what each strategy mainly changes: body state, attention, thinking patterns, recovery, or the work situation.",
                                "choices": [
                                    "Slow-paced breathing (longer exhale)",
                                    "Cognitive reframing",
                                    "Microbreak",
                                    "Mindfulness practice",
                                    "Problem-solving / clarifying priorities"
                                ],
                                "matches": [
                                    {
                                        "choiceIndex": 0,
                                        "value": "Body (physiological arousal)"
                                    },
                                    {
                                        "choiceIndex": 1,
                                        "value": "Thoughts / interpretation"
                                    },
                                    {
                                        "choiceIndex": 2,
                                        "value": "Recovery from accumulated strain between tasks"
                                    },
                                    {
                                        "choiceIndex": 3,
                                        "value": "Attention and awareness (notice + acceptance)"
                                    },
                                    {
                                        "choiceIndex": 4,
                                        "value": "Work situation (reduce the stressor)"
                                    }
                                ]
                            },
                            "blockType": "knowledgeCheckMatching"
                        },
                        {
                            "blockData": {
                                "type": "multiple-choice",
                                "question": "Problem-focused coping is usually the best first move when:",
                                "answers": [
                                    {
                                        "title": "The situation is changeable (e.g., you can clarify priorities, renegotiate scope, or remove obstacles).",
                                        "correct": true,
                                        "explanation": ""
                                    },
                                    {
                                        "title": "Nothing about the situation can be changed, and you have no control or influence.",
                                        "correct": false,
                                        "explanation": ""
                                    },
                                    {
                                        "title": "You want to avoid thinking about the issue completely.",
                                        "correct": false,
                                        "explanation": ""
                                    },
                                    {
                                        "title": "You want to increase your workload to feel more in control.",
                                        "correct": false,
                                        "explanation": ""
                                    }
                                ],
                                "feedback": "",
                                "feedbackType": "CORRECT_INCORRECT",
                                "feedbackCorrect": "Correct. Problem-focused actions are most effective when you can change the stressor or reduce demands at the source.",
                                "feedbackIncorrect": "Not quite. When something is changeable, problem-focused coping (clarify, plan, renegotiate) is typically the most direct approach."
                            },
                            "blockType": "knowledgeCheck"
                        },
                        {
                            "blockData": {
                                "type": "multiple-choice",
                                "question": "According to occupational health guidance, what is generally the MOST direct way to reduce job stress?",
                                "answers": [
                                    {
                                        "title": "Offer only individual resilience training and avoid changing work conditions.",
                                        "correct": false,
                                        "explanation": ""
                                    },
                                    {
                                        "title": "Prioritize organizational changes that reduce or remove stressors (e.g., workload, role clarity, control), and combine with individual skills training.",
                                        "correct": true,
                                        "explanation": ""
                                    },
                                    {
                                        "title": "Encourage employees to work longer hours to build stamina.",
                                        "correct": false,
                                        "explanation": ""
                                    },
                                    {
                                        "title": "Treat job stress as a personal issue and discourage manager involvement.",
                                        "correct": false,
                                        "explanation": ""
                                    }
                                ],
                                "feedback": "",
                                "feedbackType": "CORRECT_INCORRECT",
                                "feedbackCorrect": "Correct. Reducing stress at the source typically requires improving working conditions, supported by skill-building for individuals.",
                                "feedbackIncorrect": "Not quite. Guidance typically prioritizes reducing stressors in the work environment, not only training individuals to tolerate them."
                            },
                            "blockType": "knowledgeCheck"
                        },
                        {
                            "blockData": {
                                "type": "matching",
                                "question": "Match each situation to the best first strategy.",
                                "feedback": "",
                                "feedbackType": "CORRECT_INCORRECT",
                                "feedbackCorrect": "Correct. Choose a strategy that fits the problem: body activation, thinking patterns, recovery needs, attention reset, or a changeable work issue.",
                                "feedbackIncorrect": "Not quite. Re-check what the situation calls for: calming the body, changing thoughts, taking a recovery break, resetting attention, or addressing a changeable stressor.",
                                "choices": [
                                    "You’re about to start a tense meeting and feel your body revving up.",
                                    "An ambiguous message triggers “I’m in trouble” thoughts.",
                                    "You have too many tasks and unclear priorities.",
                                    "You’ve been focused on one task for 60–90 minutes and feel drained.",
                                    "You keep getting pulled into reactivity during the day."
                                ],
                                "matches": [
                                    {
                                        "choiceIndex": 0,
                                        "value": "Slow-paced breathing (longer exhale) for 1–2 minutes"
                                    },
                                    {
                                        "choiceIndex": 1,
                                        "value": "Cognitive reframing (notice, check evidence, choose balanced thought)"
                                    },
                                    {
                                        "choiceIndex": 2,
                                        "value": "Problem-solving: clarify priorities/scope with manager or stakeholder"
                                    },
                                    {
                                        "choiceIndex": 3,
                                        "value": "Microbreak (brief movement or rest) between tasks"
                                    },
                                    {
                                        "choiceIndex": 4,
                                        "value": "Brief mindfulness practice (notice + acceptance) to reset attention"
                                    }
                                ]
                            },
                            "blockType": "knowledgeCheckMatching"
                        },
                        {
                            "blockData": {
                                "type": "fill-in-the-blank",
                                "feedback": "",
                                "feedbackType": "CORRECT_INCORRECT",
                                "feedbackCorrect": "Correct. Research uses the term microbreak for brief breaks between tasks.",
                                "feedbackIncorrect": "Not quite. The intended term is “microbreak” (a very short break between tasks).",
                                "question": "A short break (typically 10 minutes or less) taken between tasks is often called a ________.",
                                "acceptableAnswers": [
                                    "microbreak",
                                    "micro-break",
                                    "micro break"
                                ]
                            },
                            "blockType": "knowledgeCheckFillInTheBlank"
                        }
                    ]
                    """;

                // Default JsonConvert settings are enough because the BlockData property carries
                // its own converter attribute, so each blockData object is routed by its "type"
                // value. For example, the first entry's "multiple-choice" becomes a
                // QuizMagicImportMultipleChoiceBlockData with four answers, while "blockType" is
                // copied as plain text. An unknown type anywhere in the literal throws
                // JsonSerializationException and aborts the whole list. The null-coalescing throw
                // runs before the assignment, so on failure the field stays null and the next call
                // parses again instead of caching a null.
                prototypeBlocks = JsonConvert.DeserializeObject<List<QuizMagicImportBlockItem>>(json)
                    ?? throw new InvalidOperationException("QuizMagicImport prototype JSON deserialized to null.");

                // Returns the reference it just stored, so the first caller starts from the same
                // cached list that every later caller gets before copying.
                return prototypeBlocks;
            }
        }
    }
}
