/*
 * Signature of Prompt handlers; GetCredentials passes null as the first argument.
 */
namespace GARRETRA.EG.DataAccess.Credentials
{
	public delegate void PromptEventHandler(object reserved, PromptEventArgs e);
}
