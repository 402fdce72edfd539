/*
 * Holds a price with its currency and billing period as strings, serialized as a data contract in
 * the listed member order.
 */
using System.Net.Http;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace MelteDex
{
    [DataContract]
    public class HomeInsurancePriceData
    {
        [DataMember(Order = 0)]
        public string price;


        [DataMember(Order = 1)]
        public string currency;


        [DataMember(Order = 2)]
        public string billingPeriod;
    }
}
