/*
 * Same shape as the other accessor handlers, for events about protecting an accessor.
 */
namespace GARRETRA.EG.Utilities
{
	public delegate void ProtectAccessorHandler(object sender, ref ICBIDEventArgs ea);
}
