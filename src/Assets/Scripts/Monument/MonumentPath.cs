using System;
using System.Collections.Generic;

// One choosable path of a monument: blocks[0] is the block the player clicks.
// Unity cannot serialize a list of lists, so Monument.paths holds these; it reads as a List<Block>.
[Serializable]
public class MonumentPath
{
    public List<Block> blocks = new List<Block>();

    public static implicit operator List<Block>(MonumentPath path)
    {
        return path.blocks;
    }
}
