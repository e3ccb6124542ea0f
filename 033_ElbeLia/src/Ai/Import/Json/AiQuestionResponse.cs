/*
 * Holds a question list, which the constructor makes non-null but empty.
 */
using System.Collections.Generic;

namespace ElbeLia.Ai.Import.Json
{
	internal sealed class AiQuestionResponse
	{
		public List<AiQuestionData> Data
		{ get; set; }

		public AiQuestionResponse()
		{
			this.Data = new List<AiQuestionData>();
		}
	}
}
