/*
 * Serves badge heads from one pool per prefab. The pools are built in Awake, and the component is
 * reached through a static Instance.
 */
using ObvenorHelpers;
using System.Collections.Generic;
using UnityEngine;

public class AvatarHeadsController : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> badgeHeadPrefabs = default;

    private List<FindInactiveGameObjectPool<TradeGameMissionSelection.BadgeHead>> badgeHeadPools =
        new List<FindInactiveGameObjectPool<TradeGameMissionSelection.BadgeHead>>();

    #region Public API

    public static AvatarHeadsController Instance { get; private set; }

    #endregion

    #region Unity

    private void Awake()
    {
        Instance = this;

        foreach (var badgeHeadPrefab in badgeHeadPrefabs)
        {
            badgeHeadPools.Add(new FindInactiveGameObjectPool<TradeGameMissionSelection.BadgeHead>(badgeHeadPrefab, transform));
        }
    }

    #endregion

    /// <summary>
    /// The index picks a pool in the same order as the prefab list, so index 0 uses the first
    /// prefab, and an index past the end throws. The head is shown under the pivot and given the
    /// emotion before it is returned.
    /// </summary>
    public TradeGameMissionSelection.BadgeHead Get(int index, RectTransform badgeHeadPivot, Emotion emotion)
    {
        TradeGameMissionSelection.BadgeHead badgeHead = badgeHeadPools[index].InstantiateOrReuse();

        badgeHead.Show(badgeHeadPivot);
        badgeHead.SetEmotion(emotion);

        return badgeHead;
    }
}
