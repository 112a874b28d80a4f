// Stand-ins for small visual plugins: Coffee.UIEffects (UIEffect, UIShiny, UIDissolve, UITransitionEffect),
// EPOOutline (Outlinable, Outliner), XftWeapon (XWeaponTrail), VolumetricLines, AVPro Video (MediaPlayer)
// and the CameraFilterPack_* camera effects. Holds only what src calls. Plain: nothing is rendered or
// played; each keeps what is set and answers with defaults.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class CameraFilterPack_AAA_SuperComputer : MonoBehaviour
{
    public float _AlphaHexa = 1f;
}

public class CameraFilterPack_Drawing_Paper3 : MonoBehaviour
{
}

public class CameraFilterPack_EyesVision_2 : MonoBehaviour
{
    public float _EyeS;
}

public class CameraFilterPack_Vision_Psycho : MonoBehaviour
{
}

namespace Coffee.UIEffects
{
    public enum EffectMode
    {
        None,
        Grayscale
    }

    public enum ColorMode
    {
        Add = 2
    }

    public abstract class BaseMaterialEffect : UIBehaviour
    {
    }

    public class UIEffect : BaseMaterialEffect
    {
        public EffectMode effectMode;
        public ColorMode colorMode;
        public float colorFactor = 1f;
    }

    [System.Serializable]
    public class EffectPlayer
    {
        public bool play;
        public bool loop;
    }

    public class UIShiny : BaseMaterialEffect
    {
        public EffectPlayer effectPlayer = new EffectPlayer();
    }

    public class UIDissolve : BaseMaterialEffect
    {
        /// <summary>
        /// Play has an empty body in this stub, so no dissolve animation runs; in UIEffects, Play
        /// starts the dissolve effect.
        /// </summary>
        public void Play(bool reset = true) { }
    }

    public class UITransitionEffect : BaseMaterialEffect
    {
        /// <summary>
        /// Show has an empty body in this stub, so no transition is shown; in UIEffects, Show plays
        /// the showing transition.
        /// </summary>
        public void Show(bool show = true) { }
    }
}

namespace EPOOutline
{
    [System.Flags]
    public enum RenderersAddingMode
    {
        MeshRenderer = 1,
        SkinnedMeshRenderer = 2
    }

    public class OutlineTarget
    {
        public bool IsVisible = true;
    }

    public class Outlinable : MonoBehaviour
    {
        [System.Serializable]
        public class OutlineProperties
        {
            public bool Enabled = true;
            public Color Color = Color.yellow;
        }

        private readonly List<OutlineTarget> targets = new List<OutlineTarget>();
        public OutlineProperties OutlineParameters = new OutlineProperties();
        public OutlineTarget this[int index] => targets[index];

        public void AddAllChildRenderersToRenderingList(RenderersAddingMode mode)
        {
            foreach (var r in GetComponentsInChildren<Renderer>(true))
            {
                var wanted = r is SkinnedMeshRenderer ? RenderersAddingMode.SkinnedMeshRenderer : r is MeshRenderer ? RenderersAddingMode.MeshRenderer : 0;
                if ((mode & wanted) != 0) targets.Add(new OutlineTarget());
            }
        }
    }

    public class Outliner : MonoBehaviour
    {
    }
}

namespace XftWeapon
{
    public class XWeaponTrail : MonoBehaviour
    {
        public Transform PointStart;
        public Transform PointEnd;
        public int MaxFrame = 14;
        public Color MyColor = Color.white;
        public void Activate() => gameObject.SetActive(true);
        public void Deactivate() => gameObject.SetActive(false);
    }
}

namespace VolumetricLines
{
    public class VolumetricLineStripBehavior : MonoBehaviour
    {
        private Vector3[] lineVertices;
        public void UpdateLineVertices(Vector3[] newSetOfVertices) => lineVertices = newSetOfVertices;
    }
}

namespace RenderHeads.Media.AVProVideo
{
    public enum MediaPathType
    {
        RelativeToStreamingAssetsFolder = 1
    }

    public class MediaPlayer : MonoBehaviour
    {
        private MediaPathType pathType;
        private string path;
        public bool Loop;

        /// <summary>
        /// This stub only records the path type and path and always answers true; AVPro Video opens
        /// the file and, with autoPlay, starts playing it.
        /// </summary>
        public bool OpenMedia(MediaPathType pathType, string path, bool autoPlay = true)
        {
            this.pathType = pathType;
            this.path = path;
            return true;
        }

        public void Play() { }
    }
}
