// Stand-in for the render pipeline's post-processing volumes (UnityEngine.Rendering, .Universal). Plain: a profile holds effect settings; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public enum CompareFunction { NotEqual = 6 }

    public class VolumeParameter<T>
    {
        public T value;
    }

    public class VolumeComponent : ScriptableObject { }

    public class VolumeProfile : ScriptableObject
    {
        public List<VolumeComponent> components = new List<VolumeComponent>();

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            foreach (VolumeComponent c in components)
                if (c is T t) { component = t; return true; }
            component = null;
            return false;
        }
    }

    public class Volume : MonoBehaviour
    {
        public VolumeProfile profile;
    }
}

namespace UnityEngine.Rendering.Universal
{
    public sealed class Vignette : VolumeComponent
    {
        /// <summary>
        /// URP clamps the vignette intensity to the range 0 to 1; this stub keeps whatever value is
        /// set.
        /// </summary>
        public VolumeParameter<float> intensity = new VolumeParameter<float>();
    }

    public sealed class Bloom : VolumeComponent
    {
        public VolumeParameter<float> intensity = new VolumeParameter<float>();
    }

    public sealed class LensDistortion : VolumeComponent
    {
        public VolumeParameter<float> intensity = new VolumeParameter<float>();
    }
}
