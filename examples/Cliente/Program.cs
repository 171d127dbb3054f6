// The COM client's part, played by a console program: Cliente HOST PORT USER PASSWORD
using System;
using KEdEsevaBD;

namespace Cliente
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The using block disposes the client when Main ends, including on the early return
            // after a refused login.
            using (KEdEseva servidor = new KEdEseva())
            {
                servidor.Set_Appserver(args[0], args[1]);
                object salida;
                string error;
                int resultado = servidor.ProgramLogin(new object[] { args[2], args[3] }, out salida, out error);
                Console.WriteLine("ProgramLogin: " + resultado + " " + error);
                // Any result but 0 is a refused login, whose text was just printed; the later
                // calls are not attempted.
                if (resultado != 0)
                    return;

                Console.WriteLine("BuscarFechaServidor: " + servidor.BuscarFechaServidor());

                int registros;
                // Params is passed by ref as object, so the array travels inside an object
                // variable; datos starts null as the owner data.
                object parametros = new object[] { 10, 20 };
                object datos = null;
                // The result comes back as object and is cast to object[]; registros receives the
                // record count.
                object[] filas = (object[])servidor.AS_GetRecords("Clientes", -1, out registros, 0, "SELECT * FROM CLIENTES", ref parametros, ref datos);
                Console.WriteLine("AS_GetRecords: " + registros + " registros, " + filas[0] + " " + filas[1]);

                resultado = servidor.EjecutarSQL(new object[] { "UPDATE CLIENTES SET ACTIVO = 1" }, out salida, out error);
                Console.WriteLine("EjecutarSQL: " + resultado + " " + ((object[])salida)[0]);
            }
        }
    }
}
