/*
 * Lists eleven named operations whose implicit values run from 0 to 10 in declared order.
 */
namespace DraroNex
{
    public enum Operations
    {
        /// <summary>
        /// Inserting or reordering members shifts the numeric values of all members after it.
        /// </summary>
        REMOVETABS,
        STARTBUTTON_RENAMED,
        OPEN_COMPORT,
        TOGGLE_BUTTONS,
        OPEN_IPPORT,
        STATTIMER_STARTED,
        DISPLAYTIMER_STARTED,
        COMMANDTIMER_STARTED,
        LICENSETIMER_STARTED,
        STOPTIMER_STARTED,
        STATUS_RESET
    }
}
