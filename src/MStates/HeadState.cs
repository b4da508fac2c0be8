/*
 * Describes one head pose in a state graph, marked with whether it talks and which emotion it
 * shows. It lists the poses that differ in talking and in emotion, and switches the shared
 * StateSwitcher to them. A request is resolved from the current head state's own variant lists, so
 * only poses linked there can be reached.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MStates
{
    public class HeadState : State
    {
        [SerializeField] private StateSwitcher stateSwitcher;
        [SerializeField] private bool shouldTalk;
        [SerializeField] private List<HeadState> talkVariants;
        [SerializeField] private Emotion emotion;
        [SerializeField] private List<HeadState> emotionVariants;

        public void SetEmotionalState(Emotion emotion)
        {
            // Find returns the first variant with that emotion; with none linked the request is
            // ignored and the head stays as it is.
            State state = emotionVariants.Find(e => e.Emotion == emotion);
            if (state == null)
            {
                return;
            }

            stateSwitcher.SetState(state);
        }

        public void SetMouthState(bool shouldTalk)
        {
            // The first variant whose talk flag matches is used; if none is listed, nothing
            // changes.
            State state = talkVariants.Find(t => t.ShouldTalk == shouldTalk);
            if (state == null)
            {
                return;
            }

            stateSwitcher.SetState(state);
        }

        public bool ShouldTalk
        {
            get { return shouldTalk; }
        }

        public Emotion Emotion
        {
            get { return emotion; }
        }
    }
}
