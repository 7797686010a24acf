/*
 * Static helpers for destroying an object in either play or edit mode, and for reading the current
 * UTC time as whole seconds.
 */
using System;
using Object = UnityEngine.Object;

namespace Common.Utils
{
    public static class Misc
    {
        #region Destroy

        public static void ContextIndependendDestroy(Object ob)
        {
            if (UnityEngine.Application.isPlaying)
            {
                Object.Destroy(ob);
            }
            else
            {
                Object.DestroyImmediate(ob);
            }
        }

        #endregion

        #region Time
        
        public static int GetTimeStamp()
        {
            // Whole seconds since the Unix epoch; the int cast drops the fraction.
            return (int) (DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;
        }

        #endregion
    }
}
