/*
 * Numbers every kind of scripting item from 0 to 17. The constructors of the classes shown, such
 * as StoredProcess, Task and TaskCode, store one of these values as the item's type.
 */
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting
{
	[GuidAttribute("C5F9A063-9BAF-4587-A7F0-34721F46EAC8")]
	public enum SASEGItemType
	{
		egLog                  = 0,
		egCode                 = 1,
		egData                 = 2,
		egQuery                = 3,
		egProcessFlow          = 4,
		egDocBuilder           = 5,
		egNote                 = 6,
		egResult               = 7,
		egTask                 = 8,
		egTaskCode             = 9,
		egQueryParameter       = 10,
		egOutputData           = 11,
		egStoredProcess        = 12,
		egStoredProcessParameter = 13,
		egPublishAction        = 14,
		egCube                 = 15,
		egCubeSlice            = 16,
		egCubeDetail           = 17
	}
}
