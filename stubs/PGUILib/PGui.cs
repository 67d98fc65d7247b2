// Stand-in for the prompt-dialog COM library (PGUILib): a small Windows Forms dialog built from the
// add... calls. Controls go on the first page unless a tab control and its panels are added.
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;

namespace PGUILib
{
	/// <summary>
	/// The prompt dialog: one prompt label and one control per add... call.
	/// </summary>
	public class PGui : _DPGui
	{
		private const string DATE_FORMAT = "ddMMMyyyy";
		private const string TIME_FORMAT = "HH:mm:ss";
		private Form m_Form;
		private Hashtable m_htControls;
		private Hashtable m_htRequired;
		private Hashtable m_htRules;
		private int m_nLastId;

		public PGui()
		{
			clearControls();
		}

		public void clearControls()
		{
			if (null != m_Form)
			{
				m_Form.Dispose();
			}
			m_Form = new Form();
			m_Form.Text = "Parameters";
			m_Form.FormBorderStyle = FormBorderStyle.FixedDialog;
			m_Form.StartPosition = FormStartPosition.CenterScreen;
			m_Form.AutoSize = true;
			m_Form.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			FlowLayoutPanel page = NewPage();
			m_Form.Controls.Add(page);
			m_htControls = new Hashtable();
			m_htRequired = new Hashtable();
			m_htRules = new Hashtable();
			m_htControls[0] = page;
			m_nLastId = 0;
		}

		public int addTabControl(string strName)
		{
			TabControl tabs = new TabControl();
			tabs.Name = strName;
			tabs.Size = new System.Drawing.Size(360, 300);
			return AddToPanel(0, tabs);
		}

		public int addTabPanel(int nTabControl, string strName)
		{
			TabControl tabs = m_htControls[nTabControl] as TabControl;
			if (null == tabs)
			{
				return 0;
			}
			TabPage tab = new TabPage(strName);
			FlowLayoutPanel page = NewPage();
			page.Dock = DockStyle.Fill;
			tab.Controls.Add(page);
			tabs.TabPages.Add(tab);
			m_htControls[++m_nLastId] = page;
			return m_nLastId;
		}

		public int addDateControl(int nPanel, string strName, string strPrompt, string strDefault, short nRequired, short nConstant)
		{
			return AddDateTime(nPanel, strPrompt, strDefault, nConstant, DATE_FORMAT);
		}

		public int addDateTimeControl(int nPanel, string strName, string strPrompt, string strDefault, short nRequired, short nConstant)
		{
			return AddDateTime(nPanel, strPrompt, strDefault, nConstant, DATE_FORMAT + ":" + TIME_FORMAT);
		}

		public int addTimeControl(int nPanel, string strName, string strPrompt, string strDefault, short nRequired, short nConstant)
		{
			return AddDateTime(nPanel, strPrompt, strDefault, nConstant, TIME_FORMAT);
		}

		public int addText(int nPanel, string strPrompt)
		{
			Label text = new Label();
			text.AutoSize = true;
			text.Text = strPrompt;
			return AddToPanel(nPanel, text);
		}

		public int addMultiListBox(int nPanel, string strName, string strPrompt, string strDefault, short nRequired, short nConstant, string strRule, int nWidth)
		{
			ListBox list = new ListBox();
			list.SelectionMode = SelectionMode.MultiExtended;
			list.Items.AddRange(Lines(strRule));
			foreach (string strValue in Lines(strDefault))
			{
				int n = list.Items.IndexOf(strValue);
				if (n >= 0)
				{
					list.SetSelected(n, true);
				}
			}
			return AddInput(nPanel, strPrompt, list, nRequired, nConstant);
		}

		public int addOpenListBox(int nPanel, string strName, string strPrompt, string strDefault, short nRequired, short nConstant, string strRule, int nWidth)
		{
			return AddCombo(nPanel, strPrompt, strDefault, nRequired, nConstant, strRule, ComboBoxStyle.DropDown);
		}

		public int addClosedListBox(int nPanel, string strName, string strPrompt, string strDefault, short nRequired, short nConstant, string strRule)
		{
			int nId = AddCombo(nPanel, strPrompt, strDefault, nRequired, nConstant, strRule, ComboBoxStyle.DropDownList);
			setValidationRule(nId, 1, strRule);
			return nId;
		}

		public int addEditBox(int nPanel, string strName, string strPrompt, string strDefault, short nRequired, short nConstant, short nPassword, int nWidth, short nNumber)
		{
			TextBox box = new TextBox();
			box.Text = strDefault;
			box.UseSystemPasswordChar = nPassword != 0;
			box.MaxLength = nWidth > 0 ? nWidth : box.MaxLength;
			box.Tag = nNumber != 0;
			return AddInput(nPanel, strPrompt, box, nRequired, nConstant);
		}

		public void setValidationRule(int nControl, int nType, string strRule)
		{
			m_htRules[nControl] = Lines(strRule);
		}

		public int displayDialog()
		{
			FlowLayoutPanel page = (FlowLayoutPanel)m_htControls[0];
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			page.Controls.Add(ok);
			page.Controls.Add(cancel);
			m_Form.AcceptButton = ok;
			m_Form.CancelButton = cancel;
			return m_Form.ShowDialog() == DialogResult.OK ? 1 : 0;
		}

		public int IsOK(int nControl)
		{
			string strValue = get_Value(nControl);
			string[] allowed = m_htRules[nControl] as string[];
			TextBox box = m_htControls[nControl] as TextBox;
			double d;
			bool bOK = !(strValue.Length == 0 && m_htRequired.Contains(nControl))
				&& (null == allowed || strValue.Length == 0 || Array.IndexOf(allowed, strValue) >= 0)
				&& (null == box || !(bool)box.Tag || strValue.Length == 0
					|| double.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out d));
			return bOK ? 1 : 0;
		}

		/// <summary>
		/// The control's value: its text, the selected values one a line, or a date as 05MAR2011,
		/// a time as 14:30:00 and a datetime as 05MAR2011:14:30:00.
		/// </summary>
		public string get_Value(int nControl)
		{
			Control control = (Control)m_htControls[nControl];
			ListBox list = control as ListBox;
			DateTimePicker picker = control as DateTimePicker;
			if (null != list)
			{
				string[] values = new string[list.SelectedItems.Count];
				list.SelectedItems.CopyTo(values, 0);
				return string.Join("\n", values);
			}
			if (null != picker)
			{
				return picker.Value.ToString(picker.CustomFormat, CultureInfo.InvariantCulture).ToUpperInvariant();
			}
			return control.Text;
		}

		private static FlowLayoutPanel NewPage()
		{
			FlowLayoutPanel page = new FlowLayoutPanel();
			page.FlowDirection = FlowDirection.TopDown;
			page.WrapContents = false;
			page.AutoSize = true;
			page.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			page.Padding = new Padding(8);
			return page;
		}

		private static string[] Lines(string strText)
		{
			return (null == strText || strText.Length == 0) ? new string[0] : strText.Replace("\r", string.Empty).Split('\n');
		}

		private int AddDateTime(int nPanel, string strPrompt, string strDefault, short nConstant, string strFormat)
		{
			DateTimePicker picker = new DateTimePicker();
			picker.Format = DateTimePickerFormat.Custom;
			picker.CustomFormat = strFormat;
			picker.ShowUpDown = strFormat == TIME_FORMAT;
			DateTime value;
			if (DateTime.TryParseExact(strDefault, strFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
			{
				picker.Value = value;
			}
			return AddInput(nPanel, strPrompt, picker, 0, nConstant);
		}

		private int AddCombo(int nPanel, string strPrompt, string strDefault, short nRequired, short nConstant, string strRule, ComboBoxStyle style)
		{
			ComboBox combo = new ComboBox();
			combo.DropDownStyle = style;
			combo.Items.AddRange(Lines(strRule));
			combo.SelectedIndex = combo.Items.IndexOf(strDefault);
			if (style == ComboBoxStyle.DropDown)
			{
				combo.Text = strDefault;
			}
			return AddInput(nPanel, strPrompt, combo, nRequired, nConstant);
		}

		private int AddInput(int nPanel, string strPrompt, Control input, short nRequired, short nConstant)
		{
			if (0 == addText(nPanel, strPrompt))
			{
				return 0;
			}
			input.Enabled = nConstant == 0;
			input.Width = 300;
			int nId = AddToPanel(nPanel, input);
			if (nRequired != 0)
			{
				m_htRequired[nId] = true;
			}
			return nId;
		}

		private int AddToPanel(int nPanel, Control control)
		{
			FlowLayoutPanel page = m_htControls[nPanel] as FlowLayoutPanel;
			if (null == page)
			{
				return 0;
			}
			page.Controls.Add(control);
			m_htControls[++m_nLastId] = control;
			return m_nLastId;
		}
	}
}
