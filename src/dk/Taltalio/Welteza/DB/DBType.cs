/*
 * Two database kinds: SQLite at zero and other at one.
 */
namespace dk.Taltalio.Welteza.DB
{
  public enum DBType
  {
    SQLite,
    other
  }
}
