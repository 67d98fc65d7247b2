namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// The project the program has open.
	/// </summary>
	public class Project
	{
		private static ProjectCollection s_Project = null;

		/// <summary>
		/// The open project; null when none is open.
		/// </summary>
		public static ProjectCollection EGProject
		{
			get { return s_Project; }
			set { s_Project = value; }
		}
	}
}
