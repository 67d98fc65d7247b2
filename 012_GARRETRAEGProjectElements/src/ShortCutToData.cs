using System.Xml;

namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// A shortcut to data of the project.
	/// </summary>
	public class ShortCutToData : ShortCutToElement
	{
		internal ShortCutToData() : base(ElementType.eShortCutToData)
		{
		}

		/// <summary>
		/// The server of the data; empty for a file of this machine.
		/// </summary>
		public string Server
		{
			get { return ((Data)ReferenceElement).Server; }
		}

		/// <exception cref="ElementException">What it refers to is not data of the project.</exception>
		internal override void Read(XmlElement node)
		{
			base.Read(node);
			if (!(ReferenceElement is Data))
			{
				throw new ElementException(string.Format("The element {0} it refers to is not data", ReferenceElement.ID));
			}
		}
	}
}
