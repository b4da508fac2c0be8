/*
 * Six request data kinds, from register at zero to start at five.
 */
namespace dk.Taltalio.WeltezaServers
{
  public enum ERequestDataType
  {
    register,
    auth,
    score,
    mission,
    reward,
    start
  }
}
