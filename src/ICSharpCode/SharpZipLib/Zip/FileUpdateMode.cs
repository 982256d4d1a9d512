namespace ICSharpCode.SharpZipLib.Zip
{
	#region Enumerations
	/// <summary>
	/// Defines the possible values to be used for the <see cref="ZipFile.CommitUpdate"/>.
	/// </summary>
	public enum FileUpdateMode {
		/// <summary>
		/// Perform all updates on temporary files ensuring that the original file is saved.
		/// </summary>
		Safe,
		/// <summary>
		/// Update the archive directly, which is faster but less safe.
		/// </summary>
		Direct,
	}
	#endregion
}
