/*
 * Lets the user build a model's effect list from the variables in the task's CLASS and INDEP
 * roles. The base class calls UpdateFromState when the bound PropertyGLMEffects or its task's
 * state changes. That call refills both list boxes and keeps the variables that were chosen. The
 * three buttons only change the property's Effects collection, and the list boxes show the change
 * the next time UpdateFromState runs.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework.SmartControls
{
	/// <summary>
	/// The builder of model effects, bound to a PropertyGLMEffects: the variables of the
	/// CLASS and INDEP roles on the left, the effects on the right, and buttons that add the
	/// variables chosen as main effects or as one crossed effect, and remove an effect.
	/// </summary>
	public class SASGLMModel : SmartUserControl
	{
		private ListBox m_Variables = new ListBox();
		private ListBox m_Effects = new ListBox();
		private Button m_MainButton = new Button();
		private Button m_CrossButton = new Button();
		private Button m_RemoveButton = new Button();
		private bool m_bForceNotVisible;

		public SASGLMModel()
		{
			// Several variables can be chosen at once, which a crossed effect needs.
			m_Variables.SelectionMode = SelectionMode.MultiExtended;
			// Lets LayoutParts give the lists an exact height instead of a whole number of rows.
			m_Variables.IntegralHeight = false;
			m_Effects.IntegralHeight = false;
			m_MainButton.Text = "Main";
			m_CrossButton.Text = "Cross";
			m_RemoveButton.Text = "Remove";
			m_MainButton.Click += new EventHandler(OnMainClick);
			m_CrossButton.Click += new EventHandler(OnCrossClick);
			m_RemoveButton.Click += new EventHandler(OnRemoveClick);
			Controls.AddRange(new Control[] { m_Variables, m_Effects, m_MainButton, m_CrossButton, m_RemoveButton });
			LayoutParts();
		}

		public bool ForceNotVisible
		{
			get { return m_bForceNotVisible; }
			set
			{
				m_bForceNotVisible = value;
				if (value)
					Visible = false;
			}
		}

		private PropertyGLMEffects Effects
		{
			get { return Property as PropertyGLMEffects; }
		}

		/// <summary>
		/// Adds each variable chosen as a main effect that the model lacks.
		/// </summary>
		private void AddMainEffects()
		{
			foreach (Variable v in SelectedVariables())
				AddEffect(v.Name, IsClassVariable(v.Name));
		}

		/// <summary>
		/// Adds the crossing of the variables chosen (two or more).
		/// </summary>
		private void AddCrossedEffect()
		{
			ArrayList vars = SelectedVariables();
			if (vars.Count < 2)
				return;
			// If A (a CLASS variable) and B (an INDEP variable) are selected, the effect is A*B,
			// with classOnly false because B is not a CLASS variable.
			string[] names = new string[vars.Count];
			bool classOnly = true;
			for (int i = 0; i < vars.Count; i++)
			{
				names[i] = ((Variable)vars[i]).Name;
				classOnly = classOnly && IsClassVariable(names[i]);
			}
			AddEffect(string.Join("*", names), classOnly);
		}

		/// <summary>
		/// Removes the effect chosen.
		/// </summary>
		private void RemoveSelectedEffect()
		{
			PropertyGLMEffects effects = Effects;
			int index = m_Effects.SelectedIndex;
			if (effects == null || index < 0)
				return;
			// The effects list box is filled in the order of Effects, so its selected index points
			// at the same effect. The collection is then cleared and refilled with every other
			// effect, in order.
			ArrayList keep = new ArrayList();
			foreach (PropertyGLMEffects.Effect e in effects.Effects)
				keep.Add(e);
			keep.RemoveAt(index);
			effects.Effects.Clear();
			foreach (PropertyGLMEffects.Effect e in keep)
				effects.Effects.Add(e.Name, e.FriendlyName, e.ClassOnly);
		}

		protected override void UpdateFromState()
		{
			m_Variables.BeginUpdate();
			// The selection is read before the items are cleared, and each listed variable found
			// in it is selected again.
			ArrayList selected = SelectedVariables();
			m_Variables.Items.Clear();
			foreach (Variable v in CandidateVariables())
			{
				m_Variables.Items.Add(v);
				if (selected.Contains(v))
					m_Variables.SetSelected(m_Variables.Items.Count - 1, true);
			}
			m_Variables.EndUpdate();
			m_Effects.Items.Clear();
			if (Effects != null)
				foreach (PropertyGLMEffects.Effect e in Effects.Effects)
					m_Effects.Items.Add(e.FriendlyName);
			base.UpdateFromState();
			// The base call has just set Visible from the condition, so a forced hide has to be
			// applied again after it.
			if (m_bForceNotVisible)
				Visible = false;
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			LayoutParts();
		}

		private void LayoutParts()
		{
			int buttonWidth = 70;
			// With a client width of 400, each list is (400 - 70 - 16) / 2 = 157 wide. The buttons
			// start at 165 and the effects list at 243, which leaves 8 pixels on each side of the
			// buttons.
			int listWidth = Math.Max(40, (ClientSize.Width - buttonWidth - 16) / 2);
			int height = Math.Max(40, ClientSize.Height);
			m_Variables.Bounds = new Rectangle(0, 0, listWidth, height);
			m_MainButton.Bounds = new Rectangle(listWidth + 8, 0, buttonWidth, 24);
			m_CrossButton.Bounds = new Rectangle(listWidth + 8, 30, buttonWidth, 24);
			m_RemoveButton.Bounds = new Rectangle(listWidth + 8, 60, buttonWidth, 24);
			m_Effects.Bounds = new Rectangle(listWidth + buttonWidth + 16, 0, listWidth, height);
		}

		private ArrayList CandidateVariables()
		{
			ArrayList vars = new ArrayList();
			if (Property == null || Property.Model == null)
				return vars;
			// CLASS variables come before INDEP ones, and a role the state lacks adds nothing.
			foreach (string role in new string[] { "RoleCLASS", "RoleINDEP" })
				if (Property.Model.State.Roles.Contains(role))
					foreach (Variable v in Property.Model.State.Roles[role].Variables)
						vars.Add(v);
			return vars;
		}

		private ArrayList SelectedVariables()
		{
			ArrayList vars = new ArrayList();
			foreach (object o in m_Variables.SelectedItems)
				vars.Add(o);
			return vars;
		}

		private bool IsClassVariable(string name)
		{
			RoleCollection roles = Property.Model.State.Roles;
			return roles.Contains("RoleCLASS") && roles["RoleCLASS"].Variables.Contains(name);
		}

		private void AddEffect(string name, bool classOnly)
		{
			PropertyGLMEffects effects = Effects;
			if (effects == null)
				return;
			// An effect whose name is already present is not added again. A new effect's friendly
			// name is its name.
			foreach (PropertyGLMEffects.Effect e in effects.Effects)
				if (e.Name == name)
					return;
			effects.Effects.Add(name, name, classOnly);
		}

		private void OnMainClick(object sender, EventArgs e)
		{
			AddMainEffects();
		}

		private void OnCrossClick(object sender, EventArgs e)
		{
			AddCrossedEffect();
		}

		private void OnRemoveClick(object sender, EventArgs e)
		{
			RemoveSelectedEffect();
		}
	}
}
