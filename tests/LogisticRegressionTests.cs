using System;
using System.Windows.Forms;
using GARRETRA.EG.Tasks.Framework;
using GARRETRA.EG.Tasks.LogisticRegression;
using Xunit;

namespace GARRETRAEG.Tests
{
	public class LogisticRegressionTests
	{
		[Fact]
		public void Smoke()
		{
			LogisticRegressionModel m = new LogisticRegressionModel();
			m.Connect(@"GARRETRA:\Dataset\localhost\Sample\STUDENTS");
			m.State.Roles["RoleDEP"].Variables.Add(m.ActiveData.Columns["Sex"]);
			m.State.Roles["RoleINDEP"].Variables.Add(m.ActiveData.Columns["Age"]);
			Console.WriteLine(m.GetPropertyInt("DiscreteValuesCount").Value);
			m.State.Roles["RoleCLASS"].Variables.Add(m.ActiveData.Columns["Name"]);
			m.GetPropertyGLMEffects("GLMEffects").Effects.Add("Age", "Age", false);
			m.GetPropertyGLMEffects("GLMEffects").Effects.Add("Name", "Name", true);
			m.GetPropertyGroup("ResidualPlotsGroup").GetPropertyGroup("Properties_ResidualPlots").GetPropertyBool("Properties_DevVsIndep").Value = true;
			m.GetPropertyGroup("InfluencePlotsGroup").GetPropertyGroup("Properties_InfluencePlots").GetPropertyBool("Properties_DFBetaVsCase").Value = true;
			m.GetPropertyGroup("RocPlotsGroup").GetPropertyBool("PlotRocCurve").Value = true;
			m.GetPropertyBool("Properties_CTABLE").Value = true;
			m.GetPropertyUserItemList("Properties_PPROB").Items.Add("0.3");
			m.GetPropertyGroup("PredictionsGroup").GetPropertyBool("Properties_OriginalSample").Value = true;
			m.GetPropertyGroup("PredictionsGroup").GetPropertyBool("Properties_ShowPredictions").Value = true;
			bool ok; string why;
			m.GARRETRACodeValidity(out ok, out why);
			Console.WriteLine(ok + " " + why);
			Console.WriteLine(m.GARRETRACode());
		}
	}
}
