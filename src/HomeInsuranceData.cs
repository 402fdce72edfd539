/*
 * Holds one price request as eight public string fields that a data-contract serializer writes in
 * the sequence of their DataMember Order values, 0 through 7. The constructor only copies its
 * arguments in that same order. Nothing is checked or parsed, so area, build year and start date
 * stay text exactly as the caller formatted them, and null arguments stay null.
 */
using System.Runtime.Serialization;

namespace MelteDex
{
    /// <summary>
    /// What Detailed_2 posts for a price. The field names are the serialized keys.
    /// </summary>
    [DataContract]
    public class HomeInsuranceData
    {
        [DataMember(Order = 0)] public string houseType;
        [DataMember(Order = 1)] public string area;
        [DataMember(Order = 2)] public string address;
        [DataMember(Order = 3)] public string postalCode;
        [DataMember(Order = 4)] public string buildYear;
        [DataMember(Order = 5)] public string insuranceStartDate;
        [DataMember(Order = 6)] public string billingPeriod;
        [DataMember(Order = 7)] public string currency;

        public HomeInsuranceData(string houseType, string area, string address, string postalCode,
            string buildYear, string insuranceStartDate, string billingPeriod, string currency)
        {
            this.houseType = houseType;
            this.area = area;
            this.address = address;
            this.postalCode = postalCode;
            this.buildYear = buildYear;
            this.insuranceStartDate = insuranceStartDate;
            this.billingPeriod = billingPeriod;
            this.currency = currency;
        }
    }
}
