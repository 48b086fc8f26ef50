/*
 * Requests the compatible versions; the void signature means results come back another way.
 */
namespace Services.Interface
{
    public interface IGetVersions
    {
        void GetCompatibleVersions();
    }
}
