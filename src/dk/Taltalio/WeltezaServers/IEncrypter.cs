/*
 * Encrypts either a string or a byte array with a string key and returns a string.
 */
namespace dk.Taltalio.WeltezaServers
{
  public interface IEncrypter
  {
    string Encrypt(string key, string str);
    string Encrypt(string key, byte[] bytes);
  }
}
