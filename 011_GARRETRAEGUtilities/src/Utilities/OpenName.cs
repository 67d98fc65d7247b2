using System;

namespace GARRETRA.EG.Utilities
{
	/// <summary>
	/// The text that names an object the program opens: either a path of this machine's file
	/// system, or a name in the servers' namespace that starts with GARRETRA:\ (see
	/// SDS.Model.OpenName).
	/// </summary>
	public class OpenName
	{
		/// <summary>
		/// Where a name lives. GARRETRA and GARRETRA_SERVER_NAMESPACE are other names of SDS.
		/// </summary>
		public enum eNamespace
		{
			File,
			SDS,
			GARRETRA = SDS,
			GARRETRA_SERVER_NAMESPACE = SDS
		}

		protected const string SERVER_NAMESPACE_PREFIX = "GARRETRA:\\";
		protected string m_OpenName;
		protected eNamespace m_Namespace;
		protected string m_Server = string.Empty;

		public OpenName(string strOpenName)
		{
			m_OpenName = strOpenName;
			m_Namespace = GetNamespace(strOpenName);
		}

		public eNamespace Namespace
		{
			get { return m_Namespace; }
		}

		/// <summary>
		/// The server of a name of the servers' namespace; empty for a path of this machine.
		/// </summary>
		public string ServerName
		{
			get { return m_Server; }
		}

		public static eNamespace GetNamespace(string strOpenName)
		{
			return strOpenName.StartsWith(SERVER_NAMESPACE_PREFIX, StringComparison.OrdinalIgnoreCase)
				? eNamespace.SDS : eNamespace.File;
		}

		public override string ToString()
		{
			return m_OpenName;
		}
	}
}
