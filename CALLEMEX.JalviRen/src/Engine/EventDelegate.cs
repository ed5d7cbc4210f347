/*
 * Signature of callbacks that receive an event's information.
 */
using CALLEMEX.JalviRen.Actions;

namespace CALLEMEX.JalviRen.Engine
{
    public delegate void EventDelegate(EventInfo eventInfo);
}
