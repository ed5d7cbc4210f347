/*
 * Turns triggered alarm events into action runs on a dedicated background thread. Start subscribes
 * to the engine's EventTriggered event and starts the thread. The handler appends events marked
 * FireTargets to an event queue and pulses the shared monitor. The thread looks up each event's
 * targets in the database and applies the TriggerOnAll and ClearOnAll gates, then queues one
 * (action, event) pair per TargetAction and hands every pair to the thread pool. RunAction calls
 * the action directly, or through OnlineTaskManager when it needs the network. On a SQL CE lock
 * timeout it puts the pair back at the head of the action queue for another attempt. Stop must
 * follow Start; it wakes and joins the thread, then discards anything still queued.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;
using System.Threading;
using Monitor = System.Threading.Monitor;
using CALLEMEX.JalviRen;
using CALLEMEX.JalviRen.Engine;
using CALLEMEX.JalviRen.Actions;
using System.Data.SqlServerCe;
using System.Data.Linq;
using CALLEMEX.Common.Util;

namespace CALLEMEX.JalviRen.Actions
{
    internal static class ActionRunner
    {
        /// <summary>
        /// s_mutex guards both queues and is also the monitor used for Wait and Pulse. s_stop is
        /// volatile because the loop test reads it outside the lock.
        /// </summary>
        private static Thread s_arThread;
        private static LinkedList<EventInfo> s_eventQueue = new LinkedList<EventInfo>();
        private static LinkedList<KeyValuePair<IAction, EventInfo> > s_actionQueue = new LinkedList<KeyValuePair<IAction, EventInfo>>();
        private static object s_mutex = new object();
        private static volatile bool s_stop;

        public static void Start()
        {
            CALLEMEX.JalviRen.Engine.EventHandler.EventTriggered += EventHandler_EventTriggered;
            s_stop = false;
            s_arThread = new Thread(ThreadProc);
            s_arThread.Name = "actionRunner";
            s_arThread.Start();
        }

        /// <summary>
        /// The flag is set and the monitor pulsed under the lock, so a thread blocked in Wait
        /// wakes, sees s_stop and breaks. Join runs after the lock is released, because the thread
        /// needs the lock to exit.
        /// </summary>
        public static void Stop()
        {
            Monitor.Enter(s_mutex);
            CALLEMEX.JalviRen.Engine.EventHandler.EventTriggered -= EventHandler_EventTriggered;
            s_stop = true;
            Monitor.Pulse(s_mutex);
            Monitor.Exit(s_mutex);
            s_arThread.Join();
            s_arThread = null;
            // Events and actions not yet dispatched are dropped. Work items already given to the
            // thread pool are not waited for.
            s_eventQueue.Clear();
            s_actionQueue.Clear();
        }

        /// <summary>
        /// Runs on whatever thread raises the event; it only enqueues, and it ignores events whose
        /// FireTargets is false.
        /// </summary>
        private static void EventHandler_EventTriggered(EventInfo eventInfo)
        {
            if (eventInfo.FireTargets)
            {
                Monitor.Enter(s_mutex);
                s_eventQueue.AddLast(eventInfo);
                Monitor.Pulse(s_mutex);
                Monitor.Exit(s_mutex);
            }
        }

        private static void ThreadProc()
        {
            while (!s_stop)
            {
                lock (s_mutex)
                {
                    // Waits only when both queues are empty. Monitor.Wait releases s_mutex while
                    // blocked, so producers and RunAction retries can still enqueue.
                    if (s_eventQueue.Count == 0 && s_actionQueue.Count == 0)
                        Monitor.Wait(s_mutex);

                    // Checked again after waking, because Stop wakes the thread with empty queues.
                    if (s_stop)
                        break;

                    while (s_eventQueue.Count > 0)
                    {
                        // An event is removed after its actions are queued, or dropped on any other
                        // database error. On a lock timeout it stays at the head, and this loop
                        // tries it again straight away.
                        EventInfo eventInfo = s_eventQueue.First.Value;

                        try
                        {
                            LinkedList<IAction> actions = new LinkedList<IAction>();
                            using (JalvirenDataContext db = Database.CreateDataContext())
                            {
                                // Selects the targets linked to this exact sensor and alarm pair.
                                foreach (Target saTarget in db.SensorAlarmTarget.Where(sat =>
                                    sat.SensorAlarm.AlarmID == eventInfo.AlarmID
                                    && sat.SensorAlarm.SensorID == eventInfo.SensorID).
                                    Select(sat => sat.Target))
                                {
                                    bool handleTarget = true;

                                    // Every sensor-alarm link on the active job that points at the
                                    // same target. The gates below look at all of them, not just
                                    // the one that fired.
                                    var satsOnJob = db.SensorAlarmTarget.Where(sat => sat.SensorAlarm.Sensor.Node.JobID == AppSettings.ActiveJobID
                                        && sat.TargetID == saTarget.ID);

                                    // On a set event with TriggerOnAll, the target fires only if
                                    // each linked sensor alarm's latest event (by OnDate) is still
                                    // open. A link with no events, or a closed latest event,
                                    // blocks it. For example, with three links where two are open
                                    // and one is cleared, the target is skipped.
                                    if (eventInfo.State && saTarget.TriggerOnAll)
                                    {
                                        foreach(SensorAlarmTarget sat in satsOnJob)
                                        {
                                            Event ev = sat.SensorAlarm.Event.OrderByDescending(e => e.OnDate).FirstOrDefault();
                                            if(ev != null && ev.OffDate == null)
                                                continue;

                                            handleTarget = false;
                                            break;
                                        }
                                    } 
                                    else if(!eventInfo.State && saTarget.ClearOnAll)
                                    {
                                        foreach(SensorAlarmTarget sat in satsOnJob)
                                        {
                                            Event ev = sat.SensorAlarm.Event.OrderByDescending(e => e.OnDate).FirstOrDefault();
                                            if(ev != null && ev.OffDate == null)
                                            {
                                                handleTarget = false;
                                                break;
                                            }
                                        }
                                    }

                                    if (handleTarget)
                                    {
                                        foreach (TargetAction ta in saTarget.TargetAction)
                                        {
                                            actions.AddLast(ta.ActionLogic);
                                        }
                                    }
                                }
                            }

                            // Actions move to the shared queue only after the whole lookup
                            // succeeds, so a failure partway through never leaves part of an
                            // event's actions queued.
                            while (actions.Count > 0)
                            {
                                s_actionQueue.AddLast(new KeyValuePair<IAction, EventInfo>(actions.First.Value, eventInfo));
                                actions.RemoveFirst();
                            }

                            s_eventQueue.RemoveFirst();
                        }
                        catch (SqlCeLockTimeoutException ex)
                        {
                            ErrorHandler.Handle(ex, false);
                        }
                        catch (Exception ex)
                        {
                            ErrorHandler.Handle(ex, false);
                            s_eventQueue.RemoveFirst();
                        }
                    }

                    // Each pair goes to the thread pool, so actions run concurrently and may
                    // finish in any order.
                    while (s_actionQueue.Count > 0)
                    {
                        KeyValuePair<IAction, EventInfo> actionEvent = s_actionQueue.First.Value;
                        s_actionQueue.RemoveFirst();

                        ThreadPool.QueueUserWorkItem(RunAction, actionEvent);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. The boxed KeyValuePair is unboxed from the work-item
        /// state.
        /// </summary>
        private static void RunAction(Object oActionEvent)
        {
            KeyValuePair<IAction, EventInfo> actionEvent = (KeyValuePair<IAction, EventInfo>)oActionEvent;

            try
            {
                IAction action = actionEvent.Key;
                EventInfo eventInfo = actionEvent.Value;

                // Network actions are deferred to OnlineTaskManager; the exact call inside the
                // task repeats the direct path. Only lock timeouts are caught inside the task
                // delegate.
                if (action.RequiresNetwork)
                {
                    OnlineTaskManager.Add(new OnlineTask(delegate(object ot, OnlineTaskArgs ev)
                    {
                        try
                        {
                            action.HandleEvent(eventInfo);
                        }
                        catch (SqlCeLockTimeoutException sqlEx)
                        {
                            ErrorHandler.Handle(sqlEx, false);
                            lock (s_mutex)
                            {
                                // AddFirst puts the pair back ahead of later work, and the pulse
                                // wakes the runner thread to dispatch it again. Each new timeout
                                // requeues it again.
                                s_actionQueue.AddFirst(actionEvent);
                                Monitor.Pulse(s_mutex);
                            }
                        }
                    }, 5), null);
                }
                else
                {
                    action.HandleEvent(eventInfo);
                }
            }
            catch (SqlCeLockTimeoutException ex)
            {
                ErrorHandler.Handle(ex, false);
                lock(s_mutex)
                {
                    // Same retry path as inside the online task, for actions run directly on the
                    // pool thread.
                    s_actionQueue.AddFirst(actionEvent);
                    Monitor.Pulse(s_mutex);
                }
            }
            catch (Exception ex)
            {
                // Picks the article from the action's name, so an action named "Email" is reported
                // as "An Email action ...". The original exception is kept as the inner exception.
                String actionName = actionEvent.Key.Name;
                bool startsWithVowel = actionName.StartsWithVowel();
                ErrorHandler.Handle(
                    new ActionException(String.Format("{0} {1} action falied: {2}", startsWithVowel ? "An" : "A", actionName, ex.Message), ex), false);
            }
        }
    }
}
