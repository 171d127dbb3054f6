using System;
using System.Runtime.InteropServices;
using Xunit;

namespace KEdEsevaBD.Tests
{
    public class KEdEsevaTests
    {
        [Fact]
        public void ProgramLogin_TomaUnUsuarioYRechazaUnaClaveVacia()
        {
            using (Servidor servidor = new Servidor())
            using (KEdEseva cliente = new KEdEseva())
            {
                cliente.Set_Appserver("localhost", servidor.Puerto);
                object salida;
                string error;
                Assert.Equal(0, cliente.ProgramLogin(new object[] { "usuario", "clave" }, out salida, out error));
                Assert.Equal(new object[] { "usuario" }, (object[])salida);

                Assert.Equal(1, cliente.ProgramLogin(new object[] { "usuario", "" }, out salida, out error));
                Assert.Equal("Usuario o clave vacios", error);
            }
        }
    }
}
