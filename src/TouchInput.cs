namespace ChooChoo
{
    /// <summary>
    /// The first touch starts the run.
    /// </summary>
    public class TouchInput
    {
        public void FirstTouch()
        {
            GameController.Instance.StartGame();
        }
    }
}
