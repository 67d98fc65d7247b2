using System;
using System.Globalization;
using System.IO;
using System.Xml;
using GARRETRA.EG.SDS.Model;

namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// Publishes the element that is its Parent to a channel (its Channel child), from a server
	/// (its Server child), under a title and abstract (Title, Abstract) until a date
	/// (ExpirationDate, yyyy-MM-dd).
	/// </summary>
	public class PublishAction : SubmitableElement
	{
		private string m_strChannel = string.Empty;
		private string m_strTitle = string.Empty;
		private string m_strAbstract = string.Empty;
		private DateTime m_dtExpiration = DateTime.MaxValue;

		internal PublishAction() : base(TaskType.PublishAction, ElementType.PublishAction)
		{
		}

		/// <summary>
		/// Delivers to the channel; null when the action has no channel.
		/// </summary>
		public Publisher thePublisher
		{
			get { return m_strChannel.Length == 0 ? null : new Publisher(m_strChannel); }
		}

		/// <exception cref="ElementException">The channel is empty.</exception>
		public string Channel
		{
			get { return m_strChannel; }
			set
			{
				if (null == value || value.Trim().Length == 0)
				{
					throw new ElementException("A channel must be named");
				}
				m_strChannel = value;
				SetModified();
			}
		}

		/// <exception cref="ElementException">There is no such server.</exception>
		public string GARRETRAServer
		{
			get { return Server; }
			set
			{
				if (null == value || null == new Broker().CreateObject(typeof(Server), value))
				{
					throw new ElementException(string.Format("There is no server {0}", value));
				}
				Server = value;
			}
		}

		public string Title
		{
			get { return m_strTitle; }
			set
			{
				m_strTitle = value;
				SetModified();
			}
		}

		public string Abstract
		{
			get { return m_strAbstract; }
			set
			{
				m_strAbstract = value;
				SetModified();
			}
		}

		public DateTime ExpirationDate
		{
			get { return m_dtExpiration; }
			set
			{
				m_dtExpiration = value;
				SetModified();
			}
		}

		/// <summary>
		/// Writes the element it publishes into the channel's folder, named after the title (or,
		/// without one, the element).
		/// </summary>
		/// <exception cref="NotSupportedException">The element can't be written to a file.</exception>
		public override void Publish()
		{
			Element published = Container.GetElement(ParentID);
			IExportable exportable = published as IExportable;
			if (null == exportable)
			{
				throw new NotSupportedException(string.Format("\"{0}\" can't be published", null == published ? ParentID : published.Label));
			}
			exportable.Export(Path.Combine(m_strChannel, m_strTitle.Length > 0 ? m_strTitle : published.Label));
		}

		internal override void Read(XmlElement node)
		{
			base.Read(node);
			m_strChannel = ChildText(node, "Channel");
			m_strTitle = ChildText(node, "Title");
			m_strAbstract = ChildText(node, "Abstract");
			string strDate = ChildText(node, "ExpirationDate");
			m_dtExpiration = strDate.Length == 0 ? DateTime.MaxValue : DateTime.ParseExact(strDate, "yyyy-MM-dd", CultureInfo.InvariantCulture);
		}

		internal override void Write(XmlElement node)
		{
			base.Write(node);
			SetChildText(node, "Channel", m_strChannel);
			SetChildText(node, "Title", m_strTitle);
			SetChildText(node, "Abstract", m_strAbstract);
			SetChildText(node, "ExpirationDate", m_dtExpiration == DateTime.MaxValue ? string.Empty
				: m_dtExpiration.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
		}
	}
}
