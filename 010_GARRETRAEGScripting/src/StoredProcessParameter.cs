/*
 * Adapts one metadata property of a stored process to the ISASEGStoredProcessParameter contract.
 * The class keeps no state of its own besides that property. Every member reads from it or writes
 * through it, so setting Value changes the property at once.
 */
using System;
using System.Runtime.InteropServices;
using GARRETRA.EG.ProjectElements;
using GARRETRA.EG.Scripting;
using GARRETRAMetadata;

namespace GARRETRA.EG.Scripting
{
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("")]
	[Guid("6B048E1F-F3CC-442c-9F8D-DD0BEE595D3B")]
	public class StoredProcessParameter:Element, ISASEGStoredProcessParameter
	{
		protected IProperty _property;

		public StoredProcessParameter(object parent, IProperty property)
			: base(parent, null)
		{
			this.type = SASEGItemType.egStoredProcessParameter;
			this._property = property;
		}

		/// <summary>
		/// Name and GARRETRAVariableName both return the property name.
		/// </summary>
		public override string Name
		{
			get
			{
				return this._property.Name;
			}
		}

		#region ISASEGStoredProcessParameter Members

		public string Value
		{
			get
			{
				return this._property.Value;
			}
			set
			{
				this._property.Value = value;
			}
		}

		public string UserPrompt
		{
			get
			{
				// UserPrompt maps to the property's Label.
				return this._property.Label;
			}
		}

		public string DefaultValue
		{
			get
			{
				return this._property.DefaultValue;
			}
		}

		public string Description
		{
			get
			{
				return this._property.Description;
			}
		}

		/// <summary>
		/// This Type is the property's type string. It differs from the item type stored in the
		/// type field.
		/// </summary>
		public string Type
		{
			get
			{
				return this._property.Type;
			}
		}

		public bool Expert
		{
			get
			{
				return this._property.Expert;
			}
		}

		public bool Required
		{
			get
			{
				return this._property.Required;
			}
		}

		public bool Modifiable
		{
			get
			{
				return this._property.Modifiable;
			}
		}

		public bool Visible
		{
			get
			{
				return this._property.Visible;
			}
		}

		public string GARRETRAVariableName
		{
			get
			{
				return this._property.Name;
			}
		}
		#endregion
	}
}
