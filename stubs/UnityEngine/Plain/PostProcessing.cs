// Stand-in for post-processing v2 (UnityEngine.Rendering.PostProcessing) and v1 (UnityEngine.PostProcessing), and
// the UnityEngine.Rendering namespace. Holds only what src calls. Plain: nothing is rendered; profiles, layers
// and effect settings keep what is set. A profile holds only the effects added to it (none by default).
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    internal static class RenderingNamespace { }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public abstract class ParameterOverride<T>
    {
        public T value;
        public bool overrideState;
        public static implicit operator T(ParameterOverride<T> prop) => prop.value;
    }

    [Serializable] public sealed class FloatParameter : ParameterOverride<float> { }
    [Serializable] public sealed class Vector4Parameter : ParameterOverride<Vector4> { }

    public class PostProcessEffectSettings : ScriptableObject
    {
        public bool active = true;
    }

    public sealed class AmbientOcclusion : PostProcessEffectSettings { public FloatParameter intensity = new FloatParameter(); }
    public sealed class AutoExposure : PostProcessEffectSettings { }
    public sealed class Bloom : PostProcessEffectSettings { public FloatParameter threshold = new FloatParameter { value = 1f }; }
    public sealed class ChromaticAberration : PostProcessEffectSettings { }
    public sealed class DepthOfField : PostProcessEffectSettings { }
    public sealed class MotionBlur : PostProcessEffectSettings { public FloatParameter shutterAngle = new FloatParameter { value = 270f }; }
    public sealed class ScreenSpaceReflections : PostProcessEffectSettings { }
    public sealed class Vignette : PostProcessEffectSettings { }

    public sealed class ColorGrading : PostProcessEffectSettings
    {
        public FloatParameter temperature = new FloatParameter();
        public FloatParameter contrast = new FloatParameter();
        public FloatParameter saturation = new FloatParameter();
        /// <summary>
        /// Gain and gamma start at all zeros in this stub, while in post-processing v2 both default
        /// to (1, 1, 1, 0).
        /// </summary>
        public Vector4Parameter gain = new Vector4Parameter();
        public Vector4Parameter gamma = new Vector4Parameter();
    }

    public sealed class PostProcessProfile : ScriptableObject
    {
        internal readonly List<PostProcessEffectSettings> m_Settings = new List<PostProcessEffectSettings>();

        public T GetSetting<T>() where T : PostProcessEffectSettings
        {
            foreach (var s in m_Settings) if (s is T t) return t;
            return null;
        }
    }

    public sealed class PostProcessLayer : MonoBehaviour
    {
        public enum Antialiasing { None = 0, FastApproximateAntialiasing = 1, SubpixelMorphologicalAntialiasing = 2, TemporalAntialiasing = 3 }
        public Antialiasing antialiasingMode;
    }
}

namespace UnityEngine.PostProcessing
{
    public class PostProcessingProfile : ScriptableObject
    {
    }

    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }
}
