using System.IO;
using System.Xml;

namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// An element that holds a text: the text of its Text child.
	/// </summary>
	public class TextElement : Element, IExportable
	{
		private string m_strText = string.Empty;

		internal TextElement(ElementType type, string strText) : base(string.Empty, type)
		{
			m_strText = strText;
		}

		public string Text
		{
			get { return m_strText; }
			set
			{
				m_strText = value;
				SetModified();
			}
		}

		/// <summary>
		/// Writes the text to the file.
		/// </summary>
		public void Export(string strFileName)
		{
			File.WriteAllText(strFileName, m_strText);
		}

		internal override void Read(XmlElement node)
		{
			m_strText = ChildText(node, "Text");
		}

		internal override void Write(XmlElement node)
		{
			base.Write(node);
			SetChildText(node, "Text", m_strText);
		}
	}
}
