/*
 * Serializable float range that puts its bounds in order before returning a random value between
 * them.
 */
using UnityEngine;

namespace Common.Utils
{
    
    [System.Serializable]
    public class MinMax
    {
        public float min;
        public float max = 1;
        
        public void Init()
        {
            var tmpMin = Mathf.Min(min, max);
            max = Mathf.Max(min, max);
            min = tmpMin;
        }

        public float GetRandom()
        {
            // Reversed bounds are swapped first, so min 5 and max 2 become 2 to 5.
            Init();
            return Random.Range(min, max);
        }
    }
}
