namespace CoreEngine
{
	/// <summary>
	/// An image handled by the program.
	/// </summary>
	public class ImageObject
	{
		/// <summary>
		/// Resolution (DPI) of images written to PDF; ScanOptions.Resolution sets it.
		/// </summary>
		public static int DefaultPdfDpi { get; set; }
	}
}
