// Stand-in for Unity's animation (Animator, state machine behaviours, humanoid bones, Cloth, SkinnedMeshRenderer): plain; the Animator keeps its parameters, root motion is zero, IK does nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, AnimatePhysics }
    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

    // Values run from 0 upward (callers cast indices to bones); a bone is the child transform named after it.
    public enum HumanBodyBones { Hips, LeftUpperLeg, LeftLowerLeg, LeftFoot, RightFoot, Spine, Neck, Head, LeftShoulder, RightShoulder, LeftHand, RightHand, LeftToes, LastBone }

    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
        /// <summary>
        /// Always false here, whereas Unity compares the name with the current state's name.
        /// </summary>
        public bool IsName(string name) { return false; }
    }

    public struct AnimatorClipInfo { }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public bool applyRootMotion;
        public AnimatorUpdateMode updateMode;
        public RuntimeAnimatorController runtimeAnimatorController;

        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        readonly Dictionary<AvatarIKGoal, Vector3> ikPositions = new Dictionary<AvatarIKGoal, Vector3>();
        readonly Dictionary<Type, StateMachineBehaviour> behaviours = new Dictionary<Type, StateMachineBehaviour>();

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name) h = (h ^ c) * 16777619;
                return h;
            }
        }

        public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { parameters[id] = value; }
        // Damped: moves toward the value by the share of the damp time that deltaTime covers.
        public void SetFloat(int id, float value, float dampTime, float deltaTime)
        {
            parameters[id] = dampTime > 0f ? Mathf.Lerp(Get<float>(id), value, deltaTime / dampTime) : value;
        }
        public float GetFloat(string name) { return Get<float>(StringToHash(name)); }
        public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { parameters[id] = value; }
        public bool GetBool(string name) { return Get<bool>(StringToHash(name)); }
        // A trigger stays set until a transition would consume it; here until ResetTrigger.
        public void SetTrigger(string name) { parameters[StringToHash(name)] = true; }
        public void SetTrigger(int id) { parameters[id] = true; }
        public void ResetTrigger(int id) { parameters[id] = false; }

        T Get<T>(int id)
        {
            object v;
            return parameters.TryGetValue(id, out v) && v is T ? (T)v : default(T);
        }

        /// <summary>
        /// Fixed at 1 here, whereas Unity counts the controller's layers.
        /// </summary>
        public int layerCount { get { return 1; } }
        /// <summary>
        /// Unity reads this from the avatar, but here a child transform named Hips is enough.
        /// </summary>
        public bool isHuman { get { return GetBoneTransform(HumanBodyBones.Hips) != null; } }
        public Vector3 deltaPosition { get { return Vector3.zero; } }
        public Quaternion deltaRotation { get { return Quaternion.identity; } }

        /// <summary>
        /// This returns a default struct, so normalizedTime stays 0, whereas Unity describes the
        /// playing state.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }

        /// <summary>
        /// Always empty here, whereas Unity lists the clips the layer is playing.
        /// </summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) { return new AnimatorClipInfo[0]; }

        public Transform GetBoneTransform(HumanBodyBones humanBoneId)
        {
            string bone = humanBoneId.ToString();
            foreach (Transform t in GetComponentsInChildren<Transform>(true))
                if (t.name == bone) return t;
            return null;
        }

        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            StateMachineBehaviour b;
            // Unity gives null when no state has a behaviour of this type, but here one is created
            // on the first request and kept per type, so the result is never null.
            if (!behaviours.TryGetValue(typeof(T), out b)) behaviours[typeof(T)] = b = ScriptableObject.CreateInstance<T>();
            return (T)b;
        }

        // IK: a goal is where it was last set, else at its bone, else at the animator.
        public Vector3 GetIKPosition(AvatarIKGoal goal)
        {
            Vector3 p;
            if (ikPositions.TryGetValue(goal, out p)) return p;
            Transform bone = GetBoneTransform(Bone(goal));
            return bone != null ? bone.position : transform.position;
        }
        public Quaternion GetIKRotation(AvatarIKGoal goal)
        {
            Transform bone = GetBoneTransform(Bone(goal));
            return bone != null ? bone.rotation : transform.rotation;
        }
        static HumanBodyBones Bone(AvatarIKGoal goal)
        {
            switch (goal)
            {
                case AvatarIKGoal.LeftFoot: return HumanBodyBones.LeftFoot;
                case AvatarIKGoal.RightFoot: return HumanBodyBones.RightFoot;
                case AvatarIKGoal.LeftHand: return HumanBodyBones.LeftHand;
                default: return HumanBodyBones.RightHand;
            }
        }
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { ikPositions[goal] = goalPosition; }
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { }
        public void SetLookAtPosition(Vector3 lookAtPosition) { }
        public void SetLookAtWeight(float weight) { }
    }

    public class Cloth : Component
    {
        public bool enabled = true;
    }
}
