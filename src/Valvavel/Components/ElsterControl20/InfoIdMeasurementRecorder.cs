using System;
using System.Diagnostics;
using System.Globalization;
using Lannetra.Components.Elster.DataProvider;
using Lannetra.Components.Elster.DataServer;
using Lannetra.Components.Elster.TransmissionInterfaces;
using VALVAVEL.Core.Diagnostics.LoggingV4;
using ApplicationId = Lannetra.Components.Elster.TransmissionInterfaces.ApplicationId;

namespace Valvavel.Components.ElsterControl20;

/// <summary>
/// Record manager to collect the measurements of the loading time when migrating an
/// elster.db from info.id to VALVAVEL.
/// </summary>
public sealed class InfoIdMeasurementRecorder
{
    private Lannetra.Components.ElsterUtilities.Statistics _statistics;
    private readonly Stopwatch _LoadingTimeInitElsterDb;
    private readonly Stopwatch _loadingTimeSdbContentStopwatch;
    private readonly Stopwatch _loadingTimeUiStopwatch;
    /// <summary>
    /// Volatile so that the unlocked null check in Instance never sees a reference to a partly
    /// constructed object from another thread.
    /// </summary>
    private static volatile InfoIdMeasurementRecorder _instance;

    private static readonly Logger Log = LogManager.GetCurrentClassLogger();
    private static readonly object SyncRoot = new();


    /// <summary>
    /// Evaluates the number of tax cases that exist when this treatment is executed first after the update 
    /// is performed. Later runs will be ignored. The evaluation is handled by a boolean property in the 
    /// statistics (info-id-measurement.xml)
    /// </summary>
    ///<param name="dataServer">dataserver to retrieve the information</param>
    ///<param name="appId">the <see cref="ApplicationId"></see> for the current process</param>
    public void EvaluateTaxCaseCounts(IDataServer dataServer, ApplicationId appId)
    {
        // Counting runs only when the loaded statistics belong to this application, have not been
        // evaluated yet and are not an older version. Any one of these conditions skips both
        // counts.
        if (!_statistics.HasMatchingAppId(appId) ||
            _statistics.CountingEvaluationDone ||
            (_statistics.Version < Lannetra.Components.ElsterUtilities.Statistics.LatestVersion))
        {
            // The guard avoids building the interpolated message, which calls HasMatchingAppId a
            // second time, when debug logging is off.
            if (Log.IsDebugEnabled)
            {
                Log.Debug(
                    $"Counting evaluation not necessary (has matching app id? {_statistics.HasMatchingAppId(appId)}, counting evaluation done? {_statistics.CountingEvaluationDone}, outdated version? {_statistics.Version < Lannetra.Components.ElsterUtilities.Statistics.LatestVersion})");
            }

            return;
        }

        // Both counts query the data server, so this is the costly part that the guard above keeps
        // to a single pass.
        _statistics.TotalTaxEntityCount = DataServerProvider.GetNumberOfTaxData(dataServer);
        _statistics.TaxEntityCountOneYearAgo = dataServer.GetTaxDataCountOneYearAgo();
    }


    /// <summary>
    /// Starts the Stopwatch to evaluate the time of the Cleanup.
    /// This time is handled like the rest of the UI-time and will not get added to the seperate 
    /// measured time. To prevent this just remove the UI-Time of this value.
    /// </summary>
    public void StartLoadingTimeInitElsterDb()
    {
        _LoadingTimeInitElsterDb.Start();
    }

    /// <summary>
    /// Stops the Stopwatch and adds the elapsed time to the statistics
    /// </summary>
    public void StopLoadingTimeInitElsterDb()
    {
        // Stop, add and reset go together. Without the reset, the next measurement would include
        // this elapsed time as well. A Start with no matching Stop keeps accumulating and is only
        // recorded at the next Stop.
        _LoadingTimeInitElsterDb.Stop();
        _statistics.LoadingTimeInitElsterDb.Add(_LoadingTimeInitElsterDb.ElapsedMilliseconds);
        _LoadingTimeInitElsterDb.Reset();
    }

    /// <summary>
    /// Starts a stopwatch to measure the amount of time that is spent loading load taxdata with content.
    /// The time amount is expected to be spent fro three reasons.
    /// - Determining the number of tax cases for the statistics
    /// - Creating preview of all tax cases for ELSTER module
    /// - Creating preview of all sent tax cases for History module
    /// </summary>
    public void StartLoadingTimeSdbContentStopwatch()
    {
        _loadingTimeSdbContentStopwatch.Start();
    }

    /// <summary>
    /// Stops the stopwatch to measure the amount of time that is spent loading load taxdata with content.
    /// For the measurement the server time is not implicit measured because the time spent inside a
    /// running operation will not be counted
    /// </summary>
    /// <param name="forOutbox">True if the outbox was loaded; false if the history was loaded</param>
    public void StopLoadingTimeSdbContentStopwatch(bool forOutbox)
    {
        // The same stopwatch serves outbox and history. Only the flag decides which list gets the
        // value, so Start/Stop pairs for the two must not overlap.
        _loadingTimeSdbContentStopwatch.Stop();

        if (forOutbox)
        {
            _statistics.LoadingTimeSdbContentForOutbox.Add(_loadingTimeSdbContentStopwatch.ElapsedMilliseconds);
        }
        else
        {
            _statistics.LoadingTimeSdbContentForHistory.Add(_loadingTimeSdbContentStopwatch.ElapsedMilliseconds);
        }

        _loadingTimeSdbContentStopwatch.Reset();
    }

    /// <summary>
    /// Starts a stopwatch to measure the amount of time spent in the UI while loading the outbox or the history.
    /// </summary>
    public void StartLoadingTimeUiStopwatch()
    {
        _loadingTimeUiStopwatch.Start();
    }

    /// <summary>
    /// Stops the stopwatch for the UI time and adds the elapsed time to the statistics.
    /// </summary>
    /// <param name="forOutbox">True if the outbox was loaded; false if the history was loaded</param>
    public void StopLoadingTimeUiStopwatch(bool forOutbox)
    {
        // This is shared between outbox and history like the content stopwatch, so overlapping
        // loads would merge into one value.
        _loadingTimeUiStopwatch.Stop();

        if (forOutbox)
        {
            _statistics.LoadingTimeUiForOutbox.Add(_loadingTimeUiStopwatch.ElapsedMilliseconds);
        }
        else
        {
            _statistics.LoadingTimeUiForHistory.Add(_loadingTimeUiStopwatch.ElapsedMilliseconds);
        }

        _loadingTimeUiStopwatch.Reset();
    }

    /// <summary>
    /// Save the statistics
    /// </summary>
    /// <param name="appId">the <see cref="ApplicationId"></see> for the measurements</param>
    public void Save(ApplicationId appId)
    {
        // Measurements that belong to another application are never written. They stay in memory
        // until ReloadStatistics replaces them.
        if (!_statistics.HasMatchingAppId(appId))
        {
            Log.Info(CultureInfo.InvariantCulture, "Do not save, no matching app {0}",
                appId.GetBridgeIdentifier());
            return;
        }

        Log.Info(CultureInfo.InvariantCulture, "Save for app {0}", appId.GetBridgeIdentifier());

        _statistics.Save(appId);
    }

    /// <summary>
    /// Reloads the statistics
    /// </summary>
    public void ReloadStatistics()
    {
        // This replaces the whole statistics object, so values added since the last Save are
        // dropped.
        _statistics = Lannetra.Components.ElsterUtilities.Statistics.Load();
    }

    private InfoIdMeasurementRecorder()
    {
        // Statistics are loaded first so every public method can use them as soon as the instance
        // exists.
        ReloadStatistics();
        _LoadingTimeInitElsterDb = new Stopwatch();
        _loadingTimeSdbContentStopwatch = new Stopwatch();
        _loadingTimeUiStopwatch = new Stopwatch();
    }

    /// <summary>
    /// Singleton for global storage of the measurments.
    /// </summary>
    public static InfoIdMeasurementRecorder Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (SyncRoot)
                {
                    // Checked again inside the lock because another thread may have created the
                    // instance between the first check and taking the lock.
                    if (_instance == null)
                    {
                        _instance = new InfoIdMeasurementRecorder();
                    }
                }
            }

            return _instance;
        }
    }
}
