// Stand-in for Unity's CanvasRenderer (UnityEngine). Plain: holds the tint colour that a Graphic is drawn with (white).
namespace UnityEngine
{
    public sealed class CanvasRenderer : Component
    {
        Color m_Color = Color.white;
        /// <summary>
        /// Always white here, since nothing sets it; Unity's returns the colour last given to
        /// SetColor.
        /// </summary>
        public Color GetColor() => m_Color;
    }
}
