using System;
using System.Net.Http;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace MelteDex
{
    /// <summary>
    /// No Name is given, so the field names are the serialized keys. Renaming a field changes the
    /// wire format.
    /// </summary>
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
