// Stand-in, not this project's code: the line protocol shared by the stand-in shared dictionary
// client (GroupLab.Networking) and the stand-in server (stubs/SharedDictionaryServer).
//
// One message a line, fields split by single spaces; a path or value escapes '\' as "\\", a space
// as "\s", a newline as "\n" and a carriage return as "\r" (a value, being the last field, may
// also be sent with plain spaces). Types: bool, int, long, float, double, string, datetime
// (ticks), null.
//   client to server: set <path> <type> <value>     remove <pattern>
//   server to client: entry <path> <type> <value>   (each entry held, when a client connects)
//                     ready                          (after those)
//                     created|changed <path> <type> <value>     removed <path>
// A pattern's '*' matches any run of characters, '/' included.
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace GroupLab.Networking
{
	internal class DictionaryProtocol
	{
		public static string Escape(string text)
		{
			StringBuilder sb = new StringBuilder();
			foreach (char c in text)
			{
				switch (c)
				{
					case '\\': sb.Append("\\\\"); break;
					case ' ': sb.Append("\\s"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					default: sb.Append(c); break;
				}
			}
			return sb.ToString();
		}

		public static string Unescape(string text)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (c == '\\' && i + 1 < text.Length)
				{
					c = text[++i];
					if (c == 's') c = ' ';
					else if (c == 'n') c = '\n';
					else if (c == 'r') c = '\r';
				}
				sb.Append(c);
			}
			return sb.ToString();
		}

		/// <summary>The type and value fields of a value.</summary>
		public static string Encode(object value)
		{
			CultureInfo ci = CultureInfo.InvariantCulture;
			if (value == null) return "null -";
			if (value is bool) return "bool " + ((bool)value ? "true" : "false");
			if (value is int) return "int " + ((int)value).ToString(ci);
			if (value is long) return "long " + ((long)value).ToString(ci);
			if (value is float) return "float " + ((float)value).ToString("R", ci);
			if (value is double) return "double " + ((double)value).ToString("R", ci);
			if (value is DateTime) return "datetime " + ((DateTime)value).Ticks.ToString(ci);
			return "string " + Escape(value.ToString());
		}

		public static object Decode(string type, string text)
		{
			CultureInfo ci = CultureInfo.InvariantCulture;
			switch (type)
			{
				case "null": return null;
				case "bool": return bool.Parse(text);
				case "int": return int.Parse(text, ci);
				case "long": return long.Parse(text, ci);
				case "float": return float.Parse(text, ci);
				case "double": return double.Parse(text, ci);
				case "datetime": return new DateTime(long.Parse(text, ci));
				default: return Unescape(text);
			}
		}

		public static bool Matches(string pattern, string path)
		{
			string regex = "^" + Regex.Escape(pattern).Replace("\\*", ".*") + "$";
			return Regex.IsMatch(path, regex, RegexOptions.Singleline);
		}
	}
}
