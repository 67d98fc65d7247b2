using System.Collections;

namespace GARRETRA.EG.DataAccess.Credentials
{
	/// <summary>
	/// Gets the credentials that resources ask for from the program, which answers its Prompt
	/// event (usually with a CredentialsDialog).
	/// </summary>
	public static class CredentialManager
	{
		private static Hashtable s_htKept = new Hashtable();

		public static event PromptEventHandler Prompt;

		/// <summary>
		/// The credentials kept for the resource, or else those the Prompt handlers give; they are
		/// kept when the resource asks for that.
		/// </summary>
		/// <exception cref="CredentialException">None were given.</exception>
		public static UserPassCredentials GetCredentials(Resource resource)
		{
			lock (s_htKept)
			{
				if (resource.Remember && s_htKept.Contains(resource.Key))
				{
					return (UserPassCredentials)s_htKept[resource.Key];
				}
			}
			PromptEventArgs e = new PromptEventArgs(resource);
			PromptEventHandler handler = Prompt;
			if (null != handler)
			{
				handler(null, e);
			}
			if (null == e.Credentials)
			{
				throw new CredentialException(string.Format("No credentials given for {0}", resource.Label));
			}
			if (resource.Remember)
			{
				lock (s_htKept)
				{
					s_htKept[resource.Key] = e.Credentials;
				}
			}
			return e.Credentials;
		}

		/// <summary>
		/// Whether credentials are kept for the resource.
		/// </summary>
		public static bool HaveCredentials(Resource resource)
		{
			lock (s_htKept)
			{
				return s_htKept.Contains(resource.Key);
			}
		}

		/// <summary>
		/// Forgets the credentials kept for the resource, such as after the server refused them.
		/// </summary>
		public static void Remove(Resource resource)
		{
			lock (s_htKept)
			{
				s_htKept.Remove(resource.Key);
			}
		}

		/// <summary>
		/// Forgets all the credentials kept.
		/// </summary>
		public static void Clear()
		{
			lock (s_htKept)
			{
				s_htKept.Clear();
			}
		}
	}
}
