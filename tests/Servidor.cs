using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using KEdEsevaBD;

namespace KEdEsevaBD.Tests
{
    /// <summary>
    /// Hosts the stand-in application server in the test process on a free port of localhost.
    /// </summary>
    public class Servidor : IDisposable
    {
        public string Puerto;
        ServiceHost host;

        public Servidor()
        {
            TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            Puerto = ((IPEndPoint)libre.LocalEndpoint).Port.ToString();
            libre.Stop();
            host = KEdEsevaWCF.Program.Abrir(Puerto);
        }

        /// <summary>
        /// Closes the host and opens it again on the same port: every open session is lost.
        /// </summary>
        public void Reiniciar()
        {
            host.Abort();
            host = KEdEsevaWCF.Program.Abrir(Puerto);
        }

        /// <summary>
        /// A client with its channel to this host, not logged in.
        /// </summary>
        public KEdEseva Cliente()
        {
            KEdEseva cliente = new KEdEseva();
            cliente.Set_Appserver("localhost", Puerto);
            return cliente;
        }

        public KEdEseva Conectar(string clave = "clave")
        {
            KEdEseva cliente = Cliente();
            object salida;
            string error;
            cliente.ProgramLogin(new object[] { "usuario", clave }, out salida, out error);
            return cliente;
        }

        public void Dispose()
        {
            host.Abort();
        }
    }
}
