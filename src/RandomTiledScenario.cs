/*
 * Fills the tiled scenario with random chunk types. It starts with a column of startSize chunks
 * stacked upward. It adds a chunk on top whenever one drops too far below the balloon, and one at
 * the bottom when a chunk rises too far above, as long as lower indices remain.
 */
using UnityEngine;

public class RandomTiledScenario : TiledScenario 
{
    private int chunksCount;

    public override void CreateScenario()
    {
        base.CreateScenario();

        //instancio la cantidad inicial de chunks para empezar
        for(int i = 0; i < startSize; i++)
        {
            ScenarioChunksTypes type = GetNewRandomChunk();
            ScenarioChunk chunk = InstantiateChunk(type, true);

            // The starting chunks get indices 0 to startSize-1. The other methods find a
            // replacement's index by adding or subtracting startSize.
            chunk.chunkIndex = i;
            chunksCount++;
        }
    }

    public override void CreateChunkOnTop(ScenarioChunk chunkToRemove)
    {
        base.CreateChunkOnTop(chunkToRemove);

        //instancio uno random
        ScenarioChunksTypes type = GetNewRandomChunk();
        ScenarioChunk chunk = InstantiateChunk(type, true);

        // The new top chunk takes the index startSize above the removed one.
        chunk.chunkIndex = chunkToRemove.chunkIndex + startSize;
        chunksCount++;
    }

    public override void CreateChunkOnBottom(ScenarioChunk chunkToRemove)
    {
        base.CreateChunkOnBottom(chunkToRemove); 

        // Uses the same guard as the base method, so a chunk is added below only when the base has
        // recycled one. Chunks with index below startSize have nothing beneath them.
        if (chunkToRemove.chunkIndex - startSize >= 0)
        {
            ScenarioChunksTypes type = GetNewRandomChunk();
            ScenarioChunk chunk = InstantiateChunk(type, false);

            chunk.chunkIndex = chunkToRemove.chunkIndex - startSize;
        }
    }
 
}
