using System;

namespace GARRETRA.EG.DataAccess.Credentials
{
	/// <summary>
	/// Keeps dataset passwords out of the code that is shown: dataset references such as
	/// LIB.MEMBER (PW=secret) are taken apart, and a tag stands in for the password.
	/// </summary>
	public static class CodeCredentialFilter
	{
		/// <summary>
		/// Splits "library.member", optionally followed by "(PW=password)", into its parts. A name
		/// without a library is in WORK; the password is empty when none is given.
		/// </summary>
		public static void ParseDataset(string strDataset, ref string strLibrary, ref string strMember, ref string strPassword)
		{
			string strName = strDataset.Trim();
			strPassword = string.Empty;
			int nOptions = strName.IndexOf('(');
			if (nOptions >= 0)
			{
				foreach (string strOption in strName.Substring(nOptions + 1).TrimEnd(')', ' ').Split(' '))
				{
					if (strOption.StartsWith("PW=", StringComparison.OrdinalIgnoreCase))
					{
						strPassword = strOption.Substring(3);
					}
				}
				strName = strName.Substring(0, nOptions).Trim();
			}
			int nDot = strName.IndexOf('.');
			strLibrary = nDot < 0 ? "WORK" : strName.Substring(0, nDot);
			strMember = strName.Substring(nDot + 1);
		}

		/// <summary>
		/// The tag shown instead of a dataset's password, such as {READ password of LIB.MEMBER}.
		/// </summary>
		public static string GetDatasetPasswordTag(string strDataset, DatasetPasswords kind)
		{
			return string.Format("{{{0} password of {1}}}", kind, strDataset.ToUpperInvariant());
		}
	}
}
