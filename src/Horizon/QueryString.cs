/*
 * Converts between URL query strings and Hashtables, unescaping keys and values on parse and
 * escaping each one on output.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;
using System.Collections.Generic;

namespace Horizon
{
	public static class QueryString
	{
		public static Hashtable Parse(string query)
		{
			var ret = new Hashtable();

			// Everything up to the first '?' is dropped, so either a whole URL or a bare query can
			// be passed.
			int index = query.IndexOf('?');
			if (index >= 0)
				query = query.Substring(index + 1);

			foreach (string element in query.Split(new [] { '&' }, StringSplitOptions.RemoveEmptyEntries)) {
				string[] p = element.Split('=');
				string key = WWW.UnEscapeURL(p[0]);
				// A key with no '=' maps to an empty string, and an element with more than one '='
				// is skipped, so "a=1&b&c=x=y" yields a="1" and b="". A repeated key keeps its
				// last value.
				if (p.Length == 1) {
					ret[key] = String.Empty;
				}
				else if (p.Length == 2) {
					ret[key] = WWW.UnEscapeURL(p[1]);
				}
			}
			return ret;
		}

		public static string Stringify(Hashtable data)
		{
			var sb = new StringBuilder(2048);
			bool first = true;
			foreach (DictionaryEntry entry in data) {
				string element = EncodeElement(entry.Key.ToString(), entry.Value.ToString());
				if (!first) sb.Append('&');
				first = false;
				sb.Append(element);
			}
			return sb.ToString();
		}

		public static string StringifySorted(Hashtable data)
		{
			var sb = new StringBuilder(2048);
			bool first = true;

			var keys = new List<string>(data.Keys.Count);
			foreach (var i in data.Keys) {
				keys.Add(i.ToString());
			}
			// Sorting gives the same string for the same contents, which Stringify cannot promise
			// because it follows Hashtable order.
			keys.Sort();

			foreach (string key in keys) {
				string value = data[key].ToString();
				string element = EncodeElement(key, value);
				if (!first) sb.Append('&');
				first = false;
				sb.Append(element);
			}
			return sb.ToString();
		}

		private static string EncodeElement(string key, string val)
		{
			return WWW.EscapeURL(key) + "=" + WWW.EscapeURL(val);
		}
	}
}
