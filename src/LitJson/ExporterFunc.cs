namespace LitJson {
  /// <summary>
  /// Untyped form used internally; writes obj to writer as JSON.
  /// </summary>
  internal delegate void ExporterFunc (object obj, JsonWriter writer);
}
