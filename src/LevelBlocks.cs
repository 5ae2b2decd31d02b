/*
 * Asset holding an editable list of level block data, creatable from the Assets menu.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu]
public class LevelBlocks : ScriptableObject
{
    public List<LevelBlockData> Blocks = new List<LevelBlockData>();
}
