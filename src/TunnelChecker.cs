namespace ChooChoo
{
    /// <summary>
    /// Says yes on every interval-th check; never with an interval of 0.
    /// </summary>
    public class TunnelChecker
    {
        private int tunnelInterval;
        private int checkCount;

        public void SetTunnelInterval(int interval)
        {
            tunnelInterval = interval;
        }

        public bool IsTunnelTime()
        {
            if (tunnelInterval == 0)
                return false;
            checkCount++;
            return checkCount % tunnelInterval == 0;
        }
    }
}
