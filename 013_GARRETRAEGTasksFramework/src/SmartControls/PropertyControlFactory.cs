using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework.SmartControls
{
	/// <summary>
	/// Makes the smart controls that edit a property of any kind, for the panels that show
	/// a group of properties without a layout of their own.
	/// </summary>
	internal class PropertyControlFactory
	{
		public const int RowHeight = 24;

		/// <summary>
		/// Adds to made the controls for p, placed from (left, top) in the width given, bound
		/// to p; returns the top of the next row. Code fragments, and settings without a
		/// description (the task's own switches), get no control.
		/// </summary>
		public static int AddControls(IList made, Property p, int left, int top, int width)
		{
			if (!(p is PropertyGroup) && (p.Description == null || p.Description.Length == 0))
				return top;
			if (p is PropertyBool)
			{
				GARRETRACheckBox box = new GARRETRACheckBox();
				Place(box, left, top, width, RowHeight - 2);
				made.Add(box);
				box.Property = p;
				return top + RowHeight;
			}
			if (p is PropertyGroup || (p is PropertyOptionList && !((PropertyOptionList)p).MutuallyExclusive))
			{
				GARRETRACheckBoxGroup group = new GARRETRACheckBoxGroup();
				group.FitHeight = true;
				Place(group, left, top, width, RowHeight);
				made.Add(group);
				group.Property = p;
				return top + group.Height + 4;
			}
			if (p is PropertyGLMEffects)
			{
				SASGLMModel effects = new SASGLMModel();
				Place(effects, left, top, width, 200);
				made.Add(effects);
				effects.Property = p;
				return top + effects.Height + 4;
			}
			Control editor;
			if (p is PropertyOptionList)
			{
				GARRETRAComboBox combo = new GARRETRAComboBox();
				combo.DropDownStyle = ComboBoxStyle.DropDownList;
				combo.Property = p;
				editor = combo;
			}
			else if (p is PropertyNumericBase)
			{
				GARRETRANumericEdit edit = new GARRETRANumericEdit();
				edit.Property = p;
				editor = edit;
			}
			else if (p is PropertyConfidenceLevel)
			{
				GARRETRAConfidenceLevel level = new GARRETRAConfidenceLevel();
				level.Property = p;
				editor = level;
			}
			else if (p is PropertyUserItemList || p is PropertyString)
			{
				GARRETRAStringEdit edit = new GARRETRAStringEdit();
				edit.Property = p;
				editor = edit;
			}
			else if (p is PropertyNull)
				editor = null;
			else
				return top;
			GARRETRALabel label = new GARRETRALabel();
			label.Property = p;
			int labelWidth = editor == null ? width : width / 2;
			Place(label, left, top + 3, labelWidth - 4, RowHeight - 6);
			made.Add(label);
			if (editor != null)
			{
				Place(editor, left + labelWidth, top, width - labelWidth, RowHeight - 3);
				made.Add(editor);
			}
			return top + RowHeight;
		}

		private static void Place(Control c, int left, int top, int width, int height)
		{
			c.Location = new Point(left, top);
			c.Size = new Size(width, height);
			c.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		}
	}
}
