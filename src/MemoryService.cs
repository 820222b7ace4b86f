using System;

/// <summary>
/// Frees the memory that the ended run left behind.
/// </summary>
public class MemoryService : Service<MemoryService>
{
	public void FreeMemory()
	{
		GC.Collect();
	}
}
