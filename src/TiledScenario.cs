/*
 * Builds a vertical column of pooled chunks under a parent that moves with the level, and keeps it
 * filled as the balloon moves. Each chunk reports when it is too far away. The scenario then
 * recycles it and moves the column's top or bottom edge, and subclasses spawn the replacements.
 * Chunk types come from tiers that unlock as the score rises. aliveChunks holds the last startSize
 * chunks placed, from bottom to top. ResetPossibleChunks must run before the first
 * GetNewRandomChunk.
 */
using UnityEngine;
using System;

public class TiledScenario : MonoBehaviour 
{
    [SerializeField]
    private bool hasParallax;
    [SerializeField]
    private float balloonSpeedRatio;
    [SerializeField]
    private Vector2 offset;

    [SerializeField]
    protected int startSize;

    public ScenarioChunksTiers[] tiers;
    protected int nextTier;

    private ScenarioChunksTypes[] possibleChunks;

    protected float currentChunksHeight;

    protected RectTransform levelMovementRectTransform;

    protected RectTransform rectTransform;

    /// <summary>
    /// maxPositionY is the top edge where the next top chunk is placed, and minPositionY is the
    /// bottom edge, both in this column's local space.
    /// </summary>
    protected float maxPositionY;
    protected float minPositionY;

    private Vector3 startPosition;

    private ScenarioChunk[] aliveChunks;

    /// <summary>
    /// Half the total height of the placed chunks. For example, five chunks of 400 give 2000, so a
    /// chunk is replaced once it is more than 1000 units from the balloon.
    /// </summary>
    public float distanceToDestroyChunk
    {
        get { return currentChunksHeight * 0.5f; }
    }


    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        levelMovementRectTransform = Service<LevelMovement>.Instance.transform as RectTransform;
        

        startPosition = transform.localPosition;

        Service<GameManager>.Instance.OnGameStateChanged += OnGameStateChanged;

        aliveChunks = new ScenarioChunk[startSize];
    }

    private void Update()
    {
        // Moves opposite to LevelMovement, scaled by balloonSpeedRatio. For example, a ratio of
        // 0.5, a level position of (0, 800) and a zero offset put this at (0, -400).
        transform.localPosition = ((levelMovementRectTransform.anchoredPosition + offset) * -balloonSpeedRatio);
    }


    private void OnGameStateChanged(GameStates obj)
    {
        // Any game state change moves the column back to its starting position.
        transform.localPosition = startPosition;
    }

    public void ResetPossibleChunks()
    {
        // Copies tier 0 so that adding later tiers grows possibleChunks without changing
        // tiers[0].chunks.
        possibleChunks = new ScenarioChunksTypes[tiers[0].chunks.Length];
        tiers[0].chunks.CopyTo(possibleChunks, 0);
        nextTier = 1;
    }

    public virtual void CreateScenario(ScenarioChunksTypes firstChunk)
    {
        CreateScenario();
    }

    public virtual void CreateScenario()
    {
        // Resets only the running height and the two edges. Returning the live chunks is
        // DestroyScenario's job.
        currentChunksHeight = 0;
        maxPositionY = 0;
        minPositionY = 0;
    }

    public virtual void CreateChunkOnTop(ScenarioChunk chunkToRemove)
    {
        // The removed chunk is the lowest one, so the bottom edge rises by its height; the
        // subclass then adds a chunk on top.
        minPositionY += chunkToRemove.rectTransform.sizeDelta.y;
        currentChunksHeight -= chunkToRemove.rectTransform.sizeDelta.y;

        Service<ChunksInstantiator>.Instance.Recycle(chunkToRemove); 
    }

    public virtual void CreateChunkOnBottom(ScenarioChunk chunkToRemove)
    {
        // Chunks with index below startSize are the lowest ones, so they stay and nothing is
        // removed or added below them.
        if (chunkToRemove.chunkIndex - startSize >= 0)
        {
            maxPositionY -= chunkToRemove.rectTransform.sizeDelta.y;
            currentChunksHeight -= chunkToRemove.rectTransform.sizeDelta.y;

            Service<ChunksInstantiator>.Instance.Recycle(chunkToRemove); 
        }

    }

    protected ScenarioChunk InstantiateChunk(ScenarioChunksTypes type, bool onTop)
    {
        ScenarioChunk chunk = Service<ChunksInstantiator>.Instance.Instantiate(type);

        chunk.transform.SetParent(transform, false);
        chunk.transform.localScale = Vector3.one;
        chunk.scenario = this;
        chunk.parentRect = rectTransform;
        // A zero width in sizeDelta makes the chunk's width follow its anchors.
        chunk.rectTransform.sizeDelta = new Vector2(0, chunk.rectTransform.sizeDelta.y);
        
        if (onTop)
        {
            // The chunk sits at the current top edge, which then rises by its height. For example,
            // an edge at 0 with heights 400 and 300 places chunks at 0 and 400 and leaves the edge
            // at 700.
            chunk.rectTransform.anchoredPosition = new Vector2(0, maxPositionY);
            maxPositionY += chunk.rectTransform.sizeDelta.y;

            // Moves the tracked chunks down one slot, dropping the one in slot 0 and putting the
            // newest chunk last.
            for (int i = 1; i < aliveChunks.Length; i++)
            {
                aliveChunks[i - 1] = aliveChunks[i];
            }

            aliveChunks[aliveChunks.Length-1] = chunk;
        }  
        else
        {
            // The chunk sits one full height below the bottom edge, which then falls by that
            // height. For example, an edge at 400 and a height of 300 place the chunk at 100.
            chunk.rectTransform.anchoredPosition = new Vector2(0, minPositionY - chunk.rectTransform.sizeDelta.y);
            minPositionY -= chunk.rectTransform.sizeDelta.y;

            for (int i = aliveChunks.Length-1; i >= 1; i--)
            {
                aliveChunks[i] = aliveChunks[i-1];
            }

            aliveChunks[0] = chunk;
        }

        //Recalculo el nuevo chunk height.
        currentChunksHeight += chunk.rectTransform.sizeDelta.y;

        return chunk;
    }

    protected ScenarioChunksTypes GetNewRandomChunk()
    {
        // At most one tier unlocks per call, even when the score has passed several thresholds.
        if (nextTier < tiers.Length)
        {
            int score = Service<ScoreManager>.Instance.currentScore;

            if (score >= tiers[nextTier].minScore)
            {
                // The new tier's types are appended, so earlier types stay available. A type
                // listed more than once is picked more often.
                Array.Resize(ref possibleChunks, possibleChunks.Length + tiers[nextTier].chunks.Length);

                tiers[nextTier].chunks.CopyTo(possibleChunks, possibleChunks.Length - tiers[nextTier].chunks.Length);
                nextTier++;
            }
        }
        
        // Integer Random.Range excludes its upper bound, so every entry can be picked.
        return possibleChunks[UnityEngine.Random.Range(0, possibleChunks.Length)];
    }

    public void DestroyScenario()
    {
        // Gives the live chunks back to their pools and forgets them.
        for (int i = 0; i < aliveChunks.Length; i++)
        {
            if (aliveChunks[i] != null)
                Service<ChunksInstantiator>.Instance.Recycle(aliveChunks[i]);

            // Cleared slots are skipped by later calls and by GetPreviousChunk lookups.
            aliveChunks[i] = null;
        }
    }


    public ScenarioChunk GetPreviousChunk(ScenarioChunk chunk)
    {
        for (int i = 0; i < aliveChunks.Length; i++)
        {
            if(chunk == aliveChunks[i])
            {
                // Returns the chunk tracked just below this one, or null for the bottom chunk or
                // for a chunk that is not tracked.
                return i > 0 ? aliveChunks[i - 1] : null;
            }
        }

        return null;
    }
}
