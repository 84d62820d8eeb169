/*
 * Parses an LStB protocol once through LstbProtocolProvider and keeps the parsed state, and
 * compares it with the status stored for a tax case on an IElsterDataServer. ProtocolState maps
 * the parsed state to StatusIDs. DatabaseStateIsCorrupted uses that mapping to spot a stored
 * rejection the protocol does not confirm. RepairDatabaseState writes a given status while keeping
 * the stored delivery date, and empties the protocol field when the new status is Delayed.
 */
using System;
using System.Globalization;

using Lannetra.Components.ElsterInternals.TaxDataAccess.Lstb;

namespace Tallatix.Elster.DataServer.LstbStateError
{
    public class LstbProtocolStateRepairer
    {
        private readonly LstbProtocolState _state;

        public static LstbProtocolStateRepairer Create(string protocol)
        {
            var protocolProvider = LstbProtocolProvider.Create(protocol);

            return new LstbProtocolStateRepairer(protocolProvider);
        }

        private LstbProtocolStateRepairer(LstbProtocolProvider protocolProvider)
        {
            _state = protocolProvider.State;
            Protocol = protocolProvider.Protocol;
        }

        public ILstbProtocol Protocol { get; private set; }

        public bool ProtocolIsGivenAndValid => ( ( Protocol != null ) && Protocol.ProtocolIsGivenAndValid );

        public bool ProtocolIsCorrupted => ( _state == LstbProtocolState.ProtocolWithInvalidTag );

        public StatusIDs ProtocolState
        {
            get
            {
                // Any state not listed, including ProtocolWithInvalidTag, throws, so
                // ProtocolIsCorrupted should be checked before reading this.
                switch ( _state )
                {
                    case LstbProtocolState.ValidProtocol:
                        return StatusIDs.Accepted;

                    case LstbProtocolState.ProtocolPartiallyAccepted:
                        return StatusIDs.PartiallyAccepted;

                    case LstbProtocolState.ProtocolWithErrors:
                        return StatusIDs.Rejected;

                    case LstbProtocolState.ProtocolNotYetProcessed:
                        return StatusIDs.Delayed;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public bool DatabaseStateIsCorrupted( IElsterDataServer dataServer, Guid taxCase )
        {
            var currentState = GetState( dataServer, taxCase );

            // Only a stored Rejected or ManuallyRejected can count as corrupted. For example,
            // stored Rejected with a valid protocol gives Accepted and therefore true. Stored
            // ManuallyRejected with an error protocol gives Rejected, which is also true.
            return ( currentState == StatusIDs.Rejected || currentState == StatusIDs.ManuallyRejected ) &&
                   ( currentState != ProtocolState );
        }

        public bool RepairDatabaseState( IElsterDataServer dataServer, Guid taxCase, StatusIDs state )
        {
            // The protocol reset runs only after the status write succeeded and only when the new
            // status is Delayed.
            return AdjustState( dataServer, taxCase, state ) &&
                   ( state != StatusIDs.Delayed || ResetProtocol( dataServer, taxCase ) );
        }

        private static bool ResetProtocol( IElsterDataServer dataServer, Guid taxCase )
        {
            dataServer.SetSingleTaxDataField( taxCase.ToString(), "Protocol", String.Empty, out var err, out var _ );

            return ( err == ErrorCode.NoError );
        }

        private static bool AdjustState( IElsterDataServer dataServer, Guid taxCase, StatusIDs state )
        {
            // A missing or unparseable delivery date becomes DateTime.MinValue and is written as
            // "00010101000000".
            var date = GetDeliveryDate( dataServer, taxCase ).GetValueOrDefault();

            dataServer.SetStatus( taxCase.ToString(), state, date.ToString( "yyyyMMddHHmmss" ), out var err, out var _ );

            return ( err == ErrorCode.NoError );
        }

        private static StatusIDs GetState( IElsterDataServer dataServer, Guid taxCase )
        {
            dataServer.GetStatus( taxCase.ToString(), out var state, out var _ );

            return state;
        }

        private static DateTime? GetDeliveryDate( IElsterDataServer dataServer, Guid taxCase )
        {
            dataServer.GetField( taxCase.ToString(), "DateDelivered", out var dateText );

            // The field text must match yyyyMMddHHmmss exactly under the invariant culture;
            // anything else gives null.
            return
                DateTime.TryParseExact(
                    dateText,
                    "yyyyMMddHHmmss",
                    CultureInfo.InvariantCulture,
                    DateTimeStyles.None,
                    out var date )
                    ? date
                    : ( DateTime? )null;
        }
    }
}
