/*
 * Declares two COM-visible enumerations: one of single-bit flags and one of assessment years.
 */
using System;
using System.Runtime.InteropServices;

namespace Lannetra.Components.ElsterSchema
{
    /// <summary>
    /// Each member is a distinct power of two, so values combine by bitwise OR (e.g. 0x1 | 0x4 =
    /// 0x5); None means no bit is set.
    /// </summary>
    [Flags]
    [Guid("8D9D0496-184A-4F92-8E80-E8843072ED8D")]
    [ComVisible(true)]
    public enum TaxTypes
    {
        None = 0x0,
        UstVa = 0x1,
        LstA = 0x2,
        LstB = 0x4,
        UstDv = 0x8,
        EstE = 0x10,
        Zm = 0x20,
        Ebilanz = 0x40,
        EueR = 0x80,
        ElstamAn = 0x100,
        ElstamAb = 0x200,
        ElstamUm = 0x400,
        ElstamAenListAbh = 0x800,
        UstE = 0x1000,
    }
    [Guid("05C67F48-24C4-48DA-8E9A-8957EA3E94E6")]
    [ComVisible(true)]
    public enum AssessmentPeriod
    {
        None = 0,
        Year2012 = 2012,
        Year2013 = 2013,
        Year2014 = 2014,
        Year2015 = 2015,
        Year2016 = 2016, 
    }
}
