using System.IO;
using System.Xml;

namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// A code task. Its code is linked to a file, whose open name is the text of its FilePath
	/// child, or, without one, embedded in the project.
	/// </summary>
	public class CodeTask : SubmitableElement, IExportable
	{
		private string m_strFilePath = string.Empty;

		internal CodeTask() : base(TaskType.eTaskTypeCode)
		{
		}

		/// <summary>
		/// A code task, not yet in a project, that submits the code.
		/// </summary>
		public CodeTask(string strLabel, string strCode) : this()
		{
			Label = strLabel;
			SubmitString = strCode;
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
		/// Links the code to the file of this open name.
		/// </summary>
		public void ChangeLink(string strOpenName)
		{
			m_strFilePath = strOpenName;
			SetModified();
		}

		/// <summary>
		/// Writes the code it submits to the file.
		/// </summary>
		public void Export(string strFileName)
		{
			File.WriteAllText(strFileName, SubmitString);
		}

		internal override void Read(XmlElement node)
		{
			base.Read(node);
			m_strFilePath = ChildText(node, "FilePath");
		}

		internal override void Write(XmlElement node)
		{
			base.Write(node);
			SetChildText(node, "FilePath", m_strFilePath);
		}
	}
}
