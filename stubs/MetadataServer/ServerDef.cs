// Stand-in for the object manager's COM library (GARRETRAObjectManager): where a server runs.
namespace GARRETRAObjectManager
{
	/// <summary>
	/// A server's machine, port, protocol and class.
	/// </summary>
	public class ServerDef
	{
		public object MachineDNSName { get; set; }

		public int Port { get; set; }

		public object Protocol { get; set; }

		public string ClassIdentifier { get; set; }
	}
}
