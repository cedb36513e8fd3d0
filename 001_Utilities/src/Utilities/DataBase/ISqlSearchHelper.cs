/*
 * Declares a contract that builds SQL search script text from a SearchModel and a connection
 * string.
 */
namespace Utilities.DataBase
{
    public interface ISqlSearchHelper
    {
        string GenerateSqlSearchScript(SearchModel searchModel, string connectionString);
    }
}
