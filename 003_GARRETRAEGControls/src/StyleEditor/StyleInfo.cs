namespace GARRETRA.EG.Controls.StyleEditor
{
	/// <summary>
	/// An output style, known by its name.
	/// </summary>
	public class StyleInfo
	{
		private string m_strName;

		public StyleInfo(string strName)
		{
			m_strName = strName;
		}

		public string Name
		{
			get { return m_strName; }
		}
	}
}
