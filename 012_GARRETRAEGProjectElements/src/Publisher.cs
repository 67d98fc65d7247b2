using System.IO;

namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// Delivers what a publish action publishes to its channel. A channel that is a folder of this
	/// machine is filled by the program itself; any other is reached by submitting the action.
	/// </summary>
	public class Publisher
	{
		private string m_strChannel;

		internal Publisher(string strChannel)
		{
			m_strChannel = strChannel;
		}

		public bool IsSubmittable
		{
			get { return !Directory.Exists(m_strChannel); }
		}
	}
}
