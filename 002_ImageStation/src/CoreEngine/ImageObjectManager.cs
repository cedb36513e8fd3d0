using System.IO;

namespace CoreEngine
{
	/// <summary>
	/// Looks after the working files of the program's image objects.
	/// </summary>
	public static class ImageObjectManager
	{
		/// <summary>
		/// Folder under the system temp path where image objects keep their working files.
		/// </summary>
		internal static readonly string TempDir = Path.Combine(Path.GetTempPath(), "ImageStation");

		/// <summary>
		/// Deletes the temp folder with all it holds, when it exists.
		/// </summary>
		public static void ClearTempDirs()
		{
			if(Directory.Exists(TempDir))
			{
				Directory.Delete(TempDir, true);
			}
		}
	}
}
