namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// A named place in the program where the user's own code goes.
	/// </summary>
	public class CustomCodePiece : StateObject
	{
		private string m_strUserCode = string.Empty;
		private PropertyGroup m_Owner;

		public CustomCodePiece(string name, TaskModel model)
			: base(name, model)
		{
		}

		public CustomCodePiece(string name, PropertyGroup owner)
			: base(name, owner == null ? null : owner.Model)
		{
			m_Owner = owner;
		}

		public string UserCode
		{
			get { return m_strUserCode; }
			set { m_strUserCode = value == null ? string.Empty : value; }
		}

		/// <summary>
		/// The user's code with a line break, or nothing.
		/// </summary>
		public string Code
		{
			get
			{
				if (m_strUserCode.Trim().Length == 0)
					return string.Empty;
				return m_strUserCode.EndsWith("\n") ? m_strUserCode : m_strUserCode + "\r\n";
			}
		}
	}
}
