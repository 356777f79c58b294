/*
 * Holds a mutable tick counter, usable as timer callback state.
 */
namespace WelleMex
{
    class TimerState
    {
        public int counter;
    }
}
