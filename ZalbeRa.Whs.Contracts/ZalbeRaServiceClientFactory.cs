using System;
using System.ServiceModel;

namespace ZalbeRa.Net.Contracts {

/// <summary>
/// Client of the ZalbeRa web service at the ZalbeRaServiceEndpoint setting, over plain HTTP.
/// Dispose closes the factory.
/// </summary>
public sealed class ZalbeRaServiceClientFactory : IDisposable {

    private ChannelFactory<IZalbeRaService> _factory;

    public ZalbeRaServiceClientFactory() {
        BasicHttpBinding b = new BasicHttpBinding();
        b.MaxReceivedMessageSize = 1048576;
        b.OpenTimeout = new TimeSpan(0, 0, 10);
        b.CloseTimeout = new TimeSpan(0, 0, 10);
        b.SendTimeout = new TimeSpan(0, 1, 0);
        _factory = new ChannelFactory<IZalbeRaService>(
            b,
            new EndpointAddress(new Uri(ZalbeRa.Whs.Contracts.Properties.Settings.Default.ZalbeRaServiceEndpoint)));
        _factory.Open();
    }

    /// <summary>
    /// Each call creates a new channel, which the caller owns.
    /// </summary>
    public IZalbeRaService CreateChannel() {
        return _factory.CreateChannel();
    }

    public Uri Endpoint {
        get { return _factory.Endpoint.Address.Uri; }
    }

    public void Dispose() {
        if (_factory != null) {
            _factory.Close();
        }
    }
}

}
