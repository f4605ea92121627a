using System.Collections.Generic;

namespace Framework.Web.Types.Data
{
    /// <summary>
    /// Defines a object capable of returning realtime and historical data.
    /// </summary>
    public interface IWebDataProvider
    {
        /// <summary>
        /// Gets the historical data.
        /// </summary>
        /// <param name="dataRequest">The data request.</param>
        /// <returns>The requested data.</returns>
        IEnumerable<DataResponse> GetHistoricalData(HistoricalDataRequest dataRequest);

        /// <summary>
        /// Gets the real-time data.
        /// </summary>
        /// <param name="dataRequest">The data request.</param>
        /// <returns></returns>
        IEnumerable<DataResponse> GetRealTimeData(RealTimeDataRequest dataRequest);

        /// <summary>
        /// Creates the real time data subscription.
        /// </summary>
        /// <param name="dataRequest">The data request.</param>
        /// <returns></returns>
        IEnumerable<DataResponse> CreateRealTimeDataSubscription(RealTimeDataRequest dataRequest);

        /// <summary>
        /// Retires the real time data subscription.
        /// </summary>
        /// <param name="clientId">The client identifier.</param>
        void RetireRealTimeDataSubscription(string clientId);
    }
}
