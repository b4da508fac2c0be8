/// <summary>
/// Two deserializer versions: v0 at zero and other at one.
/// </summary>
public enum EDeserializerVersion
{
  v0,
  other
}
