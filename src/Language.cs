/// <summary>
/// Five languages, with English at zero and Chinese at four.
/// </summary>
public enum Language
{
  English,
  German,
  Russian,
  Arabic,
  Chinese
}
