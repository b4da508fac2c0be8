/*
 * Declares a generic Deserialize that takes SerializationInfo, a StreamingContext and a T value.
 */
using System.Runtime.Serialization;

public interface IDeserializer
{
  T Deserialize<T>(SerializationInfo info, StreamingContext context, T data);
}
