/*
 * Declares a COM-visible interface through which COM clients read and write the metadata of a
 * submission: taxpayer identifiers, company address and contact data, data supplier details,
 * product information and the assessment period. SetData accepts the same kind of metadata as one
 * XML string. The fixed Guid identifies the interface to COM, and COM clients bind to its member
 * order, so inserting, removing or reordering members breaks existing callers.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace Lannetra.Components.ElsterSchema
{
    #region COM-Wrapper-Interfaces
    [Guid("9322A738-C3D4-4454-9FFF-3AC8DEC61A50")]
    [ComVisible(true)]
    public interface IElsterMetadata
    {
        /// <summary>
        /// How the XML is parsed and mapped onto the properties is left to the implementing class.
        /// </summary>
        void SetData(string xmlMetadata);

        #region Interface source

        int FederalState { get; set; }
        string TaxNo { get; set; }
        string TaxId { get; set; }
        string CompanyGuid { get; set; }
        int CompanyId { get; set; }
        string Company1 { get; set; }
        string Company2 { get; set; }
        string Street { get; set; }
        string HouseNo { get; set; }
        string HouseNoExtension { get; set; }
        string PostalCode { get; set; }
        string Town { get; set; }
        string Phone { get; set; }
        string Email { get; set; }
        string Web { get; set; }
        string Receiver { get; set; }
        string DataSupplier { get; set; }
        /// <summary>
        /// The period bounds are strings, whereas AssessmentPeriodYear and AssessmentPeriodCode
        /// below are integers.
        /// </summary>
        string AssessmentPeriodBeginAsString { get; set; }
        string AssessmentPeriodEndAsString { get; set; }
        string AccountingDate { get; set; }
        string UserIdAuthor { get; set; }
        bool IsTestSending { get; set; }
        string DataSupplierName { get; set; }
        string DataSupplierStreet { get; set; }
        string DataSupplierPostalCode { get; set; }
        string DataSupplierTown { get; set; }
        string DataSupplierPhone { get; set; }
        string DataSupplierEmail { get; set; }
        string ProductInfoAppId { get; set; }
        string ProductInfoDataPath { get; set; }
        string ProductInfoPgmId { get; set; }
        string ProductInfoVersion { get; set; }
        string ProductInfoName { get; set; }
        string ProductInfoAppTitle { get; set; }
        string ProductInfoUserIdAuthor { get; set; }
        string ProductInfoProducerId { get; set; }
        string ProductInfoMaterialNumber { get; set; }
        int AssessmentPeriodYear { get; set; }
        int AssessmentPeriodCode { get; set; }

        /// <summary>
        /// The attribute only silences a code-analysis spelling rule for the Dat fragment of the
        /// next name; it has no runtime effect.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Dat")]
        DateTime DatEndElsSend { get; set; }
        string TaxIdNo { get; set; }
        string Guid { get; set; }
        string HerstellerId { get; set; }

        #endregion Interface source
    }
    #endregion COM-Wrapper-Interfaces
}
