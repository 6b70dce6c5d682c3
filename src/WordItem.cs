/*
 * A word entry holds the word, its language, where it came from, and its meanings.
 */
using System;

namespace DictionaryReader
{
	/// <summary>
	/// 词典条目：一个单词，它的语言、出处和释义
	/// </summary>
	public class WordItem
	{
		public string Word { get; set; }

		public string From { get; set; }

		public string Language { get; set; }

		public string[] Explainations { get; set; }
	}
}
