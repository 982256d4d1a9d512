namespace ICSharpCode.SharpZipLib.Zip
{
	/// <summary>
	/// The possible ways of compressing and decompressing data
	/// </summary>
	public enum CompressionMethod
	{
		/// <summary>
		/// The data will be stored
		/// </summary>
		Stored = 0,
		/// <summary>
		/// The data will be deflated
		/// </summary>
		Deflated = 8,
		/// <summary>
		/// An extension to deflate with a 64KB window.
		/// </summary>
		Deflate64 = 9,
		/// <summary>
		/// BZip2 compression.
		/// </summary>
		BZip2 = 11,
		/// <summary>
		/// WinZip special for AES encryption.
		/// </summary>
		WinZipAES = 99,
	}
}
