/*
 * Pools dialogue instances made from one prefab. LoadAll loads one dialogue per battle and pushes
 * it onto the active stack, reusing a returned dialogue or instantiating a new one. ShowNext pops
 * and shows one, and Deactivate returns it to the pool.
 */
using System.Collections.Generic;

using UnityEngine;

public class CMOverlayDialoguesShower
{
    GameObject prefab;
    Transform parentTransform;

    /// <summary>
    /// Both collections are stacks, so dialogues show in reverse load order, with the last battle
    /// loaded shown first.
    /// </summary>
    Stack<CMOverlayDialogue> activesStack = new Stack<CMOverlayDialogue>();
    Stack<CMOverlayDialogue> inactivesStack = new Stack<CMOverlayDialogue>();

    public CMOverlayDialoguesShower(GameObject prefab, Transform parentTransform)
    {
        this.prefab = prefab;
        this.parentTransform = parentTransform;
    }

    public bool AnyMoreToShow { get { return activesStack.Count != 0; } }

    public void LoadAll(List<TradiBattleResponseData> tradiBattleResponseData)
    {
        foreach (TradiBattleResponseData tradiBattle in tradiBattleResponseData)
        {
            CreateOrReuse(tradiBattle);
        }
    }

    private void CreateOrReuse(TradiBattleResponseData tradiBattleResponseData)
    {
        CMOverlayDialogue cmOverlayDialogue;

        if (inactivesStack.Count == 0)
        {
            Transform t = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity).transform;
            // Passing false keeps the prefab's local layout instead of preserving its world
            // position.
            t.SetParent(parentTransform, false);

            cmOverlayDialogue = t.GetComponent<CMOverlayDialogue>();
            cmOverlayDialogue.Initialize(this);
        }
        else
        {
            cmOverlayDialogue = inactivesStack.Pop();
        }

        // A reused dialogue is reloaded with the new battle, so no old battle data carries over.
        cmOverlayDialogue.Load(tradiBattleResponseData);
        activesStack.Push(cmOverlayDialogue);
    }

    public void ShowNext()
    {
        activesStack.Pop().Show();
    }

    public void Deactivate(CMOverlayDialogue cmOverlayDialogue)
    {
        inactivesStack.Push(cmOverlayDialogue);
    }
}
