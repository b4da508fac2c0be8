/// <summary>
/// Two deserializer kinds: gameProgression at zero and other at one.
/// </summary>
public enum EDeserializerType
{
  gameProgression,
  other
}
