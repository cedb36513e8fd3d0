using System.IO;

/// <summary>
/// Creates sub-directories for files written by the application (logs and the like).
/// </summary>
public static class FolderCreatorHelper
{
    /// <summary>
    /// Creates the sub-directory under the root directory and returns the full name of the file in it.
    /// </summary>
    /// <param name="rootDirectory">Root directory</param>
    /// <param name="subDirectory">Sub-directory path relative to the root, such as "/Log/Errors/"</param>
    /// <param name="replaceFile">An existing file with the same name is deleted</param>
    /// <param name="fileName">File name</param>
    /// <param name="createFile">The file is created at once when it does not exist</param>
    /// <returns>Full name of the file in the sub-directory</returns>
    public static string CreateWindowsSubDirectory(string rootDirectory, string subDirectory, bool replaceFile, string fileName, bool createFile)
    {
        // A leading separator would make Path.Combine drop the root, so the sub-path is taken as relative.
        string directory = Path.Combine(rootDirectory, subDirectory.Trim('/', '\\'));
        Directory.CreateDirectory(directory);

        string fullFileName = Path.Combine(directory, fileName);
        if (replaceFile && File.Exists(fullFileName))
        {
            File.Delete(fullFileName);
        }
        if (createFile && !File.Exists(fullFileName))
        {
            File.Create(fullFileName).Dispose();
        }
        return fullFileName;
    }
}
