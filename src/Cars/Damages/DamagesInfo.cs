/*
 * Holds the damage of one car quadrant and mirrors each change onto the shared skinned mesh,
 * through a response curve, as a blend shape weight and a material float.
 */
using UnityEngine;

namespace Cars.Damages
{
    public class DamagesInfo
    {
        public SkinnedMeshRenderer skinnedMesh;
        private int blendShapeIndex;
        private int materialIndex;

        public float vSign;
        public float hSign;

        private AnimationCurve damageVisualFactor;

        private float currentDamages;
        public float damages
        {
            get { return currentDamages; }
            set
            {
                currentDamages = value;
                // The curve maps damage to visible strength; the blend shape weight is that value
                // times 100.
                float visualFactor = damageVisualFactor.Evaluate(currentDamages);
                skinnedMesh.SetBlendShapeWeight(blendShapeIndex, visualFactor * 100);
                skinnedMesh.materials[materialIndex].SetFloat("_Damages", visualFactor);
            }
        }

        public DamagesInfo(SkinnedMeshRenderer skinnedMesh, string materialName, float hSign, float vSign, AnimationCurve damageVisualFactor)
        {
            this.skinnedMesh = skinnedMesh;
            this.hSign = hSign;
            this.vSign = vSign;
            this.damageVisualFactor = damageVisualFactor;

            // If several material names contain the string the last wins; if none does, index 0
            // stays.
            for (int i = 0; i < skinnedMesh.materials.Length; i++)
            {
                if (skinnedMesh.materials[i].name.Contains(materialName))
                {
                    materialIndex = i;
                }
            }

            // The string must be a number: "1" gives blend shape 0.
            blendShapeIndex = int.Parse(materialName) - 1;
        }

        public void PutDamages(float factor, bool allowDestroy = false)
        {
            // Ordinary hits stop at 0.99, so only allowDestroy reaches 1.
            damages = Mathf.Clamp(damages + factor, 0, allowDestroy ? 1 : 0.99f);
        }
    }
}
