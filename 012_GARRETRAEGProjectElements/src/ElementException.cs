using System;

namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// A project or one of its elements can't be read or changed.
	/// </summary>
	public class ElementException : Exception
	{
		public ElementException(string strMessage) : base(strMessage)
		{
		}
	}
}
