/// <summary>
/// The chunk types, numbered from 0: ChunksInstantiator keeps one pool for each value.
/// </summary>
public enum ScenarioChunksTypes
{
	StartBackground,
	Chunk0,
	Chunk1,
	Chunk2
}
