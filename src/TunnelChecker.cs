namespace ChooChoo
{
    /// <summary>
    /// Says yes on every interval-th asking; never with an interval of 0.
    /// </summary>
    public class TunnelChecker
    {
        private int tunnelInterval;
        private int askings;

        public void SetTunnelInterval(int interval)
        {
            tunnelInterval = interval;
        }

        public bool IsTunnelTime()
        {
            if (tunnelInterval == 0)
                return false;
            askings++;
            return askings % tunnelInterval == 0;
        }
    }
}
