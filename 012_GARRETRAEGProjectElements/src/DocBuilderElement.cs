using System.Xml;
using GARRETRA.EG.Controls.StyleEditor;

namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// A document builder, whose output style is named by the text of its Style child.
	/// </summary>
	public class DocBuilderElement : Element
	{
		private StyleInfo m_Style = new StyleInfo(string.Empty);

		internal DocBuilderElement() : base(string.Empty, ElementType.DocBuilder)
		{
		}

		public StyleInfo Style
		{
			get { return m_Style; }
			set
			{
				m_Style = value;
				SetModified();
			}
		}

		internal override void Read(XmlElement node)
		{
			m_Style = new StyleInfo(ChildText(node, "Style"));
		}

		internal override void Write(XmlElement node)
		{
			base.Write(node);
			SetChildText(node, "Style", m_Style.Name);
		}
	}
}
