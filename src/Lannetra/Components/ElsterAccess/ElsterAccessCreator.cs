using Lannetra.Components.ElsterInterfaces.V2;
using Lannetra.Components.ElsterAccess.ElsterHoleFinanzaemter;
using Lannetra.Components.ElsterAccess.ElsterHoleFinanzamtLandNummern;

namespace Lannetra.Components.ElsterAccess
{
    /// <summary>
    /// Creates instances of Elster Components
    /// </summary>
    public class ElsterAccessCreator : EricAccess, IElsterAccessCreator
    {
        /// <summary>
        /// Creates an instance of <see cref="IElsterExecuteOperation"/>.
        /// </summary>
        /// <returns>An instance.</returns>
        public IElsterExecuteOperation CreateElsterExecuteOperation()
        {
            // The operation takes the Eric facade from this creator, so it shares this instance's
            // native session and must not be used after this creator is disposed.
            return new ElsterExecuteOperation(this);
        }

        /// <summary>
        /// Creates an instance of <see cref="IEricUtilities"/>.
        /// </summary>
        /// <returns>An instance.</returns>
        [System.Obsolete("Should no longer be used; will be removed in the near future")]
        public IEricUtilities CreateEricUtilities()
        {
            // The utilities wrap this creator and reach Eric through it, so they share its facade
            // and its lifetime.
            return new EricUtilities(this);
        }

        /// <summary>
        /// Creates an instance of <see cref="IElsterTaxOfficeFedStateNumbers"/>.
        /// </summary>
        /// <returns>An instance.</returns>
        [System.Obsolete("Should no longer be used; will be removed in the near future")]
        public IElsterTaxOfficeFedStateNumbers CreateEricHoleFinanzamtLandNummern()
        {
            // Built through a static factory that receives this creator as its Eric source.
            return EricHoleFinanzamtLandNummern.CreateEricHoleFinanzamtLandNummern(this);
        }

        /// <summary>
        /// Creates an instance of <see cref="IElsterTaxOffices"/>.
        /// </summary>
        /// <param name="taxOfficeFedStateNumber">Bundeslandnummer.</param>
        /// <returns>An instance.</returns>
        [System.Obsolete("Should no longer be used; will be removed in the near future")]
        public IElsterTaxOffices CreateEricHoleFinanzaemter(string taxOfficeFedStateNumber)
        {
            // The federal state number is passed through unchanged; the factory builds the office
            // list for that one state.
            return EricHoleFinanzaemter.CreateEricHoleFinanzaemter(this, taxOfficeFedStateNumber);
        }
    }
}
