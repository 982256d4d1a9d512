using System;
using System.IO;

namespace ICSharpCode.SharpZipLib.Zip
{
	/// <summary>
	/// Provides dynamic data for entry when obtained is called.
	/// </summary>
	/// <seealso cref="ZipEntry"/>
	public interface IDynamicDataSource
	{
		/// <summary>
		/// Get a data source for an entry.
		/// </summary>
		/// <param name="entry">The entry to get data for.</param>
		/// <param name="name">The name used for the entry within the archive.</param>
		/// <returns>Returns a stream providing data or null if not available for entry.</returns>
		Stream GetSource(ZipEntry entry, String name);
	}
}
