/*
 * Sets the emotion on headStateSwitcher each time the sibling State is entered. The emotion is
 * fixed in the inspector and has no setter in code.
 */
using UnityEngine;
using MStates;

namespace MStates
{
    public class EnterSetEmotion : MonoBehaviour
    {
        [SerializeField]
        private HeadStateSwitcher headStateSwitcher;
        [SerializeField]
        private Emotion emotion;

        private void Awake()
        {
            State state = GetComponent<State>();
            state.OnEnter += OnEnter;
        }
        private void OnEnter()
        {
            headStateSwitcher.SetEmotion(emotion);
        }
    }
}
