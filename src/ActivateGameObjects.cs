/*
 * Turns on every GameObject in the inspector array each time DoIt is called.
 */
using UnityEngine;

public class ActivateGameObjects : MonoBehaviour
{
    [SerializeField]
    private GameObject[] gameObjects = default;

    public void DoIt()
    {
        foreach (var gameObject in gameObjects)
        {
            gameObject.SetActive(true);
        }
    }
}
