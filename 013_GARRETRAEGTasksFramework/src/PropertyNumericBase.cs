namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// A number setting: its bounds, how it is checked and whether it may be left undefined.
	/// Its code is "[OPTION=]value"; an undefined value writes nothing.
	/// </summary>
	public abstract class PropertyNumericBase : Property
	{
		private ValidationType m_Validation = ValidationType.None;
		private bool m_bAllowUndefinedValue;
		private bool m_bValueIsUndefined;
		private double m_dMax = double.MaxValue;
		private double m_dMin = double.MinValue;
		private int m_nDecimalPlaces = -1;

		protected PropertyNumericBase(string name, TaskModel model)
			: base(name, model)
		{
		}

		protected PropertyNumericBase(string name, PropertyGroup owner)
			: base(name, owner)
		{
		}

		public ValidationType Validation
		{
			get { return m_Validation; }
			set { m_Validation = value; }
		}

		public bool AllowUndefinedValue
		{
			get { return m_bAllowUndefinedValue; }
			set { m_bAllowUndefinedValue = value; }
		}

		public bool ValueIsUndefined
		{
			get { return m_bValueIsUndefined; }
			set
			{
				if (m_bValueIsUndefined == value)
					return;
				m_bValueIsUndefined = value;
				OnValueChanged();
			}
		}

		public double Max
		{
			get { return m_dMax; }
			set { m_dMax = value; }
		}

		public double Min
		{
			get { return m_dMin; }
			set { m_dMin = value; }
		}

		public int DecimalPlaces
		{
			get { return m_nDecimalPlaces; }
			set { m_nDecimalPlaces = value; }
		}

		/// <summary>
		/// The value as the program writes it (invariant culture).
		/// </summary>
		public abstract string ValueAsString { get; }

		/// <summary>
		/// The value as a number, for checks and conditions.
		/// </summary>
		public abstract double NumericValue { get; }

		/// <summary>
		/// True when the value is defined and fits the bounds the Validation asks for.
		/// </summary>
		public bool IsValid
		{
			get
			{
				if (m_bValueIsUndefined)
					return m_bAllowUndefinedValue;
				double v = NumericValue;
				switch (m_Validation)
				{
					case ValidationType.Range:
					case ValidationType.MinMax:
						return v >= m_dMin && v <= m_dMax;
					case ValidationType.vaStrictAndNonZero:
						return v > m_dMin && v < m_dMax && v != 0;
					default:
						return true;
				}
			}
		}

		protected override string CodeText()
		{
			if (m_bValueIsUndefined)
				return string.Empty;
			return OptionPrefix() + ValueAsString;
		}
	}
}
