using System;
using System.IO;
using System.Windows.Forms;

namespace ControlsExample
{
	/// <summary>
	/// Shows a diagram file in a GraphicView: the host's part of the diagram control.
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// Opens the diagram file named on the command line, or diagram.xml beside the program.
		/// </summary>
		[STAThread]
		public static void Main(string[] args)
		{
			string file = args.Length > 0 ? args[0] :
				Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "diagram.xml");
			Application.EnableVisualStyles();
			Application.Run(new DiagramForm(file));
		}
	}
}
