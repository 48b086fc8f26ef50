/*
 * Shape that GetVersionsService parses the versions reply into with JsonUtility; only app is
 * passed on from it.
 */
namespace Data
{
    public struct CompatibleVerionsResponse
    {
        public string[] app;
        public string[] text;

        public CompatibleVerionsResponse(string[] app, string[] text)
        {
            this.app = app;
            this.text = text;
        }
    }
}
