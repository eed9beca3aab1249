/*
 * Generic public delegates for typed import and export, plus a factory returning IJsonWrapper
 * instances.
 */
namespace LitJson
{
    #region Auxiliary Types
    public delegate void ExporterFunc<T> (T obj, JsonWriter writer);
    public delegate TValue ImporterFunc<TJson,TValue> (TJson input);

    public delegate IJsonWrapper WrapperFactory ();
    #endregion
}
