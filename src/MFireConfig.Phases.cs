/*
 * Empties and releases the mine-network and event collections, holds a continuous-mode flag, and
 * prepares the three run phases. InitializeFire1A and InitializeFire1B each set initStage and the
 * phase, then run ValidateConfiguration with isInitializing raised; they differ only in initStage
 * (0 versus 1) and the phase value. InitializeFire2 resets the dynamic-run counters, snapshots
 * airway and junction state when TransientState is 1, writes the non-steady-state banner, and
 * rebuilds each junction's inbound and outbound airway index lists. Each initializer logs any
 * exception as a critical error and then rethrows it unchanged.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

using MELVANIA.Events;
using MELVANIA.Events.AirwayEvents;
using MELVANIA.Events.SettingEvents;

namespace MELVANIA
{
    public partial class MFireConfig : IDisposable
    {
        //-----------------------------------------------------
        //  Clears and releases the network and event Lists
        //-----------------------------------------------------
        private void ReleaseCollections()
        {
            {
                //airways
                if (Airways != null)
                {
                    // The null check guards Clear, so a collection that was never created is
                    // skipped rather than raising an exception.
                    Airways.Clear();
                }
                // An is test is false for a null reference, so this needs no separate null guard;
                // Dispose runs only when the collection's runtime type implements IDisposable,
                // otherwise the cleared collection is simply left as it is.
                if (Airways is IDisposable)
                {
                    ((IDisposable)Airways).Dispose();
                }

                //junctions
                if (Junctions != null)
                {
                    Junctions.Clear();
                }
                if (Junctions is IDisposable)
                {
                    ((IDisposable)Junctions).Dispose();
                }

                //fans
                if (Fans != null)
                {
                    Fans.Clear();
                }
                if (Fans is IDisposable)
                {
                    ((IDisposable)Fans).Dispose();
                }

                //fires
                if (Fires != null)
                {
                    Fires.Clear();
                }
                if (Fires is IDisposable)
                {
                    ((IDisposable)Fires).Dispose();
                }

                //meshes
                if (Meshes != null)
                {
                    Meshes.Clear();
                }
                if (Meshes is IDisposable)
                {
                    ((IDisposable)Meshes).Dispose();
                }

                //events List
                if (ChangeParameterEvents != null)
                {
                    // The event lists below follow the same clear-then-dispose pattern as the
                    // network collections, one block per event kind.
                    ChangeParameterEvents.Clear();
                }
                if (ChangeParameterEvents is IDisposable)
                {
                    ((IDisposable)ChangeParameterEvents).Dispose();
                }
                //events List
                if (ShowDetailedJunctionOutputEvents != null)
                {
                    ShowDetailedJunctionOutputEvents.Clear();
                }
                if (ShowDetailedJunctionOutputEvents is IDisposable)
                {
                    ((IDisposable)ShowDetailedJunctionOutputEvents).Dispose();
                }
                //events List
                if (ChangeOutputTimeIntervalEvents != null)
                {
                    ChangeOutputTimeIntervalEvents.Clear();
                }
                if (ChangeOutputTimeIntervalEvents is IDisposable)
                {
                    ((IDisposable)ChangeOutputTimeIntervalEvents).Dispose();
                }
                //events List
                if (ChangeTimeIncrementEvents != null)
                {
                    ChangeTimeIncrementEvents.Clear();
                }
                if (ChangeTimeIncrementEvents is IDisposable)
                {
                    ((IDisposable)ChangeTimeIncrementEvents).Dispose();
                }
                //events List
                if (ClearFireEvents != null)
                {
                    ClearFireEvents.Clear();
                }
                if (ClearFireEvents is IDisposable)
                {
                    ((IDisposable)ClearFireEvents).Dispose();
                }
                //events List
                if (FireSourceEvents != null)
                {
                    FireSourceEvents.Clear();
                }
                if (FireSourceEvents is IDisposable)
                {
                    ((IDisposable)FireSourceEvents).Dispose();
                }
                //events List
                if (FanEvents != null)
                {
                    FanEvents.Clear();
                }
                if (FanEvents is IDisposable)
                {
                    ((IDisposable)FanEvents).Dispose();
                }
                //events List
                if (AirwayNormalEvents != null)
                {
                    AirwayNormalEvents.Clear();
                }
                if (AirwayNormalEvents is IDisposable)
                {
                    ((IDisposable)AirwayNormalEvents).Dispose();
                }
            }
        }

        //---------------
        //The Setter
        //---------------
        public void SetContinuousMode([MarshalAs(UnmanagedType.U1)]bool continuous)
        {
            // The flag is only stored here; the MarshalAs U1 attributes make both the setter's
            // argument and the getter's result travel as one-byte values when called through
            // interop.
            continuousMode = continuous;
        }
        //---------------
        //The Getter
        //---------------
        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetContinuousMode()
        {
            return continuousMode;
        }

        internal void InitializeFire1A()
        {
            try
            {
                // Stage 0 is what separates this phase from InitializeFire1B, which runs the same
                // validation with initStage 1.
                initStage = 0;
                phase = MFirePhase.MFire1A;
                // isInitializing is true only for the duration of ValidateConfiguration in this
                // method.
                isInitializing = true;
                ValidateConfiguration();
                isInitializing = false;
            }
            catch (Exception e)
            {
                CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n CRITICAL PROBLEM IN InitMFire1A. \r\n" + e.ToString(), true);
                // A bare throw keeps the original exception and stack trace, so the caller sees
                // the real failure after it has been logged.
                throw;
            }
        }

        internal void InitializeFire2()
        {
            try
            {
                initStage = 0;
                phase = MFirePhase.MFire2;
                // These counters and the simulated clock are reset so that every dynamic run
                // starts from time zero, the first sweep and the first junction.
                iterationIndex = 0;
                verbosityLevel = 0;
                initialDirection = 1;
                initStage = 0;
                firstJunctionIndex = 1;
                simulatedTime = 0.0;
                junctionSweepCount = 0;

                CLogger.LogMsg(LogSeverityLevel.INFO, "ENTERING DYNAMIC SIMULATION PART OF THE PROGRAM.");
                CLogger.LogMsg(LogSeverityLevel.INFO, "PREFIXED ACCURACY CRITERION = 0.0002 IN.W.G. PER MESH.");

                // The loop runs to NumOfAirways rather than Airways.Count, so that count must not
                // exceed the list size. TransientState is not assigned in the body, so the break
                // means either every airway is snapshotted or, when TransientState is not 1, none
                // is.
                for (int i = 0; i < NumOfAirways; i++)
                {
                    if (TransientState != 1) { break; }
                    Airways[i].AirwayFlowRate0 = Airways[i].FlowRate;
                    Airways[i].Contaminant0 = Airways[i].Contaminant;
                    Airways[i].Temperature0 = Airways[i].Temperature;
                }
                for (int i = 0; i < NumOfJunctions; i++)
                {
                    if (TransientState != 1) { break; }
                    // This is the junction-temperature snapshot, under the same TransientState ==
                    // 1 rule as the airway loop above.
                    Junctions[i].Temperature0 = Junctions[i].Temperature;
                }

                // Event processing starts again from the first event, with no time yet elapsed
                // since an event.
                eventIndex = 0;

                TimeAfterEvent = 0.0;

                //   Output
                COutput.OutMsg(Environment.NewLine + Environment.NewLine + Environment.NewLine);
                COutput.OutMsg("\r\n ***********************************************************************");
                COutput.OutMsg(Environment.NewLine + Environment.NewLine + Environment.NewLine + Environment.NewLine
                               + "                  " + "NON-STEADY STATE SIMULATION OUTPUT" + Environment.NewLine);

                COutput.OutData("\"NON-STEADY STATE SIMULATION OUTPUT\"" + Environment.NewLine);

                // This notice uses the same TransientState == 1 condition that enabled the
                // snapshots above.
                if (TransientState == 1)
                {
                    COutput.OutMsg(Environment.NewLine
                                   + "               " + "---FOR CONCENTRATION CALCULATION ONLY---");
                }
                NGOUT_VENT(1);
                // TimeIncrement is kept as it stood on entering this phase.
                savedTimeIncrement = TimeIncrement;

                //POPULATE NGIN & NGOUT  ARRAYS
                for (int i = 0; i < Junctions.Count; i++)
                {
                    // Both lists are emptied first so that calling this method again rebuilds them
                    // instead of appending duplicate entries.
                    Junctions[i].InboundAirways.Clear();
                    Junctions[i].OutboundAirways.Clear();
                }

                // The lists hold positions in Airways, not airway numbers. Example: the airway at
                // index 3 with StartJunction 7 and EndJunction 9 adds 3 to OutboundAirways of the
                // junction numbered 7 and to InboundAirways of the one numbered 9. An airway whose
                // junction numbers match no junction appears in neither list, and one with equal
                // start and end lands in both lists of that junction.
                for (int iAWcnt = 0; iAWcnt < Airways.Count; iAWcnt++)
                {
                    for (int iJcnt = 0; iJcnt < Junctions.Count; iJcnt++)
                    {
                        if (Junctions[iJcnt].Number == Airways[iAWcnt].StartJunction)
                        {
                            Junctions[iJcnt].OutboundAirways.Add(iAWcnt);
                        }

                        if (Junctions[iJcnt].Number == Airways[iAWcnt].EndJunction)
                        {
                            Junctions[iJcnt].InboundAirways.Add(iAWcnt);
                        }
                    }
                }

                // Each line maps stored indices back to airway numbers through
                // Airways[index].Number; format "0" writes plain integers, giving lines such as
                // "7: 3 12 ".
                string dbgNGOUTmsg = " INIT:: NGOUT:" + Environment.NewLine;
                for (int iAW = 0; iAW < NumOfJunctions; iAW++)
                {
                    int tmpJnxNumber = Junctions[iAW].Number;
                    dbgNGOUTmsg += tmpJnxNumber.ToString("0") + ": ";
                    for (int j = 0; j < Junctions[iAW].OutboundAirways.Count; j++)
                    {
                        int tmpAirwayNumber = Airways[Junctions[iAW].OutboundAirways[j]].Number;
                        dbgNGOUTmsg += tmpAirwayNumber.ToString("0") + " ";
                    }
                    dbgNGOUTmsg += Environment.NewLine;
                }
                   
                // Same layout as the outbound listing, built from the inbound lists instead.
                string dbgNGINmsg = " INIT:: NGIN:" + Environment.NewLine;
                for (int iAW = 0; iAW < NumOfJunctions; iAW++)
                {
                    int tmpJnxNumber = Junctions[iAW].Number;
                    dbgNGINmsg += tmpJnxNumber.ToString("0") + ": ";
                    for (int j = 0; j < Junctions[iAW].InboundAirways.Count; j++)
                    {
                        int tmpAirwayNumber = Airways[Junctions[iAW].InboundAirways[j]].Number;
                        dbgNGINmsg += tmpAirwayNumber.ToString("0") + " ";
                    }
                    dbgNGINmsg += Environment.NewLine;
                }

                // verbosityLevel was set to 0 earlier in this method and is not changed since, so
                // the closing banner is always written here.
                if (verbosityLevel == 0)
                {
                    COutput.OutMsg("\r\n\r\n\r\n ***********************************************************************\r\n\r\n\r\n");
                }
            }
            catch (Exception e)
            {
                CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n CRITICAL PROBLEM IN InitMFire2. \r\n" + e.ToString(), true);
                throw;
            }
        }

        internal void InitializeFire1B()
        {
            try
            {
                // Stage 1 is the only difference from InitializeFire1A apart from the phase value;
                // both share the same validation call and error handling.
                initStage = 1;
                phase = MFirePhase.MFire1B;
                isInitializing = true;
                ValidateConfiguration();
                isInitializing = false;
            }
            catch (Exception e)
            {
                // As in the other initializers, the failure is logged as critical and then
                // rethrown, so a failed validation still stops the caller.
                CLogger.LogMsg(LogSeverityLevel.ERROR_MF, "\r\n CRITICAL PROBLEM IN InitMFire1B. \r\n" + e.ToString(), true);
                throw;
            }
        }
    }
}
