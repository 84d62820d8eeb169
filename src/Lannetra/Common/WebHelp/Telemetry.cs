/*
 * Counts each help call in telemetry under a field name built from the help file name, the target
 * and the outcome.
 */
using System.IO;
using Lannetra.Components.Telemetry;
using TelemetryField = Lannetra.Components.Telemetry.Field;
using TelemetryRecord = Lannetra.Components.Telemetry.Record;

namespace Lannetra.Common.WebHelp
{
    internal class Telemetry
    {
        public static void RecordHelpCall(string chmFilePath, string target, bool succeeded)
        {
            // The empty catch drops any telemetry error, so ShowHelp still returns its result.
            try
            {
                // Only the file name is kept, so "C:\help\Main.chm" with target "Intro" and
                // success gives the field "main.chm_intro_ok".
                var helpRoot = Path.GetFileName(chmFilePath);
                var status = succeeded ? "OK" : "Fail";

                var callField = new TelemetryField(
                    $"{helpRoot}_{target}_{status}".ToLowerInvariant(),
                    1,
                    AggregationType.Count
                );
                var record = new TelemetryRecord(
                    "Global.WebHelp.Full",
                    new[] { callField }
                );
                Components.Telemetry.Telemetry.GetCurrentInstance().AddRecord(
                    record,
                    unbound: true
                );
            }
            catch
            {
            }
        }
    }
}
