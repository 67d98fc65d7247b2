using System;
using System.Xml;
using GARRETRA.EG.Controls.StyleEditor;

namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// A result of the last run of the task that is its Parent: its Text child is the output, its
	/// ResultType child the kind of output, its Style child the output style (for HTML and RTF).
	/// </summary>
	public class ODSResult : TextElement
	{
		/// <summary>
		/// The kinds of output.
		/// </summary>
		public enum ODSResultTypes
		{
			GARRETRA_CONSOLEOUTPUT,
			EG_CONSOLAPPLOGGING,
			GARRETRA_TEXT,
			GARRETRA_HTML,
			GARRETRA_RTF
		}

		private ODSResultTypes m_ResultType;
		private string m_strStyle = string.Empty;

		internal ODSResult() : base(ElementType.ODSResult, string.Empty)
		{
		}

		public ODSResultTypes ResultType
		{
			get { return m_ResultType; }
		}

		/// <summary>
		/// The output style, one of those StyleFinder lists.
		/// </summary>
		/// <exception cref="NotSupportedException">The kind of output has no style.</exception>
		/// <exception cref="ArgumentOutOfRangeException">There is no such style.</exception>
		public string ClientStyleName
		{
			get { return m_strStyle; }
			set
			{
				if (m_ResultType != ODSResultTypes.GARRETRA_HTML && m_ResultType != ODSResultTypes.GARRETRA_RTF)
				{
					throw new NotSupportedException(string.Format("{0} output has no style", m_ResultType));
				}
				StyleFinder finder = new StyleFinder();
				finder.BuildStyleList();
				foreach (StyleInfo style in finder.AllStyles)
				{
					if (string.Compare(style.Name, value, true) == 0)
					{
						m_strStyle = style.Name;
						SetModified();
						return;
					}
				}
				throw new ArgumentOutOfRangeException("value", value, "There is no such style");
			}
		}

		internal override void Read(XmlElement node)
		{
			base.Read(node);
			m_ResultType = (ODSResultTypes)Enum.Parse(typeof(ODSResultTypes), ChildText(node, "ResultType"));
			m_strStyle = ChildText(node, "Style");
		}

		internal override void Write(XmlElement node)
		{
			base.Write(node);
			SetChildText(node, "Style", m_strStyle);
		}
	}
}
