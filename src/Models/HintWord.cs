/*
 * Plain data: a word, its grid positions and a character count.
 */
using System.Collections.Generic;

namespace Fillwords.Models
{
	public class HintWord
	{
		public string word;
		public List<IntVector2> positions;
		public int suggestedCharCount;
	}
}
