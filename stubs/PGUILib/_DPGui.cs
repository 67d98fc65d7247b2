// Stand-in for the prompt-dialog COM library (PGUILib): its interface, as far as the program uses
// it. Every add... call returns the id of the new control, 0 when it can't be added.
namespace PGUILib
{
	/// <summary>
	/// A prompt dialog built control by control: panels, prompts and inputs, each known by the id
	/// its add... call returns.
	/// </summary>
	public interface _DPGui
	{
		int addTabControl(string strName);
		int addTabPanel(int nTabControl, string strName);
		int addDateControl(int nPanel, string strName, string strPrompt, string strDefault, short nRequired, short nConstant);
		int addDateTimeControl(int nPanel, string strName, string strPrompt, string strDefault, short nRequired, short nConstant);
		int addTimeControl(int nPanel, string strName, string strPrompt, string strDefault, short nRequired, short nConstant);
		int addText(int nPanel, string strPrompt);
		int addMultiListBox(int nPanel, string strName, string strPrompt, string strDefault, short nRequired, short nConstant, string strRule, int nWidth);
		int addOpenListBox(int nPanel, string strName, string strPrompt, string strDefault, short nRequired, short nConstant, string strRule, int nWidth);
		int addClosedListBox(int nPanel, string strName, string strPrompt, string strDefault, short nRequired, short nConstant, string strRule);
		int addEditBox(int nPanel, string strName, string strPrompt, string strDefault, short nRequired, short nConstant, short nPassword, int nWidth, short nNumber);

		/// <summary>
		/// Sets the values a list control offers and accepts, one a line.
		/// </summary>
		void setValidationRule(int nControl, int nType, string strRule);
		void clearControls();

		/// <summary>
		/// Shows the dialog; 1 when the user pressed OK.
		/// </summary>
		int displayDialog();

		/// <summary>
		/// 1 when the control's value is acceptable (given if required, in the list of a closed list,
		/// a number in a number box).
		/// </summary>
		int IsOK(int nControl);
		string get_Value(int nControl);
	}
}
