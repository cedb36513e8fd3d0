/*
 * Declares a contract for objects that supply a LoadingManagerFilter when asked.
 */
namespace Utilities
{
    public interface ILoadable
    {
         LoadingManagerFilter GetFilter();
    }


}
