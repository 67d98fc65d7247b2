/*
 * The handler type for StateChanged events, given the sender and the kind of change.
 */
namespace GARRETRA.EG.Tasks.Framework
{
	public delegate void StateChangedEventHandler(object sender, StateChangedEventArgs e);
}
