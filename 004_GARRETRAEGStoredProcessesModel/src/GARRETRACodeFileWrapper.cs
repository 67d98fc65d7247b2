using System;

namespace GARRETRA.EG.StoredProcesses.Model
{
	/// <summary>
	/// GARRETRACodeFileWrapper describes a GARRETRA code file by its name, creation date and size.
	/// </summary>
	public class GARRETRACodeFileWrapper
	{
		string m_name;
		DateTime m_dateCreated;
		int m_size;

		public string Name
		{
			get
			{
				return m_name;
			}
		}
		public DateTime DateCreated
		{
			get
			{
				return m_dateCreated;
			}
		}
		public int Size
		{
			get
			{
				return m_size;
			}
		}

		public GARRETRACodeFileWrapper(string name, DateTime dateCreated, int size)
		{
			m_name = name;
			// Size is kept as an int, as the listing returns it.
			m_size =size;
			m_dateCreated = dateCreated;
		}

		public override string ToString()
		{
			return m_name;
		}
	}
}
