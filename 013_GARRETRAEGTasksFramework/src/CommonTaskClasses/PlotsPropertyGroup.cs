using System.Collections;
using System.Text;
using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// One family of plots, written inside the plotting step of PlotsPropertyGroups. A plot is
	/// written in three pieces from VarX, VarY, VarZ, the labels and the Symbol fields:
	/// GARRETRACode(0) the SYMBOL and AXIS statements, (1) the PLOT request VarX*VarY (VarX on the
	/// vertical axis, VarY on the horizontal one; VarZ: the symbol's number, or further requests
	/// overlaid), (2) its options and semicolon; the places for custom code go
	/// between them. The choices of plots are the bools in the sub-groups of the family.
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
		public string SymbolColor = "BLUE";
		public string SymbolInterpol = "NONE";
		public string SymbolValue = "DOT";
		public string VarX = string.Empty;
		public string VarXLabel = string.Empty;
		public string VarY = string.Empty;
		public string VarYLabel = string.Empty;
		public string VarZ = string.Empty;

		public PlotsPropertyGroup(string name, TaskModel model)
			: base(name, model)
		{
			PropertyBool vaxis = new PropertyBool("ShowVaxisStatement", this);
			vaxis.Value = true;
			Properties.Add(vaxis);

			// The pieces of a plot statement that a family writes itself: 0 the axes, 1 the
			// SYMBOL statement of SymbolIndex from the Symbol fields, 8 the options that end the
			// PLOT statement after its slash, 9 its semicolon.
			PropertyCodeFragment statement = new PropertyCodeFragment("PlotStatement", this);
			statement.Parameterizable = false;
			statement.Fragments[0].Code = "AXIS1 LABEL=(ANGLE=90);\r\nAXIS2;\r\n";
			statement.Fragments[1].Code = "{0}";
			statement.Fragments[1].SetParameter(0, this, "SymbolStatement");
			statement.Fragments[8].Code = "\t\tVAXIS=AXIS1 HAXIS=AXIS2\r\n";
			statement.Fragments[9].Code = "\t;\r\n";
			Properties.Add(statement);
		}

		private string SymbolStatement()
		{
			return string.Format("SYMBOL{0} VALUE={1} COLOR={2} INTERPOL={3};\r\n", SymbolIndex, SymbolValue, SymbolColor, SymbolInterpol);
		}

		/// <summary>
		/// True when VarZ is the number of the symbol the plot takes (PLOT y * x = n), not further
		/// requests.
		/// </summary>
		private bool VarZIsSymbol
		{
			get
			{
				int n;
				return int.TryParse(VarZ, out n);
			}
		}

		/// <summary>
		/// A condition that holds when this family makes any plot: a choice of one of its
		/// sub-groups is on.
		/// </summary>
		public virtual string AnyPlotsGeneratedConditionalSyntax
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (Property p in Properties)
					if (p is PropertyGroup)
						sb.AppendFormat("{0}pGroup:{1}.pGroup:{2}.any(true)", sb.Length > 0 ? " | " : string.Empty, Name, p.Name);
				return sb.Length > 0 ? "(" + Condition + " & (" + sb.ToString() + "))" : "false";
			}
		}

		/// <summary>
		/// True for a family that writes a plotting step of its own (on other data), after the
		/// step of the others.
		/// </summary>
		public virtual bool OwnStep
		{
			get { return false; }
		}

		/// <summary>
		/// Piece index of the plot that VarX, VarY and the rest describe.
		/// </summary>
		public override string GARRETRACode(int index)
		{
			StringBuilder sb = new StringBuilder();
			switch (index)
			{
				case 0:
					sb.Append(SymbolStatement());
					if (VarXLabel.Length > 0)
						sb.AppendFormat("AXIS1 LABEL=(ANGLE=90 \"{0}\");\r\n", VarXLabel.Replace("\"", "\"\""));
					else
						sb.Append("AXIS1 LABEL=(ANGLE=90);\r\n");
					if (VarYLabel.Length > 0)
						sb.AppendFormat("AXIS2 LABEL=(\"{0}\");\r\n", VarYLabel.Replace("\"", "\"\""));
					else
						sb.Append("AXIS2;\r\n");
					break;
				case 1:
					sb.AppendFormat("\tPLOT {0} * {1}", VarX, VarY);
					if (VarZIsSymbol)
						sb.Append(" = ").Append(VarZ);
					else if (VarZ.Length > 0)
						sb.Append(' ').Append(VarZ);
					break;
				case 2:
					sb.Append(" /");
					if (VarZ.Length > 0 && !VarZIsSymbol)
						sb.Append(" OVERLAY");
					PropertyBool vaxis = GetPropertyBool("ShowVaxisStatement");
					if (vaxis == null || vaxis.Value)
						sb.Append(" VAXIS=AXIS1");
					sb.Append(" HAXIS=AXIS2");
					if (ShowVrefOption)
						sb.Append(" VREF=0");
					sb.Append(";\r\n");
					break;
			}
			return sb.ToString();
		}

		/// <summary>
		/// Adds a sub-group of plot choices, one bool Properties_&lt;kind&gt; for each kind, and
		/// registers the custom-code places Plots_Before_&lt;prefix&gt;&lt;kind&gt; and
		/// Plots_&lt;prefix&gt;&lt;kind&gt;_BeforeSemicolon of each.
		/// </summary>
		protected PropertyGroup AddPlotChoices(string groupName, string prefix, string[] kinds, string condition)
		{
			PropertyGroup group = new PropertyGroup(groupName, this);
			group.Description = TaskString(groupName + ".Description");
			foreach (string kind in kinds)
			{
				PropertyBool p = new PropertyBool("Properties_" + kind, group);
				p.Description = TaskString(prefix + kind + ".Description");
				p.FalseWhenDisabled = true;
				if (condition != null)
					p.Condition.SetExpression(condition, Model);
				group.Properties.Add(p);
				Model.State.CustomCode.Add(new CustomCodePiece("Plots_Before_" + prefix + kind, this));
				Model.State.CustomCode.Add(new CustomCodePiece("Plots_" + prefix + kind + "_BeforeSemicolon", this));
			}
			Properties.Add(group);
			return group;
		}

		/// <summary>
		/// One plot with its custom-code places, for the fields as set.
		/// </summary>
		protected string OnePlot(string prefix, string kind)
		{
			_plotsDescriptions.Add(PlotDescription);
			return GARRETRACode(0)
				+ Model.State.CustomCode["Plots_Before_" + prefix + kind].Code
				+ GARRETRACode(1)
				+ Model.State.CustomCode["Plots_" + prefix + kind + "_BeforeSemicolon"].Code
				+ GARRETRACode(2);
		}

		/// <summary>
		/// The variables of a role, none when the task lacks the role.
		/// </summary>
		protected VariableCollection RoleVariables(string role)
		{
			Role r = Model.State.Roles[role];
			return r == null ? new VariableCollection() : r.Variables;
		}

		protected string LabelOf(Variable v)
		{
			return DisplayVariableNameInsteadOfLabel ? v.Name : v.DisplayName;
		}
	}
}
