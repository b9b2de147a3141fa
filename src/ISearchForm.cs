/*
 * Declares an interface with no members, so implementing it adds no behavior.
 */
namespace torrelio
{
    public interface ISearchForm {}
}
