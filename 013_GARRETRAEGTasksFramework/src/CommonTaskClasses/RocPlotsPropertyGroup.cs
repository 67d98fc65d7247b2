/*
 * Adds an on/off setting for the ROC curve and a bounded ROCEPS value to the group, and registers
 * four custom-code places on the model. When the group's condition and that setting both hold,
 * GARRETRACode writes a PROC GPLOT step over WORK.EGOUTROC. It sets the axis variables and their
 * labels and JOIN interpolation just for that step, and places the user's code pieces between the
 * plot pieces from GARRETRACode(0), (1) and (2). OwnStep reports true.
 */
using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The ROC curve of a logistic model (PlotRocCurve), from the dataset WORK.EGOUTROC that the
	/// model writes with the ROCEPS it is given. It is a plotting step of its own.
	/// </summary>
	public class RocPlotsPropertyGroup : PlotsPropertyGroup
	{
		public RocPlotsPropertyGroup(string name, TaskModel model)
			: base(name, model)
		{
			PropertyBool plot = new PropertyBool("PlotRocCurve", this);
			plot.Description = TaskString("PlotRocCurve.Description");
			Properties.Add(plot);
			PropertyDouble eps = new PropertyDouble("ROCEPS", this);
			eps.Description = TaskString("ROCEPS.Description");
			// ROCEPS starts at 0.0001, and range validation holds it between 0 and 1.
			eps.Value = 0.0001;
			eps.Min = 0;
			eps.Max = 1;
			eps.Validation = ValidationType.Range;
			Properties.Add(eps);
			// CustomCode.Add skips names it already holds, so a second group on the same model
			// shares these four pieces.
			foreach (string piece in new string[] { "Plots_Before_ProcGPLOT_RocCurve", "Plots_ProcGPLOT_RocCurve_BeforeSemicolon", "Plots_Before_RocCurve", "Plots_RocCurve_BeforeSemicolon" })
				model.State.CustomCode.Add(new CustomCodePiece(piece, this));
		}

		public override string AnyPlotsGeneratedConditionalSyntax
		{
			// Joins the group's condition and pGroup:Name.pBool:PlotRocCurve with & in the
			// condition language.
			get { return string.Format("({0} & pGroup:{1}.pBool:PlotRocCurve)", Condition, Name); }
		}

		public override bool OwnStep
		{
			get { return true; }
		}

		public override string GARRETRACode()
		{
			// With either one off there is no code at all, so no empty PROC GPLOT step is written.
			if (!Condition.Value || !GetPropertyBool("PlotRocCurve").Value)
				return string.Empty;
			CustomCodeCollection custom = Model.State.CustomCode;
			VarX = "_SENSIT_";
			VarXLabel = TaskString("LABEL_SENSITIVITY");
			VarY = "_1MSPEC_";
			VarYLabel = TaskString("LABEL_1MSPECIFICITY");
			SymbolInterpol = "JOIN";
			PlotDescription = VarXLabel + " * " + VarYLabel;
			_plotsDescriptions.Add(PlotDescription);
			// Each lookup finds a piece because the constructor registered these names; a piece
			// with blank user code adds nothing.
			string code = custom["Plots_Before_ProcGPLOT_RocCurve"].Code
				+ "PROC GPLOT DATA=WORK.EGOUTROC\r\n"
				+ custom["Plots_ProcGPLOT_RocCurve_BeforeSemicolon"].Code
				+ "\t;\r\n"
				+ GARRETRACode(0) + custom["Plots_Before_RocCurve"].Code
				+ GARRETRACode(1) + custom["Plots_RocCurve_BeforeSemicolon"].Code
				+ GARRETRACode(2)
				+ "RUN;\r\nQUIT;\r\n\r\n";
			// Puts interpolation back to NONE, so the JOIN set above applies only to this step's
			// code.
			SymbolInterpol = "NONE";
			return code;
		}
	}
}
