using System;

namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// Mailing an element failed; MapiError is the mail system's code (0 for none).
	/// </summary>
	public class MapiException : Exception
	{
		private int m_nMapiError;

		public MapiException(int nMapiError, string strMessage) : base(strMessage)
		{
			m_nMapiError = nMapiError;
		}

		public int MapiError
		{
			get { return m_nMapiError; }
		}
	}
}
