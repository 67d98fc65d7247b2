using System.Collections.Generic;
using System.IO;

namespace GARRETRA.EG.Controls.StyleEditor
{
	/// <summary>
	/// Finds the output styles installed with the program: the style sheets (*.css) of the Styles
	/// folder beside its assemblies, each named after its file.
	/// </summary>
	public class StyleFinder
	{
		private List<StyleInfo> m_lstStyles = new List<StyleInfo>();

		/// <summary>
		/// Lists the styles installed, in the order of their names.
		/// </summary>
		public void BuildStyleList()
		{
			m_lstStyles.Clear();
			string strFolder = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Styles");
			if (Directory.Exists(strFolder))
			{
				string[] files = Directory.GetFiles(strFolder, "*.css");
				System.Array.Sort(files);
				foreach (string strFile in files)
				{
					m_lstStyles.Add(new StyleInfo(Path.GetFileNameWithoutExtension(strFile)));
				}
			}
		}

		public IEnumerable<StyleInfo> AllStyles
		{
			get { return m_lstStyles; }
		}
	}
}
