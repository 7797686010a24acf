/*
 * Base for strategies that adjust a Car's setup in one Prepare call.
 */
using UnityEngine;

namespace Cars.Skeletons
{
    public abstract class PrepareStrategy
    {
        public abstract void Prepare(Car car);
    }
}
