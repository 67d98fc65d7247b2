namespace GARRETRA.EG.QueryModel
{
	using System;

	/// <summary>
	/// This arg is used when an alias change event is called from one of the name collectors.  The main purpose is to 
	/// check names for conflicts, after a refactor
	/// </summary>
	internal class AliasChangeEventArgs : System.EventArgs
	{
		private bool m_bCancelChange;
		private string m_strNewAlias;

		public AliasChangeEventArgs(string newAlias)
		{
			this.m_strNewAlias = newAlias;
			// A change proceeds unless a handler sets CancelChange to true. Handlers see
			// strNewAlias and may also replace it.
			this.m_bCancelChange = false;
		}

		public bool CancelChange
		{
			get
			{
				return this.m_bCancelChange;
			}
			set
			{
				this.m_bCancelChange = value;
			}
		}

		public string strNewAlias
		{
			get
			{
				return this.m_strNewAlias;
			}
			set
			{
				this.m_strNewAlias = value;
			}
		}
	}
}
