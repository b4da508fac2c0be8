/*
 * Two request methods: GET at zero and POST at one.
 */
namespace dk.Taltalio.WeltezaServers
{
  public enum ERequestType
  {
    GET,
    POST
  }
}
