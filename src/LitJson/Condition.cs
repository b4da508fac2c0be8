/*
 * Internal enum of five conditions, from InArray at zero to Value.
 */
namespace LitJson {
  internal enum Condition {
    InArray,
    InObject,
    NotAProperty,
    Property,
    Value
  }
}
