/*
 * Keeps one pool of scenario chunks for each chunk type and sends each spawn or recycle request to
 * the pool at the index given by the chunk's type. CreatePools must run before any Instantiate
 * call.
 */
using UnityEngine;
using System;

public class ChunksInstantiator : Service<ChunksInstantiator>
{ 
    [SerializeField]
    private PoolSystem[] pools;

    private void Awake()
    {
        // Sorting by chunkType lets pools[(int)type] find a type's pool, provided the enum values
        // run 0, 1, 2 and so on with one pool for each value.
        Array.Sort(pools, delegate (PoolSystem x, PoolSystem y) { return x.chunkType.CompareTo(y.chunkType); });
    }

    public void CreatePools()
    {
        for (int i = 0; i < pools.Length; i++)
        {
            pools[i].instantiator = this;

            pools[i].CreatePool();
        }
    }
    
    public void RecycleAllObjects()
    {
        for (int i = 0; i < pools.Length; i++)
        {
            pools[i].RecyclePool();
        }
    }


    public ScenarioChunk Instantiate(ScenarioChunksTypes chunkType)
    {
        return pools[(int)chunkType].Instantiate();
    }

    public void Recycle(ScenarioChunk chunk)
    {
        pools[(int)chunk.chunkType].Recycle(chunk);
    }

}
