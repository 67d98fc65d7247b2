using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The coding of a CLASS variable of a logistic model (CodingStyle: EFFECT or REFERENCE),
	/// written after the variable as (PARAM=EFFECT) or (PARAM=REF).
	/// </summary>
	public class LogisticClassVariableProperties : VariableProperties
	{
		public LogisticClassVariableProperties(string name, TaskModel model)
			: base(name, model)
		{
			PropertyOptionList coding = new PropertyOptionList("CodingStyle", this);
			coding.Description = TaskString("CodingStyle.Description");
			coding.GARRETRAOption = "PARAM";
			coding.AppendCRLF = false;
			coding.Options.Add("EFFECT", "EFFECT", TaskString("CodingStyle_EFFECT"));
			coding.Options.Add("REFERENCE", "REF", TaskString("CodingStyle_REFERENCE"));
			coding.Value = coding.Options["EFFECT"];
			Properties.Add(coding);
		}

		public override string GARRETRACode()
		{
			string code = base.GARRETRACode();
			return code.Length == 0 ? string.Empty : "(" + code + ")";
		}
	}
}
