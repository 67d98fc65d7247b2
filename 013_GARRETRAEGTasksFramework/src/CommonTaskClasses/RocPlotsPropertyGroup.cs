using System.Text;
using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The ROC curve of a logistic model (PlotRocCurve): the model writes the curve's points
	/// into WORK.EGOUTROC (OUTROC=, with the tolerance ROCEPS), and a plotting step of its own
	/// plots the sensitivity against 1 - specificity, BY the task's BY variables. The curve is
	/// off while the group is (its condition).
	/// </summary>
	public class RocPlotsPropertyGroup : PlotsPropertyGroup
	{
		public RocPlotsPropertyGroup(string name, TaskModel model)
			: base(name, model)
		{
			PropertyBool roc = new PropertyBool("PlotRocCurve", this);
			roc.Description = TaskString("PlotRocCurve.Description");
			roc.Value = false;
			roc.FalseWhenDisabled = true;
			roc.Condition.SetExpression("pGroup:container", model);
			Properties.Add(roc);
			PropertyDouble eps = new PropertyDouble("ROCEPS", this);
			eps.Description = TaskString("ROCEPS.Description");
			eps.Value = 0.0001;
			eps.Min = 0;
			eps.Max = 1;
			eps.Validation = Property.ValidationType.Range;
			eps.Condition.SetExpression(string.Format("pGroup:{0}.pBool:PlotRocCurve", name), model);
			Properties.Add(eps);
			model.State.CustomCode.Add(new CustomCodePiece("Plots_Before_ProcGPLOT_RocCurve", this));
			model.State.CustomCode.Add(new CustomCodePiece("Plots_ProcGPLOT_RocCurve_BeforeSemicolon", this));
			model.State.CustomCode.Add(new CustomCodePiece("Plots_Before_RocCurve", this));
			model.State.CustomCode.Add(new CustomCodePiece("Plots_RocCurve_BeforeSemicolon", this));
		}

		/// <summary>
		/// The curve is not plotted from the data of the common plotting step.
		/// </summary>
		public override string GARRETRACode()
		{
			return string.Empty;
		}

		public override string GARRETRAStepCode()
		{
			if (!GetPropertyBool("PlotRocCurve").Value)
				return string.Empty;
			CustomCodeCollection custom = Model.State.CustomCode;
			VarY = "_SENSIT_";
			VarYLabel = TaskString("LABEL_SENSIT");
			VarX = "_1MSPEC_";
			VarXLabel = TaskString("LABEL_1MSPEC");
			PlotDescription = VarYLabel + " * " + VarXLabel;
			_plotsDescriptions.Add(PlotDescription);
			StringBuilder sb = new StringBuilder();
			sb.Append(custom["Plots_Before_ProcGPLOT_RocCurve"].Code);
			sb.Append("PROC GPLOT DATA=WORK.EGOUTROC\r\n");
			sb.Append(custom["Plots_ProcGPLOT_RocCurve_BeforeSemicolon"].Code);
			sb.Append("\t;\r\n");
			Role by = Model.State.Roles["RoleBY"];
			if (by != null)
				sb.Append(by.GARRETRACode(Model));
			sb.Append(GARRETRACode(0));
			sb.Append(custom["Plots_Before_RocCurve"].Code);
			sb.Append(GARRETRACode(1));
			sb.Append(custom["Plots_RocCurve_BeforeSemicolon"].Code);
			sb.Append(GARRETRACode(2));
			sb.Append("RUN;\r\nQUIT;\r\n\r\n");
			return sb.ToString();
		}
	}
}
