namespace Animals.PlayerInput
{
    /// <summary>
    /// A way for the player to steer: its controls are shown while it is the chosen one, and it
    /// gives a steering factor from -1 (left) to 1 (right), 0 for none.
    /// </summary>
    public interface ISteeringMechanism
    {
        void Show();
        void Hide();
        float CalculateSteeringFactor();
    }
}
