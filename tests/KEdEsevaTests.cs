using System;
using System.IO;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using Xunit;

namespace KEdEsevaBD.Tests
{
    public class KEdEsevaTests
    {
        [Fact]
        public void Set_Appserver_SinServidorFallaAlInstante()
        {
            Servidor servidor = new Servidor();
            // Disposing aborts the host, so nothing listens on the port when Cliente calls
            // Set_Appserver; the failure is expected there as a SocketException, not on a later
            // call.
            servidor.Dispose();
            Assert.Throws<SocketException>(() => servidor.Cliente());
        }

        [Fact]
        public void ProgramLogin_TomaUnUsuarioYRechazaUnaClaveVacia()
        {
            using (Servidor servidor = new Servidor())
            using (KEdEseva cliente = servidor.Cliente())
            {
                object salida;
                string error;
                Assert.Equal(0, cliente.ProgramLogin(new object[] { "usuario", "clave" }, out salida, out error));
                Assert.Equal(new object[] { "usuario" }, (object[])salida);

                // The same client may log in again; an empty password gives 1 and the server's
                // error text.
                Assert.Equal(1, cliente.ProgramLogin(new object[] { "usuario", "" }, out salida, out error));
                Assert.Equal("Usuario o clave vacios", error);
            }
        }

        [Fact]
        public void AS_GetRecords_EnviaTextoVacioYParametrosEnArregloYDevuelveParamsVacio()
        {
            using (Servidor servidor = new Servidor())
            using (KEdEseva cliente = servidor.Conectar())
            {
                int registros;
                object datos = null;
                object parametros = DBNull.Value;
                Assert.Equal(new object[] { "Clientes", "", new object[] { "" } }, cliente.AS_GetRecords("Clientes", -1, out registros, 0, null, ref parametros, ref datos));
                Assert.Equal(1, registros);
                // RecsOut is the length of the Params array the server got, 1 here, and the server
                // sets Params to {1}, yet the client is expected to hand back empty text.
                Assert.Equal("", parametros);

                parametros = 5;
                Assert.Equal(new object[] { "Clientes", "SELECT", new object[] { 5 } }, cliente.AS_GetRecords("Clientes", -1, out registros, 0, "SELECT", ref parametros, ref datos));
            }
        }

        [Fact]
        public void AS_ApplyUpdates_DevuelveLasFilasRechazadasODBNull()
        {
            using (Servidor servidor = new Servidor())
            using (KEdEseva cliente = servidor.Conectar())
            {
                int errores;
                object datos = null;
                Assert.Equal(new object[] { new object[0] }, cliente.AS_ApplyUpdates("Clientes", new object[] { new object[] { 1 }, new object[0] }, 0, out errores, ref datos));
                Assert.Equal(1, errores);

                // With no rejected row the server returns null, which the client is expected to
                // give as DBNull.Value.
                Assert.Equal(DBNull.Value, cliente.AS_ApplyUpdates("Clientes", new object[] { new object[] { 1 } }, 0, out errores, ref datos));
                Assert.Equal(0, errores);
            }
        }

        [Fact]
        public void PeticionesDeProveedor_DevuelvenLaRespuestaDelServidor()
        {
            using (Servidor servidor = new Servidor())
            using (KEdEseva cliente = servidor.Conectar())
            {
                object datos = "d";
                Assert.Equal(new object[] { "A", "d" }, cliente.AS_GetParams("A", ref datos));
                Assert.Equal(new object[] { "B", new object[] { 1 }, 2 }, cliente.AS_RowRequest("B", new object[] { 1 }, 2, ref datos));
                // DBNull.Value as Data is expected to reach the server as {""}, which it echoes.
                Assert.Equal(new object[] { "" }, cliente.AS_DataRequest("C", DBNull.Value));
                Assert.Equal("A;B;C", cliente.AS_GetProviderNames());
            }
        }

        [Fact]
        public void AS_Execute_LlegaAlServidor()
        {
            using (Servidor servidor = new Servidor())
            using (KEdEseva cliente = servidor.Conectar())
            {
                object parametros = 7;
                object datos = null;
                cliente.AS_Execute("Clientes", "DELETE", ref parametros, ref datos);
                Assert.Equal(new object[] { "DELETE", 7 }, datos);
            }
        }

        [Fact]
        public void Generic_DevuelveResultadoYSalidaYEnviaDBNullComoTextoVacio()
        {
            using (Servidor servidor = new Servidor())
            using (KEdEseva cliente = servidor.Conectar())
            {
                object salida;
                Assert.Equal(2, cliente.Generic(new object[] { "a", 1 }, out salida));
                Assert.Equal(new object[] { "a", 1 }, salida);
                // DBNull.Value becomes {""}, so the server counts one item and echoes it.
                Assert.Equal(1, cliente.Generic(DBNull.Value, out salida));
                Assert.Equal(new object[] { "" }, salida);
            }
        }

        [Fact]
        public void Metodos_DevuelvenLaRespuestaDelServidor()
        {
            using (Servidor servidor = new Servidor())
            using (KEdEseva cliente = servidor.Conectar())
            {
                Assert.InRange(cliente.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
                Assert.Equal(3, cliente.GenerarRMT(new object[] { 1, 2, 3 }));

                object salida;
                cliente.BuscarPathProgramaArreglo(new object[] { "P1", "P2" }, "x", "A", "u", out salida);
                Assert.Equal(new object[] { "P1;x;A;u", "P2;x;A;u" }, salida);
                // A lone string where the program array belongs is expected to fail as a
                // COMException.
                Assert.Throws<COMException>(() => cliente.BuscarPathProgramaArreglo("P1", "x", "A", "u", out salida));

                string error;
                Assert.Equal(0, cliente.EjecutarSQL(new object[] { "SELECT 1" }, out salida, out error));
                Assert.Equal(new object[] { "SELECT 1" }, salida);
                Assert.Equal(1, cliente.EjecutarSQL(new object[] { "" }, out salida, out error));
                Assert.Equal("Texto SQL vacio", error);
            }
        }

        [Fact]
        public void ActualizarSalidasYAsignaEmpresa_LleganAlServidor()
        {
            TextWriter consola = Console.Out;
            StringWriter impreso = new StringWriter();
            using (Servidor servidor = new Servidor())
            using (KEdEseva cliente = servidor.Conectar())
            {
                // The host runs in this process, so its trace of each call goes to Console.Out;
                // capturing it is how these two calls without results are checked, and finally
                // restores the console even if a call throws.
                Console.SetOut(impreso);
                try
                {
                    cliente.ActualizarSalidas("PRG01");
                    cliente.AsignaEmpresa(new object[] { "EMP9" });
                }
                finally
                {
                    Console.SetOut(consola);
                }
            }
            Assert.Contains("ActualizarSalidas(PRG01)", impreso.ToString());
            Assert.Contains("AsignaEmpresa(EMP9)", impreso.ToString());
        }

        [Fact]
        public void FallaDelServidor_EsCOMExceptionConSuTextoSinReconectar()
        {
            using (Servidor servidor = new Servidor())
            using (KEdEseva cliente = servidor.Cliente())
            {
                int registros;
                object parametros = "", datos = null;
                // The client is not logged in, so the server faults; a COMException carrying the
                // fault's text unchanged is expected, with no retry.
                COMException e = Assert.Throws<COMException>(() => cliente.AS_GetRecords("Clientes", -1, out registros, 0, "", ref parametros, ref datos));
                Assert.Equal("No se ha iniciado sesion: AS_GetRecords", e.Message);
            }
        }

        [Fact]
        public void SesionPerdida_ReintentaConUnaSesionNuevaOInformaLaInactividad()
        {
            using (Servidor servidor = new Servidor())
            using (KEdEseva registros = servidor.Conectar())
            using (KEdEseva cambios = servidor.Conectar())
            using (KEdEseva sql = servidor.Conectar())
            using (KEdEseva fecha = servidor.Conectar())
            using (KEdEseva login = servidor.Conectar())
            {
                // Aborting the host drops the sessions of all five clients; each then meets the
                // lost session once.
                servidor.Reiniciar();
                int cuenta;
                object parametros = "", datos = null, salida;
                string error;
                // These three calls are expected to succeed as if on a fresh logged-in session,
                // while BuscarFechaServidor below is expected to report inactivity instead.
                Assert.Equal(new object[] { "Clientes", "", new object[] { "" } }, registros.AS_GetRecords("Clientes", -1, out cuenta, 0, "", ref parametros, ref datos));
                Assert.Equal(DBNull.Value, cambios.AS_ApplyUpdates("Clientes", new object[0], 0, out cuenta, ref datos));
                Assert.Equal(0, sql.EjecutarSQL(new object[] { "SELECT 1" }, out salida, out error));

                COMException e = Assert.Throws<COMException>(() => fecha.BuscarFechaServidor());
                Assert.Equal("System.TimeoutException  El tiempo de inactividad ha sido superado, por favor ingrese nuevamente", e.Message);

                Assert.Equal(0, login.ProgramLogin(new object[] { "usuario", "clave" }, out salida, out error));
                // A login over the lost session is expected to give 0 with output 0, not the user
                // array, and some error text.
                Assert.Equal(0, salida);
                Assert.False(string.IsNullOrEmpty(error));
            }
        }

        [Fact]
        public void SesionPerdida_UnLoginRechazadoAlRepetirloEsCOMException()
        {
            using (Servidor servidor = new Servidor())
            using (KEdEseva cliente = servidor.Conectar(""))
            {
                servidor.Reiniciar();
                object salida;
                string error;
                // Conectar with an empty password left a refused login; after the restart the
                // expected text is that refusal, from repeating the login, not the not-logged-in
                // fault.
                COMException e = Assert.Throws<COMException>(() => cliente.EjecutarSQL(new object[] { "SELECT 1" }, out salida, out error));
                Assert.Equal("Usuario o clave vacios", e.Message);
            }
        }

        [Fact]
        public void Dispose_SinServidorTerminaSinExcepcion()
        {
            Servidor servidor = new Servidor();
            KEdEseva cliente = servidor.Conectar();
            // The host goes first, so disposing the client must cope with a server that is gone.
            servidor.Dispose();
            cliente.Dispose();
        }
    }
}
