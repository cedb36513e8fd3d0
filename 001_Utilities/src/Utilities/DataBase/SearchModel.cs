namespace Utilities.DataBase
{
    /// <summary>
    /// Search model passed to <see cref="ISqlSearchHelper.GenerateSqlSearchScript"/>; its content is defined by the implementations.
    /// </summary>
    public class SearchModel
    {
    }
}
