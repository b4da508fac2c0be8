/*
 * Declares a screen type that adds nothing to CMScreen's behaviour.
 */
using UnityEngine;

public class CMBattlesLandingScreen : CMScreen {
}
