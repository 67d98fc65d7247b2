using System;
using System.Drawing;
using System.Windows.Forms;

namespace GARRETRA.EG.Controls
{
	/// <summary>
	/// A group box that may enable and disable its controls with its check state. With
	/// AutoEnableDisable its caption is a check box, and its controls are enabled while it is
	/// checked.
	/// </summary>
	public class GARRETRAGroupBox : UserControl
	{
		private bool m_bAutoEnableDisable;
		private bool m_bChecked = true;
		private CheckBox m_CaptionBox = new CheckBox();

		public GARRETRAGroupBox()
		{
			m_CaptionBox.Visible = false;
			m_CaptionBox.AutoSize = true;
			m_CaptionBox.Location = new Point(6, 0);
			m_CaptionBox.Checked = m_bChecked;
			m_CaptionBox.CheckedChanged += new EventHandler(OnCaptionBoxCheckedChanged);
			Controls.Add(m_CaptionBox);
			SetStyle(ControlStyles.ResizeRedraw, true);
		}

		/// <summary>
		/// Raised when Checked changes.
		/// </summary>
		public event EventHandler CheckedChanged;

		public bool AutoEnableDisable
		{
			get { return m_bAutoEnableDisable; }
			set
			{
				m_bAutoEnableDisable = value;
				m_CaptionBox.Visible = value;
				EnableContents();
				Invalidate();
			}
		}

		public bool Checked
		{
			get { return m_bChecked; }
			set
			{
				if (m_bChecked == value)
					return;
				m_bChecked = value;
				m_CaptionBox.Checked = value;
				EnableContents();
				OnCheckedChanged(EventArgs.Empty);
			}
		}

		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				m_CaptionBox.Text = value;
				Invalidate();
			}
		}

		/// <summary>
		/// The room inside the frame, below the caption.
		/// </summary>
		public override Rectangle DisplayRectangle
		{
			get
			{
				Rectangle r = base.DisplayRectangle;
				int top = Font.Height + 2;
				return new Rectangle(r.X + 3, r.Y + top, Math.Max(0, r.Width - 6), Math.Max(0, r.Height - top - 3));
			}
		}

		protected virtual void OnCheckedChanged(EventArgs e)
		{
			if (CheckedChanged != null)
				CheckedChanged(this, e);
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			if (e.Control != m_CaptionBox && m_bAutoEnableDisable)
				e.Control.Enabled = m_bChecked;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			int middle = Font.Height / 2;
			Rectangle frame = new Rectangle(0, middle, Width - 1, Height - middle - 1);
			ControlPaint.DrawBorder3D(e.Graphics, frame, Border3DStyle.Etched);
			if (!m_bAutoEnableDisable && Text != null && Text.Length > 0)
			{
				Size size = TextRenderer.MeasureText(Text, Font);
				using (Brush back = new SolidBrush(BackColor))
					e.Graphics.FillRectangle(back, 6, 0, size.Width, size.Height);
				TextRenderer.DrawText(e.Graphics, Text, Font, new Point(6, 0), Enabled ? ForeColor : SystemColors.GrayText);
			}
		}

		private void OnCaptionBoxCheckedChanged(object sender, EventArgs e)
		{
			Checked = m_CaptionBox.Checked;
		}

		/// <summary>
		/// With AutoEnableDisable, enables the controls inside while checked.
		/// </summary>
		private void EnableContents()
		{
			if (!m_bAutoEnableDisable)
				return;
			foreach (Control c in Controls)
				if (c != m_CaptionBox)
					c.Enabled = m_bChecked;
		}
	}
}
