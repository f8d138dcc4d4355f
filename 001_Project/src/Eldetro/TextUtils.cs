/*
 * Converts strings to and from a backslash-escaped form and expands ${name} placeholders. Each
 * routine keeps p at the start of the text not yet copied, and appends whole runs of plain
 * characters with one Substring call whenever it meets a special character, plus once more at the
 * end.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Eldetro
{
	public class TextUtils
	{	
		public static string Escaped(string s)
		{
			var result = new StringBuilder();
			int p = 0;
			for(int i = 0; i != s.Length; ++i)
				switch(s[i])
				{
					// E.g. a tab becomes the two characters backslash and t; all other characters
					// pass through unchanged.
					case '\r':
						result.Append(s.Substring(p, i - p));					
						result.Append("\\r"); // Carriage return
						p = i + 1;
						break;
					case '\n':
						result.Append(s.Substring(p, i - p));					
						result.Append("\\n"); // Line Feed
						p = i + 1;
						break;
					case '\t':
						result.Append(s.Substring(p, i - p));					
						result.Append("\\t"); // Tab
						p = i + 1;
						break;
					case '\'':
						result.Append(s.Substring(p, i - p));					
						result.Append("\\\'"); // Single-quote
						p = i + 1;
						break;
					case '"':
						result.Append(s.Substring(p, i - p));					
						result.Append("\\\""); // Double-quote
						p = i + 1;
						break;
					case '\\':
						result.Append(s.Substring(p, i - p));					
						result.Append("\\\\"); // Backslash
						p = i + 1;
						break;
				}			
			
			result.Append(s.Substring(p));
			return result.ToString();
		}
		
		public static string Unescaped(string s)
		{
			var result = new StringBuilder();
			int p = 0;
			for(int i = 0; i != s.Length; ++i)
				if(s[i] == '\\')
				{
					result.Append(s.Substring(p, i - p));
					
					// A backslash as the last character makes this index run past the end and
					// throw; a doubled backslash reaches the default branch and yields one
					// backslash.
					char c = s[++i];
					switch(c)
					{
						case 'r': result.Append('\r'); break;                 
						case 'n': result.Append('\n'); break;            
						case 't': result.Append('\t'); break;                     
                            
						case '\'': result.Append('\''); break;           
						case '"': result.Append('\"'); break;                                 
  						default: result.Append('\\'); break;
					}					
				
					p = i + 1;
				}			

			result.Append(s.Substring(p));
			return result.ToString();
		}
		
		
		public static string FilledPlaceholders(string s, Dictionary<string, string> contents, Func<string, string> alternative)
		{
			var result = new StringBuilder();
			filledPlaceholders(s, contents, alternative, result);
			return result.ToString();
		}
		
		/// <summary>
		/// Writes into one shared builder so that nested expansions append in place; the text
		/// substituted for a placeholder is scanned again, so a value that refers back to its own
		/// name recurses without end.
		/// </summary>
		static void filledPlaceholders(string s, Dictionary<string, string> contents, Func<string, string> alternative, StringBuilder result)
		{
			int p = 0;
			for(int i = 0; i != s.Length; )
			{
				// find next placeholder start
				bool found = false;
				// Leaves i on the "$" of "${", or on the last index when none remains.
				for(; i + 1 < s.Length; ++i)
					if(s[i] == '$' && s[i + 1] == '{')
					{	
						found = true;
						break;
					}
				if(!(found))
					break;
								
				result.Append(s.Substring(p, i - p));
				p = i;
				
				// find next end or end-of-string
				while(i != s.Length && s[i++] != '}');
				if(s[i - 1] != '}')
					break; // unclosed placeholder is kept as plain text
				
				// For "x${ab}y", p is 1 and i is 6 after the closing brace, giving length 2 and
				// the name "ab".
				string name = s.Substring(p + 2, i - p - 3); // name of placeholder between "${" and "}"
				string placeholderContent;
				// Unknown names go to alternative when one is given; without it the placeholder is
				// dropped and nothing is written.
				if(contents.TryGetValue(name, out placeholderContent))
					filledPlaceholders(placeholderContent, contents, alternative, result);
				else if(alternative != null)
					filledPlaceholders(alternative(name), contents, alternative, result);
				
				p = i;
			}		
			
			result.Append(s.Substring(p));
		}
	}
}
