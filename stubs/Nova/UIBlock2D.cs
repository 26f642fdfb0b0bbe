// Stand-in for Nova UI's UIBlock2D (Nova). Plain: a block holds its colour, radial gradient and position.
using System;
using UnityEngine;

namespace Nova
{
    [Serializable]
    public struct RadialGradient
    {
        public Color Color;
    }

    [Serializable]
    public struct Length3
    {
        public Vector2 Percent;
    }

    public class UIBlock2D : MonoBehaviour
    {
        public Color Color = Color.white;
        public RadialGradient Gradient;
        public Length3 Position;
    }
}
