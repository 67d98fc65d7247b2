using System.Text;
using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The predictions of a model, on the original sample and on additional data
	/// (AdditionalDataToPredict), shown and saved (OutDatasets_PredOut). Its code comes in
	/// pieces (GARRETRACodeFragments): the option that keeps the procedure quiet when its output
	/// is not displayed (0), the data step that joins the additional data to the active data
	/// (3), the print of the predictions (6), and what ends that print (1; the tasks also ask
	/// for it as 2 and 5).
	/// </summary>
	public class PredictionsPropertyGroup : PropertyGroup
	{
		public enum GARRETRACodeFragments
		{
			ModelStatementEvents = 0,
			CleanUpPredictions = 1,
			CreateToPredict = 3,
			PrintPredictions = 6
		}

		public PredictionsPropertyGroup(string name, TaskModel model)
			: base(name, model)
		{
			AddBool("Properties_OriginalSample", false);
			AddBool("Properties_AdditionalData", false);
			PropertyGroup stats = new PropertyGroup("Properties_AdditionalStats", this);
			stats.Description = TaskString("Properties_AdditionalStats.Description");
			Properties.Add(stats);
			AddBool(stats, "AdditionalStatsResidual", false);
			AddBool(stats, "AdditionalStatsPredLimits", false);
			AddBool("Properties_ShowPredictions", false);
			AddBool("Properties_SavePredictions", false);
			AddBool("Properties_SaveDiagnosticStats", false);
			AddBool("Properties_DisplayOutput", true);
			AddString("Properties_AdditionalDataFlagName", "_FromActiveData");
			AddString("Properties_AdditionalDataFlag", "_InActiveData");
			AddString("Properties_TempDependentVarName", "_DependentValue");

			Dataset toPredict = new Dataset("AdditionalDataToPredict", model);
			toPredict.DatasetType = Dataset.DatasetTypes.Input;
			toPredict.Description = TaskString("AdditionalDataToPredict.Description");
			toPredict.Condition.SetExpression(string.Format("pGroup:{0}.pBool:Properties_AdditionalData", name), model);
			model.State.InputData.Add(toPredict);
			Dataset predictions = new Dataset("OutDatasets_PredOut", model);
			predictions.RootName = "PRED";
			predictions.AutoName = true;
			predictions.Condition.SetExpression(string.Format("(pGroup:{0}.pBool:Properties_OriginalSample | pGroup:{0}.pBool:Properties_AdditionalData) & pGroup:{0}.pBool:Properties_SavePredictions", name), model);
			model.State.OutputData.Add(predictions);

			model.State.CustomCode.Add(new CustomCodePiece("PredictionsPropertyGroup_BeforeProcPrint", this));
			model.State.CustomCode.Add(new CustomCodePiece("PredictionsPropertyGroup_InProcPrint", this));
		}

		private void AddBool(string name, bool value)
		{
			AddBool(this, name, value);
		}

		private void AddBool(PropertyGroup group, string name, bool value)
		{
			PropertyBool p = new PropertyBool(name, group);
			p.Description = TaskString(name + ".Description");
			p.Value = value;
			group.Properties.Add(p);
		}

		private void AddString(string name, string value)
		{
			PropertyString p = new PropertyString(name, this);
			p.Value = value;
			Properties.Add(p);
		}

		private bool On(string name)
		{
			return GetPropertyBool(name).Value;
		}

		private bool Printed
		{
			get { return On("Properties_DisplayOutput") && On("Properties_ShowPredictions") && (On("Properties_OriginalSample") || On("Properties_AdditionalData")); }
		}

		/// <summary>
		/// Nothing: the tasks ask for the pieces by index, each at its place in the program.
		/// </summary>
		public override string GARRETRACode()
		{
			return string.Empty;
		}

		/// <summary>
		/// True when the additional data is joined to the active data.
		/// </summary>
		private bool Joins
		{
			get
			{
				Dataset additional = Model.State.InputData["AdditionalDataToPredict"];
				return On("Properties_AdditionalData") && Model.State.OutputData["WithAdditionalDataToPredict"] != null && additional != null && additional.Member.Length > 0;
			}
		}

		public override string GARRETRACode(int index)
		{
			if (!Condition.Value)
				return string.Empty;
			switch (index)
			{
				case (int)GARRETRACodeFragments.ModelStatementEvents:
					return On("Properties_DisplayOutput") ? string.Empty : "\tNOPRINT\r\n";
				case (int)GARRETRACodeFragments.CreateToPredict:
					return CreateToPredict();
				case (int)GARRETRACodeFragments.PrintPredictions:
					return PrintPredictions();
				case (int)GARRETRACodeFragments.CleanUpPredictions:
				case 2:
				case 5:
					return CleanUp();
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// The active data (the current input) and the additional data in one dataset; a flag
		/// column is true for the rows of the active data (the tasks keep the additional rows
		/// with WHERE=(NOT flag)). The dependent value of an additional row is kept aside and
		/// left missing, so that the row does not take part in the fit.
		/// </summary>
		private string CreateToPredict()
		{
			if (!Joins)
				return string.Empty;
			Dataset joined = Model.State.OutputData["WithAdditionalDataToPredict"];
			Dataset additional = Model.State.InputData["AdditionalDataToPredict"];
			string flagName = GetPropertyString("Properties_AdditionalDataFlagName").Value;
			string flag = GetPropertyString("Properties_AdditionalDataFlag").Value;
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("DATA {0};\r\n", joined.ShortName);
			sb.AppendFormat("\tSET {0}(IN={1}) {2};\r\n", Model.CurrentInputDataName, flag, additional.ShortName);
			sb.AppendFormat("\t{0} = {1};\r\n", flagName, flag);
			Role dep = Model.State.Roles["RoleDEP"];
			if (dep != null && dep.Variables.Count == 1)
			{
				string y = dep.Variables[0].CodeName;
				sb.AppendFormat("\tIF NOT {0} THEN DO;\r\n\t\t{1} = {2};\r\n\t\t{2} = .;\r\n\tEND;\r\n", flagName, GetPropertyString("Properties_TempDependentVarName").Value, y);
			}
			sb.Append("RUN;\r\n\r\n");
			return sb.ToString();
		}

		/// <summary>
		/// The print of the predictions (the current input data); its RUN comes with the end
		/// piece, after the title.
		/// </summary>
		private string PrintPredictions()
		{
			if (!Printed)
				return string.Empty;
			StringBuilder sb = new StringBuilder();
			sb.Append(Model.State.CustomCode["PredictionsPropertyGroup_BeforeProcPrint"].Code);
			sb.AppendFormat("PROC PRINT DATA={0} LABEL\r\n", Model.CurrentInputDataName);
			sb.Append(Model.State.CustomCode["PredictionsPropertyGroup_InProcPrint"].Code);
			sb.Append("\t;\r\n");
			return sb.ToString();
		}

		/// <summary>
		/// The RUN of the print, and the deletion of the joined data.
		/// </summary>
		private string CleanUp()
		{
			StringBuilder sb = new StringBuilder();
			if (Printed)
				sb.Append("RUN;\r\n\r\n");
			if (Joins)
			{
				string name = Model.State.OutputData["WithAdditionalDataToPredict"].ShortName;
				sb.AppendFormat("PROC DATASETS LIBRARY={0} NOLIST;\r\n\tDELETE {1};\r\nQUIT;\r\n\r\n", name.Substring(0, name.IndexOf('.')), name.Substring(name.IndexOf('.') + 1));
			}
			return sb.ToString();
		}
	}
}
