/*
 * Signature of the handlers of CredentialManager.DatasetPrompt.
 */
namespace GARRETRA.EG.DataAccess.Credentials
{
	public delegate void DatasetPromptEventHandler(object reserved, DatasetPromptEventArgs e);
}
