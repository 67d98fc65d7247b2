using System;
using System.Collections.Specialized;
using System.IO;
using System.Xml;
using GARRETRA.EG.Mail;

namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// An element of a project. In the project file it is an &lt;Element&gt; with the attributes
	/// Id, Type and Label and children of its own kind; what the model doesn't know of it stays in
	/// the file as it was.
	/// </summary>
	public class Element
	{
		private string m_strID = string.Empty;
		private string m_strLabel;
		private ElementType m_Type;
		private ProjectCollection m_Project = null;
		private XmlElement m_Node = null;
		private string m_strParentID = string.Empty;

		protected Element(string strLabel, ElementType type)
		{
			m_strLabel = strLabel;
			m_Type = type;
		}

		/// <summary>
		/// Identifies the element within its project.
		/// </summary>
		public string ID
		{
			get { return m_strID; }
		}

		public string Label
		{
			get { return m_strLabel; }
			internal set
			{
				m_strLabel = value;
				SetModified();
			}
		}

		public ElementType Type
		{
			get { return m_Type; }
		}

		/// <summary>
		/// The project that holds the element; null for one that is in none.
		/// </summary>
		public ProjectCollection Container
		{
			get { return m_Project; }
		}

		internal XmlElement Node
		{
			get { return m_Node; }
		}

		/// <summary>
		/// The Id of the element this one belongs to (the text of its Parent child); empty for
		/// one that belongs to the project.
		/// </summary>
		internal string ParentID
		{
			get { return m_strParentID; }
		}

		/// <summary>
		/// Whether the element can be mailed.
		/// </summary>
		public bool CanSendToMailRecipient
		{
			get { return true; }
		}

		/// <summary>
		/// Mails the element through the mail service: a message to the recipients with the subject
		/// and text and, for an element that can be exported, the element exported to a file named
		/// after it as attachment.
		/// </summary>
		/// <exception cref="MapiException">The mail service refused the message.</exception>
		public void SendToMailRecipient(string strProfile, string strPassword, StringCollection to, StringCollection copy,
			string strSubject, string strText, bool bShowDialog)
		{
			string strFolder = Path.Combine(Path.GetTempPath(), "GARRETRAEG" + Guid.NewGuid().ToString("N"));
			string strAttachment = null;
			try
			{
				if (this is IExportable)
				{
					Directory.CreateDirectory(strFolder);
					string strName = m_strLabel.Length > 0 ? m_strLabel : m_Type.ToString();
					foreach (char c in Path.GetInvalidFileNameChars())
					{
						strName = strName.Replace(c, '_');
					}
					strAttachment = Path.Combine(strFolder, strName);
					((IExportable)this).Export(strAttachment);
				}
				int nError = MapiMail.SendMail(strProfile, strPassword, to, copy, strSubject, strText, strAttachment);
				if (nError != MapiMail.SUCCESS_SUCCESS)
				{
					throw new MapiException(nError, string.Format("\"{0}\" could not be mailed (MAPI error {1})", m_strLabel, nError));
				}
			}
			finally
			{
				if (Directory.Exists(strFolder))
				{
					Directory.Delete(strFolder, true);
				}
			}
		}

		/// <summary>
		/// Makes the element the one of the project that its node in the project file stands for.
		/// </summary>
		internal void Attach(ProjectCollection project, XmlElement node)
		{
			m_Project = project;
			m_Node = node;
			m_strID = node.GetAttribute("Id");
			m_strLabel = node.GetAttribute("Label");
			m_strParentID = ChildText(node, "Parent");
		}

		/// <summary>
		/// Reads what the element holds from the children of its node.
		/// </summary>
		internal virtual void Read(XmlElement node)
		{
		}

		/// <summary>
		/// Writes what the element holds into its node, changed or not.
		/// </summary>
		internal virtual void Write(XmlElement node)
		{
			node.SetAttribute("Id", m_strID);
			node.SetAttribute("Label", m_strLabel);
		}

		/// <summary>
		/// Marks the project that holds the element changed.
		/// </summary>
		public virtual void SetModified()
		{
			if (null != m_Project)
			{
				m_Project.SetModified();
			}
		}

		/// <summary>
		/// The text of the node's child of that name; empty when there is none.
		/// </summary>
		protected static string ChildText(XmlElement node, string strName)
		{
			XmlElement child = node[strName];
			return null == child ? string.Empty : child.InnerText;
		}

		/// <summary>
		/// Sets the text of the node's child of that name, adding the child if needed; an empty
		/// text removes it.
		/// </summary>
		protected static void SetChildText(XmlElement node, string strName, string strText)
		{
			XmlElement child = node[strName];
			if (null == strText || strText.Length == 0)
			{
				if (null != child)
				{
					node.RemoveChild(child);
				}
				return;
			}
			if (null == child)
			{
				child = (XmlElement)node.AppendChild(node.OwnerDocument.CreateElement(strName));
			}
			child.InnerText = strText;
		}
	}
}
