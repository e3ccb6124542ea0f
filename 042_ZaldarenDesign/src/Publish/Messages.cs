/*
 * Two message types, one for publishing to review and one for a successful stacks fetch, each
 * carrying a dictionary from string keys to an int and two strings.
 */
using System.Collections.Generic;

namespace Zaldaren.Design.Publish;

public class Messages
{
    public class PublishedToReview
    {
        public Dictionary<string, (int, string, string)> LanguageData
        {
            get; set;
        }
    }

    public class GetStacksSuccess
    {
        public Dictionary<string, (int, string, string)> LanguageData
        {
            get; set;
        }
    }
}
