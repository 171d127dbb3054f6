// Stand-in for the application server behind the IKEdEsevaWCF contract. It is not the real
// server: it has no database, and each answer is computed from the call's input so that a
// caller sees what crossed the wire. Run as: KEdEsevaWCF PORT
using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;
using KactusDiscovery;
using KEdEsevaBD.ServiceReference;

namespace KEdEsevaWCF
{
    public static class Program
    {
        /// <summary>
        /// Opens a host of the service over net.tcp, without security, at net.tcp://localhost:{puerto}/.
        /// </summary>
        public static ServiceHost Abrir(string puerto)
        {
            ServiceHost host = new ServiceHost(typeof(ServicioKEdEseva));
            ServiceEndpoint endpoint = host.AddServiceEndpoint(typeof(IKEdEsevaWCF), new NetTcpBinding(SecurityMode.None), "net.tcp://localhost:" + puerto + "/");
            TiposConocidos.Aplicar(endpoint.Contract);
            host.Open();
            return host;
        }

        public static void Main(string[] args)
        {
            Abrir(args[0]);
            Console.WriteLine("KEdEsevaWCF escuchando en net.tcp://localhost:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
