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
			foreach (Control c in new Control[] { new ModelOptionsPanel(), new ModelSelectionPanel(), new DependentRolePropertiesPanel(m), new IndependentRolePropertiesPanel(m), new WeightRolePropertiesPanel(m) })
				Console.WriteLine(c.Name + " " + c.Size + " " + c.Controls.Count);
		}
	}
}
