/*
 * One pooled scenario segment. It caches its children and fixes their aspect ratios once. Every
 * frame it compares its height with the balloon's and asks its scenario to recycle and replace it
 * once it is more than half the column's height away.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScenarioChunk : MonoBehaviour 
{
    public ScenarioChunksTypes chunkType;

    [HideInInspector]
    public int chunkIndex;

    [HideInInspector]
    public int poolIndex;

    private Transform[] children;

    [HideInInspector]
    public TiledScenario scenario;

    [HideInInspector]
    public RectTransform parentRect;


    public RectTransform rectTransform { get; private set; }


    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>(); 

        // Children are cached once in Awake, so children added later are not reactivated in
        // OnEnable or sized in SetAspect.
        children = new Transform[transform.childCount];

        for (var i = 0;  i < children.Length; i++)
            children[i] = transform.GetChild(i);

        SetAspect();
    }

    private void SetAspect()
    {
        for (var i = 0; i < children.Length; i++)
        {
            AspectRatioFitter ratioFitter = children[i].GetComponent<AspectRatioFitter>();

            if (ratioFitter != null)
            {
                Vector2 sizedelta = (children[i].transform as RectTransform).sizeDelta;

                ratioFitter.aspectMode = AspectRatioFitter.AspectMode.WidthControlsHeight;
                // Fixes each fitter to the child's authored proportions. For example, a sizeDelta
                // of 200x100 gives ratio 2, so the height becomes half the width.
                ratioFitter.aspectRatio = sizedelta.x / sizedelta.y;
            }
        }
    }
    private void OnEnable()
    {
        // Reactivates every cached child on each spawn from the pool, undoing any deactivation
        // made while the chunk was in use.
        for (var i = 0; i < children.Length; i++)
            children[i].gameObject.SetActive(true);
    }

    private void Update()
    {
        float currentPosition = rectTransform.anchoredPosition.y;

        // Adds the parent's own offset to the chunk's local height before comparing it with the
        // balloon.
        if (parentRect != null)
            currentPosition += parentRect.anchoredPosition.y;
        
        float balloonDifference = currentPosition - Service<Balloon>.Instance.rectTransform.anchoredPosition.y;

        // If the chunk is more than distanceToDestroyChunk below the balloon it is replaced on
        // top, and if that far above, at the bottom. This requires scenario to be set, which
        // InstantiateChunk does.
        if (balloonDifference < -scenario.distanceToDestroyChunk)
            scenario.CreateChunkOnTop(this);
        else if(balloonDifference > scenario.distanceToDestroyChunk)
            scenario.CreateChunkOnBottom(this);
    }
}
