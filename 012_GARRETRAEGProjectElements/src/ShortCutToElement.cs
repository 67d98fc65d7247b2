using System.Xml;

namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// An element that stands for another element of the project, whose Id is the text of its
	/// Reference child.
	/// </summary>
	public class ShortCutToElement : Element
	{
		private Element m_Reference = null;

		internal ShortCutToElement(ElementType type) : base(string.Empty, type)
		{
		}

		public Element ReferenceElement
		{
			get { return m_Reference; }
		}

		/// <exception cref="ElementException">The project has no element with that Id.</exception>
		internal override void Read(XmlElement node)
		{
			string strID = ChildText(node, "Reference");
			m_Reference = Container.GetElement(strID);
			if (null == m_Reference)
			{
				throw new ElementException(string.Format("The element {0} it refers to is not in the project", strID));
			}
		}

		internal override void Write(XmlElement node)
		{
			base.Write(node);
			SetChildText(node, "Reference", m_Reference.ID);
		}
	}
}
