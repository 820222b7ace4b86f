/// <summary>
/// Chunk types that become available once the score reaches minScore.
/// </summary>
[System.Serializable]
public class ScenarioChunksTiers 
{
    public int minScore;
    public ScenarioChunksTypes[] chunks;
}
