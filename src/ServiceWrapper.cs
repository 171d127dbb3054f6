using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// This builds the session channel to the application server. valueA is the server's host
    /// name and valueB its port. The contract requires a session, so the channel goes over
    /// net.tcp, and the channel it returns implements IClientChannel.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string valueA, string valueB)
        {
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            EndpointAddress address = new EndpointAddress("net.tcp://" + valueA + ":" + valueB + "/");
            Channel = new ChannelFactory<T>(binding, address).CreateChannel();
        }
    }
}
