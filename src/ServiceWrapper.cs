using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace KactusDiscovery
{
    /// <summary>
    /// This builds the session channel to the application server. servidor is the server's host
    /// name and puerto its port. The contract requires a session, so the channel goes over
    /// net.tcp, and the channel it returns implements IClientChannel.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string servidor, string puerto)
        {
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            EndpointAddress address = new EndpointAddress("net.tcp://" + servidor + ":" + puerto + "/");
            ChannelFactory<T> factory = new ChannelFactory<T>(binding, address);
            TiposConocidos.Aplicar(factory.Endpoint.Contract);
            Channel = factory.CreateChannel();
        }
    }

    /// <summary>
    /// Mono's message formatter drops the known types of a synchronous operation, so an object
    /// parameter or result that holds an object[] (the ServiceKnownType of the contract) fails to
    /// serialize. This serializer behavior hands the operation's known types back to the
    /// serializer. Both ends of the channel need it.
    /// </summary>
    public class TiposConocidos : DataContractSerializerOperationBehavior
    {
        OperationDescription operacion;

        TiposConocidos(OperationDescription operacion) : base(operacion)
        {
            this.operacion = operacion;
        }

        public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes)
        {
            return base.CreateSerializer(type, name, ns, operacion.KnownTypes);
        }

        public static void Aplicar(ContractDescription contrato)
        {
            foreach (OperationDescription operacion in contrato.Operations)
            {
                operacion.Behaviors.Remove<DataContractSerializerOperationBehavior>();
                operacion.Behaviors.Add(new TiposConocidos(operacion));
            }
        }
    }
}
