/*
 * Declares the COM-visible enumerations shared with the data server's clients: error codes
 * returned through out parameters, the actions passed to GetData and SetData, the data namespace
 * version, and the provider method codes. Each enum carries a fixed Guid attribute, so COM callers
 * see the same type identity. The numeric values are part of that contract, so renumbering changes
 * what existing callers pass.
 */
using System;
using System.Runtime.InteropServices;

namespace Tallatix.Elster.DataServer
{
    [Guid("711038A4-A067-4d85-895A-F4012F7F80C5")]
    [ComVisible(true)]
    public enum ErrorCode : int
    {
        /// <summary>
        /// NoError is zero. The helpers in DataServerProvider compare against it and treat every
        /// other value as a failure.
        /// </summary>
        NoError = 0,
        ComponentAccessFailed = 1,
        OpenAccessFailed = 2,
        ReadAccessFailed = 3,
        WriteAccessFailed = 4,
        MissingParameter = 5,
        InvalidParameter = 6,
        DuplexDataCase = 7,
        ActiveCompanyGuidMissing = 8,
        VcRuntimeNotInstalled = 9,
        CertificateIsLocked = 10,
        InvalidTaxCaseSettings = 11,
        UserIgnoredEricDataProtectionInfo = 12,
        CorrectionSendedFirst = 13
    }

    [Guid("F146654A-6B44-40a6-82EE-53EBB14BD2B5")]
    [ComVisible(true)]
    public enum DataProviderActionType
    {
        /// <summary>
        /// The values are grouped by hex range: 0x0A to 0x0C read data, 0x14 reads status, 0x1E
        /// changes config, 0x28 to 0x2A add, change or remove tax data, and 0x32 to 0x37 set a
        /// status.
        /// </summary>
        ActionGetDataFromConfig = 0x0A,
        ActionGetDataFromTaxData = 0x0B,
        ActionGetDataByQuery = 0x0C,
        ActionGetStatus = 0x14,
        ActionSetDataAddChgConfig = 0x1E,
        ActionSetDataAddTaxData = 0x28,
        ActionSetDataChgTaxData = 0x29,
        ActionSetDataRemTaxData = 0x2A,
        ActionSetStatusReady = 0x32,
        ActionSetStatusDelayed = 0x33,
        ActionSetStatusToBeSend = 0x34,
        ActionSetStatusAccepted = 0x35,
        ActionSetStatusProtocol = 0x36,
        ActionSetStatusRejected = 0x37
    }

    [Guid("D73895FB-51A4-4CFB-AFBE-265DC3058AA3")]
    [ComVisible(true)]
    public enum ElsterNamespaceVersion
    {
        V01 = 0x00,
        V11 = 0x01
    }

    [Guid("A18B335E-392C-4e2f-B8A4-6F4AAA7F7FF8")]
    [ComVisible(true)]
    public enum DataProviderMethodCode
    {
        MethodGetGuidList = 1,
        MethodGetData = 2,
        MethodGetStatus = 3,
        MethodSetData = 4,
        MethodSetStatus = 5
    }
}
