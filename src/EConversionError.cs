/// <summary>
/// Lists eleven conversion error codes, numbered from connProblem at zero.
/// </summary>
public enum EConversionError
{
  connProblem,
  emptyCaptcha,
  emptyEmail,
  incorrectEmail,
  registrationFail,
  updateFail,
  authFail,
  scoreFail,
  missionsFail,
  rewardsFail,
  startFail
}
