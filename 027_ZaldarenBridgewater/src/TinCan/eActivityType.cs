/*
 * Lists eleven TinCan activity kinds, each tagged with an ActivityType attribute holding a short
 * name and a full identifier string whose final path segment repeats that short name.
 */
namespace Zaldaren.Bridgewater.TinCan
{
    public enum eActivityType
    {
        [ActivityType("course", "http://adlnet.gov/expapi/activities/course")]
        course,
        [ActivityType("module", "http://adlnet.gov/expapi/activities/module")]
        module,
        [ActivityType("meeting", "http://adlnet.gov/expapi/activities/meeting")]
        meeting,
        [ActivityType("media", "http://adlnet.gov/expapi/activities/media")]
        media,
        [ActivityType("performance", "http://adlnet.gov/expapi/activities/performance")]
        performance,
        [ActivityType("simulation", "http://adlnet.gov/expapi/activities/simulation")]
        simulation,
        [ActivityType("assessment", "http://adlnet.gov/expapi/activities/assessment")]
        assessment,
        [ActivityType("interaction", "http://adlnet.gov/expapi/activities/interaction")]
        interaction,
        [ActivityType("question", "http://adlnet.gov/expapi/activities/question")]
        question,
        [ActivityType("objective", "http://adlnet.gov/expapi/activities/objective")]
        objective,
        /// <summary>
        /// C# identifiers cannot contain a dot, so the member is cmiinteraction while the attribute
        /// keeps cmi.interaction.
        /// </summary>
        [ActivityType("cmi.interaction", "http://adlnet.gov/expapi/activities/cmi.interaction")]
        cmiinteraction
    }
}
