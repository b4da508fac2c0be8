/*
 * On entering the sibling State, passes shouldTalk to headStateSwitcher.SetTalking, so this one
 * component can either start or stop talking.
 */
using UnityEngine;
using MStates;

namespace MStates
{
	public class EnterSetTalking : MonoBehaviour
	{
		[SerializeField]
		private HeadStateSwitcher headStateSwitcher;
		[SerializeField]
		private bool shouldTalk;

		private void Awake()
		{
			State state = GetComponent<State>();
			state.OnEnter += OnEnter;
		}
		private void OnEnter()
		{
			headStateSwitcher.SetTalking(shouldTalk);
		}
	}
}
