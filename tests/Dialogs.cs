using System;
using System.Collections;
using System.Windows.Forms;
using Xunit;

namespace GARRETRAEG.Tests
{
	/// <summary>
	/// Answers the modal dialogs that a call opens, as a user would.
	/// </summary>
	internal static class Dialogs
	{
		private static readonly TimeSpan DEADLINE = TimeSpan.FromSeconds(30);

		/// <summary>
		/// Makes the call and answers the modal dialogs it opens, in turn, from a timer of this
		/// thread; a dialog of another thread is answered on its own thread. Past the deadline the
		/// timer closes every modal dialog still open, so that the call returns, and the test fails;
		/// it fails too when fewer dialogs were opened than answers given.
		/// </summary>
		public static void Answer(Action call, params Action<Form>[] answers)
		{
			ArrayList answered = new ArrayList();
			DateTime deadline = DateTime.Now + DEADLINE;
			bool bLate = false;
			using (Timer timer = new Timer())
			{
				timer.Interval = 100;
				timer.Tick += delegate(object sender, EventArgs e)
				{
					Form[] forms = new Form[Application.OpenForms.Count];
					((ICollection)Application.OpenForms).CopyTo(forms, 0);
					foreach (Form dialog in forms)
					{
						if (null == dialog || !dialog.Modal || !dialog.Visible)
						{
							continue;
						}
						if (DateTime.Now > deadline)
						{
							bLate = true;
							dialog.Invoke(new MethodInvoker(dialog.Close));
						}
						else if (!answered.Contains(dialog) && answered.Count < answers.Length)
						{
							answered.Add(dialog);
							dialog.Invoke(answers[answered.Count - 1], dialog);
							break;
						}
					}
				};
				timer.Start();
				call();
			}
			Assert.False(bLate, "A dialog was still open at the deadline.");
			Assert.Equal(answers.Length, answered.Count);
		}

		public static Control Find(Form dialog, string strName)
		{
			return dialog.Controls.Find(strName, true)[0];
		}

		/// <summary>
		/// Presses the dialog's button that has this text.
		/// </summary>
		public static void Press(Form dialog, string strText)
		{
			Button found = null;
			Stack controls = new Stack(dialog.Controls);
			while (null == found && controls.Count > 0)
			{
				Control control = (Control)controls.Pop();
				foreach (Control child in control.Controls)
				{
					controls.Push(child);
				}
				if (control is Button && control.Text.Replace("&", string.Empty) == strText)
				{
					found = (Button)control;
				}
			}
			found.PerformClick();
		}
	}
}
