/*
 * Battle list row for battles awaiting the opponent, with no added behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class CMUILineTheirTurn : CMUILine
{
}
