namespace GARRETRA.EG.Utilities
{
	/// <summary>
	/// The formats graphs are made in. Some formats have a second name, which means the same
	/// format.
	/// </summary>
	public enum GarretraGraphDevice
	{
		ActiveX,
		Java,
		Jpeg,
		JPEG = Jpeg,
		Gif,
		GIF = Gif,
		ActiveXImageGraphRegion,
		ActiveXImage = ActiveXImageGraphRegion,
		JavaImageGraphRegion,
		JavaImage = JavaImageGraphRegion,
		GarretraEmf,
		SASEMF = GarretraEmf
	}
}
