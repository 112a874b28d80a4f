// Stand-in for Unity's Animator, AnimatorStateInfo, RuntimeAnimatorController, StateMachineBehaviour and
// HumanBodyBones. Holds only what src calls. Plain: no controller runs, so the Animator keeps its parameters
// and the state last played (normalizedTime stays 0) and answers with defaults. StringToHash is Unity's hash
// (CRC-32 of the UTF-8 name). A bone is the descendant named after it, else the Animator's own transform.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum HumanBodyBones { Neck = 9, Head = 10, LeftHand = 17, RightHand = 18 }

    public class RuntimeAnimatorController : Object
    {
    }

    public struct AnimatorStateInfo
    {
        internal int m_Name, m_FullPath, m_Tag;
        internal float m_NormalizedTime;

        public float normalizedTime => m_NormalizedTime;
        public float length => 0f;
        public bool IsName(string name) { int h = Animator.StringToHash(name); return h == m_Name || h == m_FullPath; }
        public bool IsTag(string tag) => Animator.StringToHash(tag) == m_Tag;
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, float> m_Params = new Dictionary<int, float>();
        AnimatorStateInfo m_State;

        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        static readonly uint[] s_Crc = BuildCrc();
        static uint[] BuildCrc()
        {
            var t = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint c = i;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                t[i] = c;
            }
            return t;
        }

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? "")) crc = s_Crc[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return (int)~crc;
        }

        float Get(int id) => m_Params.TryGetValue(id, out float v) ? v : 0f;

        public void SetFloat(string name, float value) => m_Params[StringToHash(name)] = value;
        public void SetFloat(int id, float value) => m_Params[id] = value;
        public float GetFloat(string name) => Get(StringToHash(name));
        public float GetFloat(int id) => Get(id);
        public void SetInteger(string name, int value) => m_Params[StringToHash(name)] = value;
        public void SetInteger(int id, int value) => m_Params[id] = value;
        public int GetInteger(string name) => (int)Get(StringToHash(name));
        public int GetInteger(int id) => (int)Get(id);
        public void SetBool(string name, bool value) => m_Params[StringToHash(name)] = value ? 1f : 0f;
        public void SetBool(int id, bool value) => m_Params[id] = value ? 1f : 0f;
        /// <summary>
        /// The trigger stays at 1 until ResetTrigger, because no transition here consumes it the
        /// way Unity's transitions do.
        /// </summary>
        public void SetTrigger(string name) => m_Params[StringToHash(name)] = 1f;
        public void SetTrigger(int id) => m_Params[id] = 1f;
        public void ResetTrigger(string name) => m_Params[StringToHash(name)] = 0f;
        public void ResetTrigger(int id) => m_Params[id] = 0f;

        public void Play(string stateName) => Enter(stateName);
        /// <summary>
        /// The transition time is ignored and the state switches at once, whereas Unity blends into
        /// it over that time.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration) => Enter(stateName);

        /// <summary>
        /// Any state name is accepted and no tag is recorded, whereas Unity plays only states its
        /// controller has and takes their tags from it.
        /// </summary>
        void Enter(string stateName)
        {
            int dot = stateName.LastIndexOf('.');
            string shortName = dot >= 0 ? stateName.Substring(dot + 1) : stateName;
            m_State = new AnimatorStateInfo
            {
                m_Name = StringToHash(shortName),
                m_FullPath = StringToHash(dot >= 0 ? stateName : "Base Layer." + stateName)
            };
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => m_State;

        /// <summary>
        /// Unity gives null for a bone the avatar does not map, but this stub always returns a
        /// transform.
        /// </summary>
        public Transform GetBoneTransform(HumanBodyBones humanBoneId) => FindDeep(transform, humanBoneId.ToString()) ?? transform;

        static Transform FindDeep(Transform t, string name)
        {
            foreach (Transform c in t)
            {
                if (c.name == name) return c;
                var r = FindDeep(c, name);
                if (r != null) return r;
            }
            return null;
        }
    }
}
