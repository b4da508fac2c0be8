/// <summary>
/// This file defines the order of enums sent over network, so please do not
/// change order of the enums. If you need new type, add to the bottom.
/// The version 1 of the Deserializer relies on this.
/// </summary>


  public enum InfluenceType
  {
    /// <summary>
    /// Position is the wire value; keep none at zero and append after neutral.
    /// </summary>
    none,
    positive,
    negative,
	neutral
}
