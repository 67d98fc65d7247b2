namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// A condition written in the task condition language (see ConditionExpression). It is
	/// evaluated each time Value is read, so it follows the state as it changes. No expression
	/// means true.
	/// </summary>
	public class StateCondition
	{
		private StateObject m_Owner;
		private string m_strExpression = string.Empty;
		private TaskModel m_Model;

		public StateCondition(StateObject owner)
		{
			m_Owner = owner;
		}

		public string Expression
		{
			get { return m_strExpression; }
		}

		public void SetExpression(string expression, TaskModel model)
		{
			m_strExpression = expression == null ? string.Empty : expression;
			m_Model = model;
		}

		/// <summary>
		/// The expression in parentheses, to be put into another expression.
		/// </summary>
		public override string ToString()
		{
			return m_strExpression.Trim().Length == 0 ? "true" : "(" + m_strExpression + ")";
		}

		public bool Value
		{
			get
			{
				if (m_strExpression.Trim().Length == 0)
					return true;
				TaskModel model = m_Model != null ? m_Model : (m_Owner != null ? m_Owner.Model : null);
				return ConditionExpression.Evaluate(m_strExpression, model, m_Owner);
			}
		}
	}
}
