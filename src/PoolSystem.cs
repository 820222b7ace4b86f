/*
 * A pool of chunk instances for one prefab that grows by poolIncreaseStep when it runs out. Slots
 * 0 to pointer-1 hold chunks in use and the rest are inactive. Each chunk in use stores its slot
 * in poolIndex, so Recycle can swap it with the last chunk in use without searching. instantiator
 * must be set before CreatePool.
 */
using UnityEngine;
using System;

[Serializable]
public class PoolSystem
{
    public ScenarioChunksTypes chunkType;
    public GameObject chunkPrefab;
    public int poolSize;
    public int poolIncreaseStep;

    int pointer;

    public ChunksInstantiator instantiator { get; set; }

    ScenarioChunk[] poolItems;



    public void CreatePool()
    {
        poolItems = new ScenarioChunk[poolSize];

        for (int i = 0; i < poolItems.Length; i++)
        {
            GameObject go = GameObject.Instantiate(chunkPrefab) as GameObject;

            go.SetActive(false);

            go.transform.SetParent(instantiator.transform); 

            poolItems[i] = go.GetComponent<ScenarioChunk>();
        }
    }

    public ScenarioChunk Instantiate()
    {
        // When every item is in use, the array grows first, so this call gets a fresh item instead
        // of running past the end.
        if (pointer == poolItems.Length)
        {
            IncreasePool();
        }

        ScenarioChunk chunk = poolItems[pointer];

        chunk.poolIndex = pointer;

        pointer++;

        chunk.gameObject.SetActive(true);   

        return chunk;
    }

    public void Recycle(ScenarioChunk obj)
    {
        obj.gameObject.SetActive(false);
        
        obj.transform.SetParent(instantiator.transform);

        // The chunk in the last used slot takes obj's slot and poolIndex, and obj moves to
        // pointer-1, which then falls outside the used range. For example, with pointer 3,
        // recycling the chunk in slot 0 moves slot 2 into slot 0.
        poolItems[pointer-1].poolIndex = obj.poolIndex;
        poolItems[obj.poolIndex] = poolItems[pointer-1];
        poolItems[pointer-1] = obj;

        pointer--;
    }

    void IncreasePool()
    {
        Array.Resize<ScenarioChunk>(ref poolItems, poolItems.Length + poolIncreaseStep);

        // Only the added slots are filled. Objects made here keep no parent until Recycle moves
        // them under the instantiator.
        for (int i = poolItems.Length - poolIncreaseStep; i < poolItems.Length; i++)
        {
            GameObject go = GameObject.Instantiate(chunkPrefab) as GameObject;

            go.SetActive(false);

            poolItems[i] = go.GetComponent<ScenarioChunk>();
        }
    }   

    public void RecyclePool()
    {
        // Walking backwards means each Recycle swaps the last used item with itself and just
        // lowers pointer.
        for (int i = pointer - 1; i >= 0; i--)
        {
            Recycle(poolItems[i]);
        }
    }
}
