/*
 * Key and optional value for the persistence service; Value defaults to null, so a key alone is
 * enough for a read.
 */
namespace Data
{
    public struct PersistanceInputData
    {
        public string Key { get; }
        public string Value { get; }

        public PersistanceInputData(string key, string value = null)
        {
            Key = key;
            Value = value;
        }
    }
}
