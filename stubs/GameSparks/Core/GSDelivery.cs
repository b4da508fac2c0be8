// Stand-in for the GameSparks SDK's own scene object, whose Update hands the backend's answers to the game.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameSparks.Core
{
    /// <summary>
    /// Runs, in its Update, the deliveries queued in an earlier frame; it lasts across scene loads. Once a second it
    /// looks for messages the backend keeps for the signed-in player (other starts of the game send them).
    /// </summary>
    public class GSDelivery : MonoBehaviour
    {
        private readonly List<KeyValuePair<int, Action>> queued = new List<KeyValuePair<int, Action>>();

        public void Queue(Action action)
        {
            queued.Add(new KeyValuePair<int, Action>(EngineHost.FrameCount, action));
        }

        private void Update()
        {
            if (EngineHost.FrameCount % 50 == 0 && GSBackend.Instance.PlayerId != null)
            {
                GSBattleScripts.DeliverMessages();
            }
            List<KeyValuePair<int, Action>> due = queued.FindAll(item => item.Key < EngineHost.FrameCount);
            queued.RemoveAll(item => item.Key < EngineHost.FrameCount);
            foreach (KeyValuePair<int, Action> item in due)
            {
                try
                {
                    item.Value();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
