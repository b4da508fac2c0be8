/*
 * Battle list row for invitations you sent, using the base behaviour unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class CMUILineInvitationToThem : CMUILine
{
}
