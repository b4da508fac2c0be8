/*
 * Writer callbacks, an internal untyped one and a public generic one, each taking a JsonWriter.
 */
namespace LitJson {
  internal delegate void ExporterFunc (object obj, JsonWriter writer);

  public delegate void ExporterFunc<T> (T obj, JsonWriter writer);
}
