/*
 * Holds a word list loaded by Init, then tests or masks text against it, matching
 * case-insensitively anywhere inside the text.
 */
using System;
using System.Collections.Generic;

namespace Horizon
{
	public static class ProfanityFilter
	{
		private static List<string> _naughtyList = new List<string>();

		public static void Init(string words)
		{
			// Each non-empty line becomes one entry, and repeated Init calls add to the list
			// rather than replace it.
			foreach (string word in words.Split(new []{'\n', '\r'}, StringSplitOptions.RemoveEmptyEntries))
				_naughtyList.Add(word);
		}

		public static bool IsOk(string text)
		{
			foreach (string word in _naughtyList) {
				// A phrase also fails the text when it appears with its spaces removed, so "a b"
				// matches "ab".
				string badWordWithoutSpaces = word.Replace(" ", "");
				if (text.IndexOf(word, StringComparison.InvariantCultureIgnoreCase) >= 0 || text.IndexOf(badWordWithoutSpaces, StringComparison.InvariantCultureIgnoreCase) >= 0)
					return false;
			}
			return true;
		}

		public static string Filter(string text)
		{
			string ret = text;
			foreach (string word in _naughtyList) {
				string stars = new String('*', word.Length);

				int index = 0;
				while ((index = ret.IndexOf(word, StringComparison.InvariantCultureIgnoreCase)) >= 0) {
					// Each match becomes as many asterisks as the word has characters, so the text
					// keeps its length.
					ret = ret.Substring(0, index) + stars + ret.Substring(index + stars.Length);
				}
			}
			return ret;
		}
	}
}
