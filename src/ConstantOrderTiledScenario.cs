/*
 * Builds a scrolling stack of chunks and records each chunk type by index, so a chunk recreated at
 * an index it had before gets the same type again. New types come only when the stack grows past
 * its highest recorded index.
 */
using System;
using UnityEngine;

public class ConstantOrderTiledScenario : TiledScenario
{
	private ScenarioChunksTypes[] chunks;
	
	/// <summary>
	/// Same as the parameterless build, but index 0 is forced to firstChunk instead of a random
	/// type.
	/// </summary>
	public override void CreateScenario(ScenarioChunksTypes firstChunk)
	{
		base.CreateScenario();
		
		chunks = new ScenarioChunksTypes[startSize];
		
		ScenarioChunk chunk;
		
		chunk = InstantiateChunk(firstChunk, true);
		chunk.chunkIndex = 0;
		chunks[0] = firstChunk;
		
		for(int i = 1; i < startSize; i++)
		{
			ScenarioChunksTypes chunkType = GetNewRandomChunk();
			chunk = InstantiateChunk(chunkType, true);
			chunk.chunkIndex = i;
			chunks[i] = chunkType;
		}
	}
	
	public override void CreateScenario()
	{
		base.CreateScenario();
		
		chunks = new ScenarioChunksTypes[startSize];
		
		for(int i = 0; i < startSize; i++)
		{
			ScenarioChunksTypes chunkType = GetNewRandomChunk();
			ScenarioChunk chunk = InstantiateChunk(chunkType, true);
			chunk.chunkIndex = i;
			chunks[i] = chunkType;
		}
	}
	
	public override void CreateChunkOnTop(ScenarioChunk chunkToRemove)
	{
		base.CreateChunkOnTop(chunkToRemove);
		
		// New top index is the removed index plus startSize; with startSize 5 and 5 recorded
		// types, removing chunk 0 gives index 5, past the end, so a random type is appended there.
		if(chunkToRemove.chunkIndex + startSize >= chunks.Length)
		{
			ScenarioChunksTypes chunkType = GetNewRandomChunk();
			ScenarioChunk chunk = InstantiateChunk(chunkType, true);
			chunk.chunkIndex = chunks.Length;
			Array.Resize<ScenarioChunksTypes>(ref chunks, chunks.Length + 1);
			chunks[chunks.Length - 1] = chunkType;
		}
		else
		{
			ScenarioChunk chunk = InstantiateChunk(chunks[chunkToRemove.chunkIndex + startSize], true);
			chunk.chunkIndex = chunkToRemove.chunkIndex + startSize;
		}
	}
	
	public override void CreateChunkOnBottom(ScenarioChunk chunkToRemove)
	{
		base.CreateChunkOnBottom(chunkToRemove);
		
		// Below index 0 nothing is created, so the stack has a fixed floor.
		if(chunkToRemove.chunkIndex - startSize >= 0)
		{
			ScenarioChunk chunk = InstantiateChunk(chunks[chunkToRemove.chunkIndex - startSize], false);
			chunk.chunkIndex = chunkToRemove.chunkIndex - startSize;
		}
	}
}
