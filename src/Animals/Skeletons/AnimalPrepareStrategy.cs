namespace Animals.Skeletons
{
    /// <summary>
    /// Applied to a freshly spawned animal to set it up before its first frame, such as for play
    /// or for the garage.
    /// </summary>
    public abstract class AnimalPrepareStrategy
    {
        public abstract void Prepare(Animal animal);
    }
}
