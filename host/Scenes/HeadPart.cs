/*
 * Builds a head image with its own StateSwitcher child and one HeadState per Emotion, in a silent
 * and a talking form. The two forms are cross-linked so each state can reach its counterpart and
 * its siblings. The returned HeadStateSwitcher holds the switcher and uses the silent neutral
 * state as its awake state.
 */
using System;
using System.Collections.Generic;
using MStates;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// A head that shows an emotion and talks or not: a HeadState for each Emotion, silent and talking, each knowing
    /// its talk and emotion variants, under the head's own StateSwitcher; it wakes up neutral and silent.
    /// </summary>
    public static class HeadPart
    {
        public static HeadStateSwitcher Build(string name, Transform parent)
        {
            GameObject head = SceneTools.UI(name, parent, typeof(Image), typeof(HeadStateSwitcher));
            StateSwitcher switcher = SceneTools.UI("HeadStates", head.transform, typeof(StateSwitcher)).GetComponent<StateSwitcher>();
            List<HeadState> silent = new List<HeadState>();
            List<HeadState> talking = new List<HeadState>();
            // Enum.GetValues lists emotions sorted by value, so silent[i] and talking[i] always
            // hold the same emotion.
            foreach (Emotion emotion in Enum.GetValues(typeof(Emotion)))
            {
                silent.Add(State(switcher, emotion, false));
                talking.Add(State(switcher, emotion, true));
            }
            for (int i = 0; i < silent.Count; i++)
            {
                // talkVariants points to the same emotion with the talk flag flipped.
                // emotionVariants is the whole list of states that share this state's talk flag.
                SceneTools.Set(silent[i], "talkVariants", new List<HeadState> { talking[i] });
                SceneTools.Set(talking[i], "talkVariants", new List<HeadState> { silent[i] });
                SceneTools.Set(silent[i], "emotionVariants", silent);
                SceneTools.Set(talking[i], "emotionVariants", talking);
            }
            SceneTools.Set(head.GetComponent<HeadStateSwitcher>(), "stateSwitcher", switcher);
            // Indexing by (int)Emotion.Neutral matches the list position only if Emotion's values
            // run 0, 1, 2 and so on without gaps. For example, a value of 2 picks the third silent
            // state.
            SceneTools.Set(head.GetComponent<HeadStateSwitcher>(), "awakeState", silent[(int)Emotion.Neutral]);
            return head.GetComponent<HeadStateSwitcher>();
        }

        private static HeadState State(StateSwitcher switcher, Emotion emotion, bool shouldTalk)
        {
            // Object names are the emotion name, plus "Talking" for the talking form, for example
            // "Neutral" and "NeutralTalking".
            HeadState state = SceneTools.Object(emotion + (shouldTalk ? "Talking" : ""), switcher.transform).AddComponent<HeadState>();
            SceneTools.Set(state, "stateSwitcher", switcher);
            SceneTools.Set(state, "emotion", emotion);
            SceneTools.Set(state, "shouldTalk", shouldTalk);
            return state;
        }
    }
}
