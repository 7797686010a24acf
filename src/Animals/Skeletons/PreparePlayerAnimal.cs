namespace Animals.Skeletons
{
    /// <summary>
    /// Switches the player's input and the animal camera on for play, or off for display in the
    /// garage. Animal decides at Start whether it is the player from its input being enabled.
    /// </summary>
    public class PreparePlayerAnimal : AnimalPrepareStrategy
    {
        private bool inputEnabled;
        private bool cameraEnabled;

        public PreparePlayerAnimal(bool inputEnabled, bool cameraEnabled)
        {
            this.inputEnabled = inputEnabled;
            this.cameraEnabled = cameraEnabled;
        }

        public override void Prepare(Animal animal)
        {
            animal.playerInput.enabled = inputEnabled;
            animal.animalCamera.enabled = cameraEnabled;
        }
    }
}
