/*
 * Extends StartParameter with one parameterless delegate field, onGarageLoaded.
 */
using Common.Managers.States;

namespace States
{
    public class LoadGarageStateStartParameter : StartParameter
    {
        public delegate void OnGarageLoaded();

        public OnGarageLoaded onGarageLoaded;
    }
}
