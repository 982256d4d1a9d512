using System.IO;

namespace ICSharpCode.SharpZipLib.Zip
{
	/// <summary>
	/// Represents a source of data that can be evaluated multiple times.
	/// </summary>
	/// <seealso cref="ZipEntry"/>
	public interface IStaticDataSource
	{		
		/// <summary>
		/// Get the source of data.
		/// </summary>
		/// <returns>Returns a <see cref="Stream"/> providing data.</returns>
		Stream GetSource();
	}
}
