// Stand-in for the application server's service (see Program.cs): one instance per session,
// and every call but ProgramLogin needs a session that has logged in.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using KEdEsevaBD.ServiceReference;

namespace KEdEsevaWCF
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class ServicioKEdEseva : IKEdEsevaWCF
    {
        bool conectado;
        List<string> proveedores = new List<string>();

        private static string Valor(object[] datos, int indice)
        {
            return datos != null && datos.Length > indice ? Convert.ToString(datos[indice]) : "";
        }

        /// <summary>
        /// Prints the operation and its main arguments, then refuses a session that has not logged in.
        /// </summary>
        private void Llamada(string operacion, params object[] argumentos)
        {
            Console.WriteLine(operacion + "(" + string.Join(", ", argumentos) + ")");
            if (!conectado)
                throw new FaultException("No se ha iniciado sesion: " + operacion);
        }

        private void Proveedor(string operacion, string ProviderName, params object[] argumentos)
        {
            Llamada(operacion, argumentos.Length == 0 ? ProviderName : ProviderName + ", " + string.Join(", ", argumentos));
            if (!proveedores.Contains(ProviderName))
                proveedores.Add(ProviderName);
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            string usuario = Valor(pDataIN, 0);
            Console.WriteLine("ProgramLogin(" + usuario + ")");
            pDataOUT = null;
            if (usuario == "" || Valor(pDataIN, 1) == "")
            {
                pStError = "Usuario o clave vacios";
                return 1;
            }
            conectado = true;
            pDataOUT = new object[] { usuario };
            pStError = "";
            return 0;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Proveedor("AS_ApplyUpdates", ProviderName, MaxErrors);
            List<object> rechazadas = new List<object>();
            foreach (object fila in Delta as object[] ?? new object[0])
                if (fila is object[] && ((object[])fila).Length == 0)
                    rechazadas.Add(fila);
            ErrorCount = rechazadas.Count;
            return rechazadas.Count == 0 ? null : rechazadas.ToArray();
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Proveedor("AS_GetRecords", ProviderName, Count, CommandText);
            object[] resultado = new object[] { ProviderName, CommandText, Params };
            RecsOut = Params.Length;
            Params = new object[] { RecsOut };
            return resultado;
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Proveedor("AS_DataRequest", ProviderName);
            return Data;
        }

        /// <summary>
        /// The contract names no known type for this operation, so the names travel as one text.
        /// </summary>
        public object AS_GetProviderNames()
        {
            Llamada("AS_GetProviderNames");
            return string.Join(";", proveedores);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Proveedor("AS_GetParams", ProviderName);
            return new object[] { ProviderName, OwnerData };
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Proveedor("AS_RowRequest", ProviderName, RequestType);
            return new object[] { ProviderName, Row, RequestType };
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Proveedor("AS_Execute", ProviderName, CommandText);
            OwnerData = new object[] { CommandText, Params };
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Llamada("Generic", pDataIN.Length);
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Llamada("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Llamada("ActualizarSalidas", pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Llamada("BuscarPathProgramaArreglo", pArrPrograma.Length, pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = Array.ConvertAll(pArrPrograma, programa => (object)string.Join(";", programa, pStParams, pStTipUsua, pStCodUsua));
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Llamada("GenerarRMT", pDataIN.Length);
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Llamada("AsignaEmpresa", pDataIN);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            string sql = Valor(pDataIN, 0);
            Llamada("EjecutarSQL", sql);
            pDataOUT = null;
            if (sql == "")
            {
                pStError = "Texto SQL vacio";
                return 1;
            }
            pDataOUT = pDataIN;
            pStError = "";
            return 0;
        }
    }
}
