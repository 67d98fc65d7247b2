using System.Xml;

namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// A file of the project (a document, a picture, ...), linked to a file whose open name is the
	/// text of its FilePath child or, without one, embedded in the project.
	/// </summary>
	public class ExternalFile : Element
	{
		private string m_strFilePath = string.Empty;

		internal ExternalFile() : base(string.Empty, ElementType.eExFile)
		{
		}

		public bool Embedded
		{
			get { return m_strFilePath.Length == 0; }
		}

		public string FilePath
		{
			get { return m_strFilePath; }
		}

		/// <summary>
		/// Links the element to the file of this open name.
		/// </summary>
		public void ChangeLink(string strOpenName)
		{
			m_strFilePath = strOpenName;
			SetModified();
		}

		internal override void Read(XmlElement node)
		{
			m_strFilePath = ChildText(node, "FilePath");
		}

		internal override void Write(XmlElement node)
		{
			base.Write(node);
			SetChildText(node, "FilePath", m_strFilePath);
		}
	}
}
