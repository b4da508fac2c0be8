/// <summary>
/// Four conversion states, numbered from captcha at zero to missions.
/// </summary>
public enum EConversionState
{
  captcha,
  register,
  reward,
  missions
}
