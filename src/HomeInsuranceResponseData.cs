/*
 * Defines data contracts for a home insurance quote. One holds the property and pricing parameters
 * with a nested price. A summary pairs a name, surname and validity value with those parameters,
 * and an application holds an identifier. Order values fix the member sequence in serialized
 * output.
 */
using System;
using System.Net.Http;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace MelteDex
{
    [DataContract]

    public class HomeInsuranceResponseData
    {
        [DataMember(Order = 0)] public string address;
        [DataMember(Order = 1)] public string postalCode;
        [DataMember(Order = 2)] public string area;
        [DataMember(Order = 3)] public string buildYear;
        [DataMember(Order = 4)] public string insuranceStartDate;
        [DataMember(Order = 5)] public string billingPeriod;
        /// <summary>
        /// A nested contract rather than a string, so currency and billing period travel with the
        /// price.
        /// </summary>
        [DataMember(Order = 6)] public HomeInsurancePriceData price;
    }

    [DataContract]

    public class DataSummary
    {
        [DataMember(Order = 0)] public string name;
        [DataMember(Order = 1)] public string surName;
        [DataMember(Order = 2)] public string validTo;
        [DataMember(Order = 3)] public HomeInsuranceResponseData pricingParameters;

    }

    [DataContract]

    public class ApplicationId
    {
        [DataMember(Order = 0)] public string id;
    }


}
