/*
 * String-keyed store of object values with add, update, remove, lookup, key check and clear.
 */
namespace caltaVan.SettingsUtilityTools.Collection;

public interface ICustomHashtable
{
    void Clear();
    void Add(string key, object value);
    void Remove(string key);
    void Update(string key, object value);
    object Get(string key);
    bool ExistsKey(string key);
}
