/*
 * Creates a System.Timers.Timer that starts at once, with its default 100 ms interval.
 */
using System.Timers;

namespace SELDANOR.MobileApps.UI.Controls
{
    public static class RS_Timer
    {
        public static Timer GetMainTimerComponent()
        {
            return new Timer
            {
                Enabled = true
            };
        }
    }
}
