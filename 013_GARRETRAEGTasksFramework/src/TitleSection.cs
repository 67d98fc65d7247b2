using System;
using System.Text;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// A title or footnote of the output: its default text and the user's (Text); its code is
	/// one TITLE or FOOTNOTE statement per line of the text.
	/// </summary>
	public class TitleSection : StateObject
	{
		private string m_strDefault = string.Empty;
		private string m_strText;
		private string m_strGARRETRAOption = "TITLE";

		public TitleSection(string name, TaskModel model)
			: base(name, model)
		{
		}

		public string Default
		{
			get { return m_strDefault; }
			set { m_strDefault = value == null ? string.Empty : value; }
		}

		/// <summary>
		/// The text written: the user's when set, otherwise the default.
		/// </summary>
		public string Text
		{
			get { return m_strText == null ? m_strDefault : m_strText; }
			set { m_strText = value; }
		}

		/// <summary>
		/// True when the user has set the text.
		/// </summary>
		public bool HasUserText
		{
			get { return m_strText != null; }
		}

		public string GARRETRAOption
		{
			get { return m_strGARRETRAOption; }
			set { m_strGARRETRAOption = value; }
		}

		/// <summary>
		/// TITLE; (or FOOTNOTE;) and one TITLEn "line"; statement per line of the text; nothing
		/// while the condition is false.
		/// </summary>
		public string GARRETRACode()
		{
			if (!Condition.Value)
				return string.Empty;
			StringBuilder sb = new StringBuilder();
			sb.Append(m_strGARRETRAOption).Append(";\r\n");
			string[] lines = Text.Replace("\r\n", "\n").Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < lines.Length && i < 10; i++)
				sb.AppendFormat("{0}{1} \"{2}\";\r\n", m_strGARRETRAOption, i + 1, lines[i].Replace("\"", "\"\""));
			return sb.ToString();
		}
	}
}
