namespace LitJson {
  /// <summary>
  /// Typed exporter for custom serialization of T into writer.
  /// </summary>
  public delegate void ExporterFunc<T> (T obj, JsonWriter writer);
}
