/// <summary>
/// Two language codes: EN at zero and other at one.
/// </summary>
public enum ELanguage
{
  EN,
  other
}
