/*
 * Declares event kinds and a four-byte pixel in blue, green, red, alpha order.
 */
namespace SCTX
{
	internal enum EventKind
	{
		Geometry,
		Image,
		Overlay,
		OverlayImage,
		OverlayPosition,
		Terminated
	}
	internal struct PixelData
	{
		public byte Blue;
		public byte Green;
		public byte Red;
		public byte Alpha;
	}
}
