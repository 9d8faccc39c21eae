// Stand-in for the SmoothMoves skeletal animation library (not served by any registry): BoneAnimation.
using UnityEngine;

namespace SmoothMoves
{
    // A skeletal animation played through the object's Animation component. Its bones are child
    // objects named after them; the animation data that builds them is art, which is not here, so a
    // bone asked for and not found is made under the animation on first request.
    [RequireComponent(typeof(Animation))]
    public class BoneAnimation : MonoBehaviour
    {
        // Whether the bones' colours are pushed to the mesh each frame.
        public bool updateColors;

        public AnimationState this[string name]
        {
            get { return animation[name]; }
        }

        public void CrossFade(string name)
        {
            animation.CrossFade(name);
        }

        public void Stop()
        {
            animation.Stop();
        }

        public Transform GetBoneTransform(string boneName)
        {
            Transform bone = FindBone(transform, boneName);
            if (bone == null)
            {
                bone = new GameObject(boneName).transform;
                bone.parent = transform;
                bone.localPosition = Vector3.zero;
                bone.localRotation = Quaternion.identity;
                bone.localScale = Vector3.one;
            }
            return bone;
        }

        // Draws with replacement wherever the renderer drew with original.
        public void SwapMaterial(Material original, Material replacement)
        {
            if (original == null)
                return;
            Renderer r = renderer;
            if (r == null)
                return;
            Material[] mats = r.sharedMaterials;
            for (int i = 0; i < mats.Length; i++)
            {
                if (mats[i] == original)
                    mats[i] = replacement;
            }
            r.sharedMaterials = mats;
        }

        private static Transform FindBone(Transform parent, string boneName)
        {
            foreach (Transform child in parent)
            {
                if (child.name == boneName)
                    return child;
                Transform found = FindBone(child, boneName);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
