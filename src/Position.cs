namespace ChooChoo
{
    /// <summary>
    /// Direction of a finished horizontal drag.
    /// </summary>
    public enum Position
    {
        Left,
        Right
    }
}
