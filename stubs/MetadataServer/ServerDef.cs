// Stand-in for the object manager's COM library (GARRETRAObjectManager): where a server runs.
namespace GARRETRAObjectManager
{
	/// <summary>
	/// A server's machine, port, protocol and class.
	/// </summary>
	public class ServerDef
	{
		private object m_MachineDNSName;
		private int m_nPort;
		private object m_Protocol;
		private string m_strClassIdentifier;

		public object MachineDNSName
		{
			get { return m_MachineDNSName; }
			set { m_MachineDNSName = value; }
		}

		public int Port
		{
			get { return m_nPort; }
			set { m_nPort = value; }
		}

		public object Protocol
		{
			get { return m_Protocol; }
			set { m_Protocol = value; }
		}

		public string ClassIdentifier
		{
			get { return m_strClassIdentifier; }
			set { m_strClassIdentifier = value; }
		}
	}
}
