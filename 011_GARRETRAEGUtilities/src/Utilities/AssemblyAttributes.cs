using System;
using System.Reflection;

namespace GARRETRA.EG.Utilities
{
	/// <summary>
	/// The product name and version that the assembly of a type is marked with.
	/// </summary>
	public class AssemblyAttributes
	{
		private Assembly m_Assembly;

		public AssemblyAttributes(Type type)
		{
			m_Assembly = type.Assembly;
		}

		/// <summary>
		/// The product name; empty when the assembly names none.
		/// </summary>
		public string Product
		{
			get
			{
				AssemblyProductAttribute product = (AssemblyProductAttribute)Attribute.GetCustomAttribute(m_Assembly, typeof(AssemblyProductAttribute));
				return null == product ? string.Empty : product.Product;
			}
		}

		/// <summary>
		/// The version of the assembly, such as 1.0.0.0.
		/// </summary>
		public string Version
		{
			get { return m_Assembly.GetName().Version.ToString(); }
		}
	}
}
