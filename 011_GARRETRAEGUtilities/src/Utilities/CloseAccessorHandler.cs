/*
 * Signature of ICanBeInputData.AccessorClosing, raised before the accessor closes; ea by
 * reference.
 */
namespace GARRETRA.EG.Utilities
{
	public delegate void CloseAccessorHandler(object sender, ref ICBIDEventArgs ea);
}
