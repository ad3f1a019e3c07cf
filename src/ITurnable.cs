namespace ChooChoo
{
    /// <summary>
    /// Receives the player's turns.
    /// </summary>
    public interface ITurnable
    {
        void TurnLeft();
        void TurnRight();
    }
}
