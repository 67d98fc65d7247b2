/*
 * Sends progress, dialog and UI-state requests to whoever subscribes to AppNotification_Changed.
 * Each public method packs its arguments into an SPNotificationEventArgs with a notification type
 * and raises the event synchronously through OnSPNotification. InvokeMessageBox reads Result back
 * from that same args object after the handlers return, so its answer is whatever a handler wrote
 * there. With no subscriber it returns the default result.
 */
using System;

namespace GARRETRA.EG.StoredProcesses.Model
{
	public class AppNotification
	{
		public delegate void SPNotificationEventHandler(
			Object sender, 
			SPNotificationEventArgs args);

		public event SPNotificationEventHandler AppNotification_Changed;

		//
		// Removes the handlers whose target is of the specified type but is not
		// the object with the specified hash code
		//
		public void RemoveOrphanedHandlers(int hashCode, System.Type type)
		{
			if (AppNotification_Changed != null)
			{
				int i = AppNotification_Changed.GetInvocationList().Length;
				int j;
				for (j = 0; j < i; j++)
				{
					// The invocation list is fetched again on each pass because removing a handler
					// yields a new, shorter list.
					Object target = AppNotification_Changed.GetInvocationList()[j].Target;
					// Matches the exact runtime type only, so handlers on subclasses of type are
					// kept, as is the one whose target has the given hash code.
					if (target.GetType() == type &&
						target.GetHashCode() != hashCode)
					{
						AppNotification_Changed -= (SPNotificationEventHandler)AppNotification_Changed.GetInvocationList()[j];
						// Stepping back both the count and the index re-checks the slot the next
						// handler shifted into; with handlers A, B, C and B removed at j=1, i
						// becomes 2 and the next pass checks C at j=1.
						i--;
						j--;
					}
				}
			}
		}

		protected void OnSPNotification(SPNotificationEventArgs e)
		{
			if (AppNotification_Changed != null) 
			{
				AppNotification_Changed(this, e);
			}
		}

		public void SendSPNotification(
			String message,
			String caption,
			int totalSteps,
			int currentStep,
			EApplicationNotification notificationType)
		{
			SPNotificationEventArgs a = new SPNotificationEventArgs(
				message, caption, totalSteps, currentStep, notificationType);
			OnSPNotification(a);
		}

    public GARRETRA.EG.Utilities.UtilErrorDialog.EDialogResult InvokeMessageBox(
      String message,
      String caption,
      String details,
      GARRETRA.EG.Utilities.UtilErrorDialog.EButtons buttons,
      EApplicationNotification notificationType)
    {
      SPNotificationEventArgs a = new SPNotificationEventArgs(
			  message, caption, details, buttons, notificationType);
      // Starts from the default result so a call with no handler, or with a handler that never
      // sets Result, returns that default.
      a.Result = default(GARRETRA.EG.Utilities.UtilErrorDialog.EDialogResult);
      OnSPNotification(a);

			return a.Result;
    }

		public GARRETRA.EG.Utilities.UtilErrorDialog.EDialogResult InvokeMessageBox(
			String message,
			String caption,
			String details,
			GARRETRA.EG.Utilities.UtilErrorDialog.EButtons buttons,
			String customButton1Text,
			String customButton2Text,
			EApplicationNotification notificationType)
		{
			SPNotificationEventArgs a = new SPNotificationEventArgs(
				message, caption, details, buttons, customButton1Text, customButton2Text, notificationType);
			a.Result = default(GARRETRA.EG.Utilities.UtilErrorDialog.EDialogResult);
			OnSPNotification(a);

			return a.Result;
		}

		public void EndNotification() 
		{
			SPNotificationEventArgs a = new SPNotificationEventArgs(
				"", "", 0, 0, EApplicationNotification.EndNotification);
			OnSPNotification(a);
		}

		public void AdvanceBar() 
		{
			SPNotificationEventArgs a = new SPNotificationEventArgs(
				"", "", -1, 0, EApplicationNotification.AdvanceBar);
			OnSPNotification(a);
		}

    /// <summary>
    /// Passes -1 as the total step count, while the two-argument overload passes the caller's
    /// maximum.
    /// </summary>
    public void SetBar(int barValue) 
		{
			SPNotificationEventArgs a = new SPNotificationEventArgs(
				"", "", -1, barValue, EApplicationNotification.SetBar);
			OnSPNotification(a);
		}

    public void SetBar(int barValue, int barMaxValue) 
		{
			SPNotificationEventArgs a = new SPNotificationEventArgs(
				"", "", barMaxValue, barValue, EApplicationNotification.SetBar);
			OnSPNotification(a);
		}

		public void FinishBar() 
		{
			SPNotificationEventArgs a = new SPNotificationEventArgs(
				"", "", -1, 0, EApplicationNotification.FinishBar);
			OnSPNotification(a);
		}

	    public void SuppressUI()
	    {
			    SPNotificationEventArgs a = new SPNotificationEventArgs("", "", -1, 0, EApplicationNotification.SuppressUI);
			    OnSPNotification(a);
	    }

	    public void EnableUI()
	    {
			    SPNotificationEventArgs a = new SPNotificationEventArgs("", "", -1, 0, EApplicationNotification.EnableUI);
			    OnSPNotification(a);
	    }
  }
}
