/*
 * Maps tax types to functions that, for a given assessment period, name the ElsterXmlLibrary
 * schema type and a flag saying whether that type is supported. The map is filled once in the
 * constructor and shared through the static Instance, which is created on first read. Every
 * function that returns a description sets IsSupported to false. The EstE function throws for
 * every period, and the Ust and Lst functions throw for periods they do not list. Tax types that
 * are not added have no entry at all.
 */
using System;
using System.Collections.Generic;
using Lannetra.Components.ElsterXmlLibrary;

namespace Lannetra.Components.ElsterSchema
{
    /// <summary>
    /// Pairs a support flag with the schema type that belongs to one tax type and period.
    /// </summary>
    class ElsterNewArchitectureType
    {
        /// <summary>
        /// Act this type.
        /// </summary>
        public bool IsSupported { get; set; }

        /// <summary>
        /// The System.Type of the current ElsterXmlLibrary shema.
        /// </summary>
        public Type ElsterSchemaType { get; set; }
    }

    /// <summary>
    /// The key is the tax type, and the value builds the description for a given assessment period.
    /// </summary>
    class ElsterNewArchitectureValidator : Dictionary<TaxTypes, Func<AssessmentPeriod, ElsterNewArchitectureType>>
    {
        private static ElsterNewArchitectureValidator _instance;

        /// <summary>
        /// Several tax types share one function, for example UstVa and UstE both use GetUst. Adding
        /// the same tax type twice would make Add throw ArgumentException.
        /// </summary>
        public ElsterNewArchitectureValidator()
        {
            Add(TaxTypes.UstVa, GetUst);
            Add(TaxTypes.UstE, GetUst);

            Add(TaxTypes.LstA, GetLst);
            Add(TaxTypes.LstB, GetLst);

            Add(TaxTypes.UstDv, GetUstDv);

            Add(TaxTypes.EstE, GetEstE);

            Add(TaxTypes.Zm, GetZm);

            Add(TaxTypes.EueR, GetEueR);

            Add(TaxTypes.ElstamAn, GetElstamAnUm);
            Add(TaxTypes.ElstamUm, GetElstamAnUm);
            Add(TaxTypes.ElstamAb, GetElstamAb);
            Add(TaxTypes.ElstamAenListAbh, GetElstamAb);

            Add(TaxTypes.Ebilanz, GetEbilanz);
        }

        public static ElsterNewArchitectureValidator Instance
        {
            // The instance is built on first access and reused after that.
            get { return _instance ?? (_instance = new ElsterNewArchitectureValidator()); }
        }

        /// <summary>
        /// 2012, 2013 and 2014 each map to their own Usta schema, and None is treated like 2015.
        /// Any other period value throws NotSupportedException.
        /// </summary>
        private ElsterNewArchitectureType GetUst(AssessmentPeriod period)
        {
            switch (period)
            {
                case AssessmentPeriod.Year2012:
                    return new ElsterNewArchitectureType
                    {
                        IsSupported = false,
                        ElsterSchemaType = typeof(ElsterXmlLibrary.Usta2012.Elster),
                    };
                case AssessmentPeriod.Year2013:
                    return new ElsterNewArchitectureType
                    {
                        IsSupported = false,
                        ElsterSchemaType = typeof(ElsterXmlLibrary.Usta2013.Elster),
                    };
                case AssessmentPeriod.Year2014:
                    return new ElsterNewArchitectureType
                    {
                        IsSupported = false,
                        ElsterSchemaType = typeof(ElsterXmlLibrary.Usta2014.Elster),
                    };
                case AssessmentPeriod.None:
                case AssessmentPeriod.Year2015:
                    return new ElsterNewArchitectureType
                    {
                        IsSupported = false,
                        ElsterSchemaType = typeof(ElsterXmlLibrary.Usta2015.Elster),
                    };

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Uses the same period rules as GetUst, with the Lsta schemas: None falls back to 2015 and
        /// unlisted periods throw.
        /// </summary>
        private ElsterNewArchitectureType GetLst(AssessmentPeriod period)
        {
            switch (period)
            {
                case AssessmentPeriod.Year2012:
                    return new ElsterNewArchitectureType
                    {
                        IsSupported = false,
                        ElsterSchemaType = typeof(ElsterXmlLibrary.Lsta2012.Elster),
                    };
                case AssessmentPeriod.Year2013:
                    return new ElsterNewArchitectureType
                    {
                        IsSupported = false,
                        ElsterSchemaType = typeof(ElsterXmlLibrary.Lsta2013.Elster),
                    };
                case AssessmentPeriod.Year2014:
                    return new ElsterNewArchitectureType
                    {
                        IsSupported = false,
                        ElsterSchemaType = typeof(ElsterXmlLibrary.Lsta2014.Elster),
                    };
                case AssessmentPeriod.None:
                case AssessmentPeriod.Year2015:
                    return new ElsterNewArchitectureType
                    {
                        IsSupported = false,
                        ElsterSchemaType = typeof(ElsterXmlLibrary.Lsta2015.Elster),
                    };

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// The period is ignored, so UstDv always gets the Usta2015 schema.
        /// </summary>
        private ElsterNewArchitectureType GetUstDv(AssessmentPeriod period)
        {
            return new ElsterNewArchitectureType
            {
                IsSupported = false,
                ElsterSchemaType = typeof(ElsterXmlLibrary.Usta2015.Elster),
            };
        }

        private ElsterNewArchitectureType GetEstE(AssessmentPeriod period)
        {
            // Throws for every period, so any lookup of EstE ends in an exception.
            throw new NotSupportedException("TaxType EstE is not supported (and never will)!");
        }

        /// <summary>
        /// GetZm, GetEbilanz and GetEueR all ignore the period and each return one fixed schema.
        /// </summary>
        private ElsterNewArchitectureType GetZm(AssessmentPeriod period)
        {
            return new ElsterNewArchitectureType
            {
                IsSupported = false,
                ElsterSchemaType = typeof(ElsterXmlLibrary.Zm.Elster),
            };
        }

        private ElsterNewArchitectureType GetEbilanz(AssessmentPeriod period)
        {
            return new ElsterNewArchitectureType
            {
                IsSupported = false,
                ElsterSchemaType = typeof(ElsterXmlLibrary.EBilanz.Elster),
            };
        }

        private ElsterNewArchitectureType GetEueR(AssessmentPeriod period)
        {
            return new ElsterNewArchitectureType
            {
                IsSupported = false,
                ElsterSchemaType = typeof(ElsterXmlLibrary.Euer.Elster),
            };
        }

        private ElsterNewArchitectureType GetElstamAnUm(AssessmentPeriod period)
        {
            return new ElsterNewArchitectureType
            {
                IsSupported = false,
                ElsterSchemaType = typeof(ElsterXmlLibrary.Elstam.Elster),
            };
        }

        /// <summary>
        /// ElstamAb and ElstamAenListAbh share the Datenabholung schema for every period.
        /// </summary>
        private ElsterNewArchitectureType GetElstamAb(AssessmentPeriod period)
        {
            return new ElsterNewArchitectureType
            {
                IsSupported = false,
                ElsterSchemaType = typeof(ElsterXmlLibrary.Datenabholung.Elster),
            };
        }
    }
}
