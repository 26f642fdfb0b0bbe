using System;
using System.Collections.Generic;

// Unity cannot serialize a list of lists: Monument.paths holds these, each read as a List<Block>.
[Serializable]
public class MonumentPath
{
    public List<Block> blocks = new List<Block>();

    public static implicit operator List<Block>(MonumentPath path)
    {
        return path.blocks;
    }
}
