using System;
using System.Collections.Generic;

using MELVANIA.Events;

namespace MELVANIA
{
    /// <summary>
    /// The run that the start makes of a loaded configuration: phase 1A, the airflow, phase 1B and
    /// the timed phase 2.
    /// </summary>
    public partial class MFireConfig : IDisposable
    {
        /// <summary>
        /// Runs the configuration and returns the exit code: 0 when it ran, 1 when validation failed.
        /// The queued result rows are written into the database at databasePath, when one is given.
        /// </summary>
        internal int Run(string databasePath)
        {
            NumOfAirways = Airways.Count;
            NumOfJunctions = Junctions.Count;
            NumOfFans = Fans.Count;
            NumOfFires = Fires.Count;
            using (DatabaseSession session = new DatabaseSession())
            {
                if (databasePath != null)
                {
                    DatabaseSession.Open(databasePath);
                    DatabaseSession.ClearOutputTables();
                    DatabaseSession.CreateTimingTable();
                    DatabaseSession.BeginTransaction();
                    CQueue.Instance().OnQueueReportReceived += DatabaseSession.WriteQueued;
                }
                int result = RunPhases();
                if (databasePath != null)
                {
                    CQueue.Instance().OnQueueReportReceived -= DatabaseSession.WriteQueued;
                    DatabaseSession.CommitTransaction();
                    DatabaseSession.CreateIndexes();
                }
                return result;
            }
        }

        private int RunPhases()
        {
            ConvertToImperial();
            InitializeFire1A();
            if (!ValidationSuccessful)
            {
                return 1;
            }
            SetAirwayTemperatures();
            ComputeAirflow();
            NGOUT_VENT(1);
            InitializeFire1B();
            if (!ValidationSuccessful)
            {
                return 1;
            }
            if (NetworkOnly == 0)
            {
                RunTimedPhase();
            }
            return 0;
        }

        /// <summary>
        /// Phase 2: simulated time advances in steps of TimeIncrement minutes up to TimeSpan hours, and
        /// each event is applied when the time reaches its TS. The network is solved again after an
        /// airway event and printed then and at every TimeIntervalForReport (minutes).
        /// </summary>
        private void RunTimedPhase()
        {
            foreach (Junction junction in Junctions)
            {
                junction.InboundAirways = new List<int>();
                junction.OutboundAirways = new List<int>();
            }
            InitializeFire2();
            List<SimulationEvent> pending = new List<SimulationEvent>();
            pending.AddRange(AirwayNormalEvents);
            pending.AddRange(FanEvents);
            pending.AddRange(FireSourceEvents);
            pending.AddRange(ClearFireEvents);
            pending.AddRange(ChangeTimeIncrementEvents);
            pending.AddRange(ChangeOutputTimeIntervalEvents);
            pending.AddRange(ShowDetailedJunctionOutputEvents);
            pending.AddRange(ChangeParameterEvents);
            double end = TimeSpan * 60.0;
            double nextReport = TimeIntervalForReport;
            while (true)
            {
                bool changed = false;
                SimulationEvent due;
                while ((due = NextDueEvent(pending)) != null)
                {
                    fanSetChanged = 0;
                    ApplyEvent(due);
                    // Airway events (types 1 to 4) change a resistance, a type or the fan set.
                    changed = changed || due.EventType <= 4 || fanSetChanged != 0;
                    if (due.Periodic && due.RecurringInterval > 0.0)
                    {
                        due.TS += due.RecurringInterval;
                    }
                    else
                    {
                        pending.Remove(due);
                    }
                }
                if (changed)
                {
                    ComputeAirflow();
                }
                if (changed || TimeAfterEvent >= nextReport - 1.0E-9)
                {
                    NGOUT_VENT(1);
                }
                while (nextReport <= TimeAfterEvent + 1.0E-9)
                {
                    nextReport += TimeIntervalForReport;
                }
                if (TimeAfterEvent >= end - 1.0E-9)
                {
                    break;
                }
                TimeAfterEvent = Math.Min(TimeAfterEvent + TimeIncrement, end);
            }
            COutput.SendDataReport();
        }

        /// <summary>
        /// The pending event with the earliest TS that the simulated time has reached, or null.
        /// </summary>
        private SimulationEvent NextDueEvent(List<SimulationEvent> pending)
        {
            SimulationEvent next = null;
            foreach (SimulationEvent simEvent in pending)
            {
                if (simEvent.TS <= TimeAfterEvent + 1.0E-9 && (next == null || simEvent.TS < next.TS))
                {
                    next = simEvent;
                }
            }
            return next;
        }
    }
}
