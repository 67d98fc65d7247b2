/*
 * Carries one notification from AppNotification to its handlers, tagged by its notification type.
 * The payload is either progress data (message, caption, step counts) or dialog data (details,
 * buttons, custom button texts). Result is the value that travels back: a handler writes it and
 * the sender reads it after the event returns.
 */
using System;
using GARRETRA.EG.Utilities;

namespace GARRETRA.EG.StoredProcesses.Model
{
	public class SPNotificationEventArgs : EventArgs
	{
		/// <summary>
		/// Type and step counts have no setter, so they stay as the constructor set them.
		/// </summary>
		EApplicationNotification m_notificationType;

		public EApplicationNotification NotificationType
		{
			get { return m_notificationType;}
		}

		String m_message;
		public String Message
		{
			get { return m_message;}
			set { m_message = value;}
		}

    String m_details;
    public String Details
    {
      get { return m_details; }
      set { m_details = value; }
    }

    String m_caption;
    public String Caption
    {
      get { return m_caption; }
      set { m_caption = value; }
    }

    int m_totalSteps;
		public int TotalSteps
		{
			get { return m_totalSteps;}
		}

    int m_currentStep;
		public int CurrentStep
		{
			get { return m_currentStep;}
		}

    UtilErrorDialog.EButtons m_buttons;
    public UtilErrorDialog.EButtons Buttons
    {
      get { return m_buttons; }
			set { m_buttons = value; }
    }

		String m_customButton1Text;
		public String CustomButton1Text
		{
			get { return m_customButton1Text; }
			set { m_customButton1Text = value; }
		}

		String m_customButton2Text;
		public String CustomButton2Text
		{
			get { return m_customButton2Text; }
			set { m_customButton2Text = value; }
		}

    UtilErrorDialog.EDialogResult m_result;
		public  UtilErrorDialog.EDialogResult Result
		{
			get { return m_result; }
			set { m_result = value; }
    }

		/// <summary>
		/// Progress form: details stay null and buttons keep the enum default, while both custom
		/// button texts become empty strings.
		/// </summary>
		public SPNotificationEventArgs(
			String message,
			String caption,
			int totalSteps,
			int currentStep,
			EApplicationNotification notificationType)
		{
			m_message = message;
			m_totalSteps = totalSteps;
			m_currentStep = currentStep;
			m_notificationType = notificationType;
			m_caption = caption;
			m_customButton1Text = String.Empty;
			m_customButton2Text = String.Empty;
		}

    /// <summary>
    /// Dialog form without custom buttons: step counts stay 0 and the custom texts are empty
    /// strings.
    /// </summary>
    public SPNotificationEventArgs(
      String message,
      String caption,
      String details,
      UtilErrorDialog.EButtons buttons,
      EApplicationNotification notificationType)
    {
      m_message = message;
      m_details = details;
      m_buttons = buttons;
      m_notificationType = notificationType;
      m_caption = caption;
			m_customButton1Text = String.Empty;
			m_customButton2Text = String.Empty;
		}

		/// <summary>
		/// Custom button texts are stored as passed, so a null argument stays null here, unlike in
		/// the other constructors.
		/// </summary>
		public SPNotificationEventArgs(
			String message,
			String caption,
			String details,
			UtilErrorDialog.EButtons buttons,
			String customButton1Text,
			String customButton2Text,
			EApplicationNotification notificationType)
		{
			m_message = message;
			m_details = details;
			m_buttons = buttons;
			m_notificationType = notificationType;
			m_caption = caption;
			m_customButton1Text = customButton1Text;
			m_customButton2Text = customButton2Text;
		}

	}
}
