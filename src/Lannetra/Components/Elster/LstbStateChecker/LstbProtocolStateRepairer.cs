/*
 * Compares an LStB protocol's state with the status stored for a tax case in a data server, and
 * rewrites that status when they disagree. Create builds an LstbProtocolProvider from the protocol
 * text. The private constructor then copies the provider's State and Protocol once, so every later
 * answer reflects that snapshot. ProtocolState translates the snapshot into a StatusIDs value, and
 * DatabaseStateIsCorrupted compares it with the stored status. RepairDatabaseState writes a new
 * status with the stored delivery date kept, and clears the stored protocol when the new status is
 * Delayed.
 */
using System;
using System.Globalization;
using Lannetra.Components.Elster.DataServer;
using Lannetra.Components.ElsterInternals.TaxDataAccess.Lstb;
using static Lannetra.Components.Elster.DbDeclarations.ElsterDbDeclarations;

namespace Lannetra.Components.Elster.LstbStateChecker
{
    public class LstbProtocolStateRepairer
    {
        private readonly LstbProtocolState _state;

        public static LstbProtocolStateRepairer Create(string protocol)
        {
            var protocolProvider = LstbProtocolProvider.Create(protocol);
            return new LstbProtocolStateRepairer(protocolProvider);
        }

        public ILstbProtocol Protocol { get; private set; }

        public bool ProtocolIsGivenAndValid => Protocol != null && Protocol.ProtocolIsGivenAndValid;

        /// <summary>
        /// True only for ProtocolWithInvalidTag, a state the ProtocolState switch has no case for,
        /// so check this before reading ProtocolState.
        /// </summary>
        public bool ProtocolIsCorrupted => _state == LstbProtocolState.ProtocolWithInvalidTag;

        public StatusIDs ProtocolState
        {
            get
            {
                switch (_state)
                {
                    case LstbProtocolState.NoProtocol:
                        return StatusIDs.Ready;

                    case LstbProtocolState.ValidProtocol:
                        return StatusIDs.Accepted;

                    case LstbProtocolState.ProtocolWithErrors:
                        return StatusIDs.Rejected;

                    case LstbProtocolState.ProtocolNotYetProcessed:
                        return StatusIDs.Delayed;

                    // Reached by ProtocolWithInvalidTag and any other unlisted state.
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public bool DatabaseStateIsCorrupted(IDataServer dataServer, Guid taxCase)
        {
            StatusIDs databaseState = GetState(dataServer, taxCase);
            // Only a stored Rejected or PartiallyAccepted status can count as corrupted, and only
            // if it differs from the protocol-derived status. Example: stored Rejected with a
            // ValidProtocol snapshot (Accepted) gives true; stored Accepted always gives false.
            return (databaseState == StatusIDs.Rejected || databaseState == StatusIDs.PartiallyAccepted) && databaseState != ProtocolState;
        }

        public bool RepairDatabaseState(IDataServer dataServer, Guid taxCase, StatusIDs state)
        {
            // Short-circuit order: the protocol is cleared only after the status write succeeds,
            // and only when the new status is Delayed. For other statuses the result is just the
            // status write's result.
            return AdjustState(dataServer, taxCase, state) && (state != StatusIDs.Delayed || ResetProtocol(dataServer, taxCase));
        }

        private LstbProtocolStateRepairer(LstbProtocolProvider protocolProvider)
        {
            _state = protocolProvider.State;
            Protocol = protocolProvider.Protocol;
        }

        private static bool ResetProtocol(IDataServer dataServer, Guid taxCase)
        {
            ErrorCode errCode = default(ErrorCode);
            var errString = String.Empty;
            // Stores an empty string in the case's "Protocol" field and reports success only when
            // no error code comes back.
            dataServer.SetSingleTaxDataField(taxCase.ToString(), "Protocol", String.Empty, out errCode, out errString);

            return errCode == ErrorCode.NoError;
        }

        private static bool AdjustState(IDataServer dataServer, Guid taxCase, StatusIDs state)
        {
            // With no parsable delivery date, default(DateTime) is used, which formats as
            // "00010101000000".
            var deliveryDate = GetDeliveryDate(dataServer, taxCase) ?? default;
            ErrorCode errCode = default(ErrorCode);
            var errString = String.Empty;

            dataServer.SetStatus(taxCase.ToString(), state, deliveryDate.ToString("yyyyMMddHHmmss"), out errCode, out errString);
            return errCode == ErrorCode.NoError;
        }

        private static StatusIDs GetState(IDataServer dataServer, Guid taxCase)
        {
            StatusIDs state = default(StatusIDs);
            var errString = string.Empty;

            // The error string is ignored; the result is whatever the out parameter holds after
            // the call.
            dataServer.GetStatus(taxCase.ToString(), out state, out errString);
            return state;
        }

        private static DateTime? GetDeliveryDate(IDataServer dataServer, Guid taxCase)
        {
            DateTime date;
            var    errString = string.Empty;

            // The out value named errString receives the field's content, and that value is what
            // gets parsed below.
            dataServer.GetField(taxCase.ToString(), "DateDelivered", out errString);

            // Accepts only the exact 14-digit form, e.g. "20140601120000" becomes 2014-06-01
            // 12:00:00; anything else yields null.
            return DateTime.TryParseExact(errString, "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? date : (DateTime?) null;
        }
    }
}
