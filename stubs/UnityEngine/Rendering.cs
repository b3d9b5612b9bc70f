// Stand-in for the Unity engine: post-processing volumes, kept as values only.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public class VolumeComponent
    {
    }

    public class VolumeProfile : Object
    {
        public List<VolumeComponent> components = new List<VolumeComponent>();

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            foreach (VolumeComponent candidate in components)
            {
                if (candidate is T found)
                {
                    component = found;
                    return true;
                }
            }
            component = null;
            return false;
        }
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class MinFloatParameter
    {
        public float value;
    }

    public class DepthOfField : VolumeComponent
    {
        public MinFloatParameter focusDistance = new MinFloatParameter { value = 10f };
    }
}
