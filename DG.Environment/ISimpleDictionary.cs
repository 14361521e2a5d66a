namespace DG.Environment
{
    /// <summary>
    /// A store of named values. Common keeps the program's environment (company, user, server...)
    /// in one, so that a host (the web application) can give each session or thread its own.
    /// </summary>
    public interface ISimpleDictionary
    {
        string[] Keys { get; }
        void Add(string key, object value);
        object this[string key] { get; set; }
        bool ContainsKey(string key);
        bool Remove(string key);
    }
}
