/*
 * Converters that map one input to a result, an internal untyped one and a public generic one.
 */
using System;

namespace LitJson {
  internal delegate Object ImporterFunc (Object input);

  public delegate TValue ImporterFunc<TJson,TValue> (TJson input);
}
