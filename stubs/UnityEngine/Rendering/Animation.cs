// Stand-in for Unity's animation components (Unity engine): Animator, AnimatorStateInfo, RuntimeAnimatorController, AnimationClip, Animation; parameters and the last state played are stored, no clip is sampled and no animation event fires.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length;
    }

    // The host fills animationClips with named clips of the lengths the game looks up.
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        public int fullPathHash;
        public int shortNameHash;
        public float normalizedTime;
        public float length;

        public bool IsName(string name)
        {
            int hash = Animator.StringToHash(name);
            return hash == fullPathHash || hash == shortNameHash;
        }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        // Lists, so that Instantiate gives a clone its own parameters.
        private List<int> m_Keys = new List<int>();
        private List<float> m_Values = new List<float>();
        private string m_StateName;
        private int m_StateHash;
        private float m_StateTime;

        public bool isInitialized
        {
            get { return runtimeAnimatorController != null && gameObject.activeInHierarchy; }
        }

        // Unity's hash of a state or parameter name: CRC-32 of its UTF-8 bytes.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? string.Empty))
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            return (int)~crc;
        }

        public void SetBool(string name, bool value)
        {
            Set(StringToHash(name), value ? 1f : 0f);
        }

        // A trigger is a bool that stays set until reset (no state machine consumes it).
        public void SetTrigger(string name)
        {
            SetBool(name, true);
        }

        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = 0f)
        {
            Enter(null, stateHashName);
        }

        // The last state played; normalizedTime runs by game time over the clip named like the
        // state, when the controller has one.
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info = new AnimatorStateInfo();
            info.fullPathHash = m_StateHash;
            info.shortNameHash = m_StateName != null ? StringToHash(m_StateName.Substring(m_StateName.LastIndexOf('.') + 1)) : m_StateHash;
            AnimationClip clip = FindClip(info.shortNameHash);
            if (clip != null && clip.length > 0f)
            {
                info.length = clip.length;
                info.normalizedTime = (Time.time - m_StateTime) * speed / clip.length;
            }
            return info;
        }

        private void Set(int id, float value)
        {
            int i = m_Keys.IndexOf(id);
            if (i < 0)
            {
                m_Keys.Add(id);
                m_Values.Add(value);
            }
            else
            {
                m_Values[i] = value;
            }
        }

        private void Enter(string stateName, int hash)
        {
            m_StateName = stateName;
            m_StateHash = hash;
            m_StateTime = Time.time;
        }

        private AnimationClip FindClip(int shortNameHash)
        {
            if (runtimeAnimatorController == null)
            {
                return null;
            }
            foreach (AnimationClip c in runtimeAnimatorController.animationClips)
            {
                if (c != null && (StringToHash(c.name) == shortNameHash || StringToHash(c.name) == m_StateHash))
                {
                    return c;
                }
            }
            return null;
        }
    }

    // Legacy animation component: the clip last played is stored.
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        private string m_Playing;

        public bool Play()
        {
            m_Playing = clip != null ? clip.name : string.Empty;
            return true;
        }

        public bool Play(string animation)
        {
            m_Playing = animation;
            return true;
        }
    }
}
