/*
 * Lifts one UI transform at a time out of its parent into this object's transform, optionally
 * disabling a UI canvas, and puts it back on request; world positions are kept both ways.
 */
using UnityEngine;
using UnityEngine.UI;

public class FrontTransform : MonoBehaviour
{
    private static FrontTransform instance;
    public static FrontTransform Instance
    {
        get
        {
            return instance;
        }
    }

    [SerializeField] private Canvas uiCanvas;

    private Transform currentTransformInFront;
    private Transform currentTransformInFrontParent;

    private void Awake()
    {
        instance = this;
    }

    public void PutInFront(Transform target, Transform parent, bool disableUICanvas)
    {
        // Returns any transform already in front first, so at most one is held here.
        PutBack();

        currentTransformInFront = target;
        currentTransformInFrontParent = parent;

        target.SetParent(transform, true);

        if (disableUICanvas)
        {
            uiCanvas.enabled = false;
        }
    }
    public void PutBack()
    {
        if (currentTransformInFront != null)
        {
            currentTransformInFront.SetParent(currentTransformInFrontParent, true);

            uiCanvas.enabled = true;
        }
    }
}
