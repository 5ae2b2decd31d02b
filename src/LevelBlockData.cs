using System;

/// <summary>
/// One element of LevelBlocks.Blocks.
/// </summary>
[Serializable]
public class LevelBlockData
{
}
