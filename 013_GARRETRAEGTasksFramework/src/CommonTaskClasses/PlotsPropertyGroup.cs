using System.Collections;
using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// One family of plots; GARRETRACode(0..2) are the pieces of one plot.
	/// </summary>
	public class PlotsPropertyGroup : PropertyGroup
	{
		public enum GeneratedCodeType
		{
			CURRENT_INPUT_NAME,
			AnyPlots1,
			CodeFragment1
		}

		public ArrayList _plotsDescriptions = new ArrayList();
		public bool DisplayVariableNameInsteadOfLabel;
		public bool ShowVrefOption;
		public int SymbolIndex = 1;
		public string PlotDescription = string.Empty;
		public string SymbolColor = string.Empty;
		public string SymbolInterpol = string.Empty;
		public string SymbolValue = string.Empty;
		public string VarX = string.Empty;
		public string VarXLabel = string.Empty;
		public string VarY = string.Empty;
		public string VarYLabel = string.Empty;
		public string VarZ = string.Empty;

		public PlotsPropertyGroup(string name, TaskModel model)
			: base(name, model)
		{
		}

		/// <summary>
		/// A condition that holds when this family makes any plot.
		/// </summary>
		public virtual string AnyPlotsGeneratedConditionalSyntax
		{
			get { return "false"; }
		}
	}
}
