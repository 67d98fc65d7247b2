/*
 * Accessor-event signature; ea comes by reference, and a handler objects through Cancel.
 */
namespace GARRETRA.EG.Utilities
{
	public delegate void AccessorBeingUsedHandler(object sender, ref ICBIDEventArgs ea);
}
