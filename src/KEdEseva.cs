/*
 * Exposes a COM-visible class that forwards each call from a COM client to a sessionful WCF
 * service channel and turns service errors into COMException. Set_Appserver must run first to
 * build the channel, and ProgramLogin then opens the server session; both keep their inputs in
 * fields. When a call hits a CommunicationException or TimeoutException, several methods call
 * InicializaServer, which rebuilds the channel from the stored host and port and replays the
 * stored login, then repeat the call once. Inputs that arrive as DBNull or as single values are
 * turned into object arrays before they reach the service, and Dispose closes or aborts the
 * channel.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KactusDiscovery;

namespace KEdEsevaBD
{
    /// <summary>
    /// Registers the class for COM under a fixed GUID and ProgId; AutoDual makes COM generate a
    /// class interface that callers can bind to both late and early.
    /// </summary>
    [Guid("482C54FD-34A6-4519-A76F-8B67A5F49D70")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [ProgId("KEdEsevaBD.KEdEseva")]

    public class KEdEseva : Midas.IAppServer, IKEdEseva, IDisposable
    {
        /// <summary>
        /// Null from construction until Set_Appserver runs, and replaced by every later
        /// Set_Appserver call. Calls made before that hit a NullReferenceException, which the
        /// general catch turns into a COMException.
        /// </summary>
        ServiceReference.IKEdEsevaWCF com;
        /// <summary>
        /// Fixed session-expired text that several catch blocks append to the exception type name
        /// in place of the real timeout or communication message.
        /// </summary>
        String Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// Login input saved by ProgramLogin so that InicializaServer can replay the same login on
        /// a new channel.
        /// </summary>
        object g_data_in;
        /// <summary>
        /// Filled only by the login that InicializaServer replays; nothing shown reads it.
        /// </summary>
        object g_data_out;
        /// <summary>
        /// Error text from the replayed login, used as the COMException message when that login
        /// returns 1.
        /// </summary>
        string g_Txterror;
        /// <summary>
        /// g_servidor and g_puerto keep the arguments of the last Set_Appserver call, so the channel
        /// can be rebuilt without the caller.
        /// </summary>
        string g_servidor;
        string g_puerto;

        /// <summary>
        /// Builds nothing; the channel only exists after Set_Appserver.
        /// </summary>
        public KEdEseva() { }  //Constructor
        /// <summary>
        /// Order matters: the channel is rebuilt first, and because the contract requires a
        /// session, the stored login must be sent on the new channel before any retried call. If
        /// the replayed login returns 1, a COMException carrying the server's error text is thrown.
        /// If the login hits a communication or timeout error, it returns 0, so no exception is
        /// raised here.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_servidor, g_puerto);
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
                throw new COMException(g_Txterror);
        }

        #region IAppServer Members
        /// <summary>
        /// Sends the update delta on to the service. A null result is replaced with DBNull.Value so
        /// the COM caller receives a null Variant rather than an empty one.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
                object _Result = com.AS_ApplyUpdates(ProviderName, Delta,MaxErrors, out ErrorCount, ref OwnerData);
                return _Result == null ? System.DBNull.Value : _Result;
            }
            catch (FaultException fe)
            {
                // FaultException derives from CommunicationException, so this catch must stay
                // before the next one or service faults would trigger a reconnect.
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                // Reconnects and retries once; an exception thrown by the retry or by
                // InicializaServer leaves the method as it is, without being wrapped in a
                // COMException.
                InicializaServer();
                object _Result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return _Result == null ? System.DBNull.Value : _Result;
            }
            catch (TimeoutException te)
            {
                InicializaServer();
                object _Result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return _Result == null ? System.DBNull.Value : _Result; 
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }

        }

        /// <summary>
        /// Reads records through the service after shaping COM inputs: a null CommandText becomes
        /// "", and a DBNull Params becomes "" and is then wrapped as the one-element array {""}.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            if (CommandText == null)
                CommandText = "";

            if (Params is System.DBNull)
                Params = "";

            object[] varEntrada;
            // An array is passed through as it is; any other value is wrapped, so Params = 5
            // becomes {5}.
            if (Params is object[] && !(Params is System.DBNull))
                varEntrada = (object[])Params;
            else
            {
                varEntrada = new object[] { Params };
            }
            try
            {
                object _Result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref varEntrada, ref OwnerData);
                // Params is always handed back to the caller as "", so whatever the service writes
                // into varEntrada through its ref parameter is not returned.
                Params = "";
                return _Result;
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                InicializaServer();
                object _Result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref varEntrada, ref OwnerData);
                Params = "";
                return _Result;
            }
            catch (TimeoutException te)
            {
                InicializaServer();
                object _Result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref varEntrada, ref OwnerData);
                Params = "";
                return _Result;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message); ;
            }
        }

        /// <summary>
        /// Data must be DBNull or an object[]. Any other value throws InvalidCastException from
        /// this cast, which sits outside the try, so it is not converted to a COMException.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] varEntrada;
            if (!(Data is System.DBNull))
                varEntrada = (object[])Data;
            else
            {
                varEntrada = new object[1] { "" };
            }
            try
            {
                return com.AS_DataRequest(ProviderName, varEntrada);
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                InicializaServer();
                return com.AS_DataRequest(ProviderName, varEntrada);
            }
            catch (TimeoutException te)
            {
                // Unlike AS_ApplyUpdates and AS_GetRecords, a timeout here is not retried; the
                // caller gets the exception type name followed directly by the session-expired
                // text, with no separator.
                throw new COMException(te.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                // Retries only on communication errors; the retried call's own exceptions are not
                // wrapped.
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Never reconnects: communication errors come back as a COMException that carries the
        /// original message.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                throw new COMException(ce.Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }
        #endregion

        #region "Metodos"

        /// <summary>
        /// Saves the raw input before the cast so InicializaServer can replay it later. A
        /// communication error or timeout does not throw; it returns 0, with p_data_out set to a
        /// boxed 0 and the exception message in p_txtError. A non-array input fails the cast inside
        /// the try and comes back as a COMException.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                g_data_in = p_data_in;
                object[] _DataIN = (object[])p_data_in;
                object[] _DataOUT;
                int _Result = com.ProgramLogin(_DataIN, out _DataOUT, out p_txtError);
                p_data_out = _DataOUT;
                return _Result;
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                p_data_out = 0;
                p_txtError = ce.Message;
                return 0;
            }
            catch (TimeoutException te)
            {
                p_data_out = 0;
                p_txtError = te.Message;
                return 0;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.Message);
            }
        }

        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] _DataIN;
            // DBNull becomes {""}. The cast of any other value runs before the try, so a value
            // that is not an array escapes as InvalidCastException.
            if (pDataIN is System.DBNull)
                _DataIN = new object[1] { "" };
            else
                _DataIN = (object[])pDataIN;

            try
            {
                object[] _DataOUT;
                int _Result = com.Generic(_DataIN, out _DataOUT);
                pDataOUT = _DataOUT;
                return _Result;
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                // No reconnect here; both communication errors and timeouts report the
                // session-expired text, so the client has to log in again.
                throw new COMException(ce.GetType().FullName + Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                // The methods from here on put two spaces between the exception type name and the
                // message, while the methods above have no separator.
                throw new COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                throw new COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                // The cast sits inside the try, so a non-array argument comes back as a
                // COMException whose text starts with System.InvalidCastException.
                object[] _DataIN = (object[])pArrPrograma;
                object[] _DataOUT;
                com.BuscarPathProgramaArreglo(_DataIN, pStParams, pStTipUsua, pStCodUsua, out _DataOUT);
                pDataOUT = _DataOUT;
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                throw new COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] _DataIN = (object[])pDataIN;
                return com.GenerarRMT(_DataIN);
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                throw new COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void AsignaEmpresa(Object pDataIN)
        {
            try
            {
                object[] _DataIN = (object[])pDataIN;
                com.AsignaEmpresa(_DataIN);
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                throw new COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " +ex.Message);
            }
        }

        /// <summary>
        /// Retries once on either a communication error or a timeout. The input is cast again in
        /// each catch because _DataIN is scoped to the try block.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] _DataIN = (object[])pDataIN;
                object[] _DataOUT;
                int _Result = com.EjecutarSQL(_DataIN, out _DataOUT, out pStError);
                pDataOUT = _DataOUT;
                return _Result;
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                // If the reconnect's login returns 1, the resulting COMException reaches the
                // caller in place of the SQL result.
                InicializaServer();
                object[] _DataIN = (object[])pDataIN;
                object[] _DataOUT;
                int _Result = com.EjecutarSQL(_DataIN, out _DataOUT, out pStError);
                pDataOUT = _DataOUT;
                return _Result;
            }
            catch (TimeoutException te)
            {
                InicializaServer();
                object[] _DataIN = (object[])pDataIN;
                object[] _DataOUT;
                int _Result = com.EjecutarSQL(_DataIN, out _DataOUT, out pStError);
                pDataOUT = _DataOUT;
                return _Result;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// valueA is the application server's host name and valueB its port. Any reconnect reuses
        /// these two values. The previous channel, often faulted, is aborted before it is
        /// replaced, so its server session ends.
        /// </summary>
        public void Set_Appserver(string valueA, string valueB)
        {
            // The host and port are stored before the channel is built, so a later
            // InicializaServer reuses them even when construction fails.
            g_servidor = valueA;
            g_puerto = valueB;
            if (com != null)
                ((IClientChannel)com).Abort();
            // The cast to IClientChannel used by the abort and by Dispose depends on this Channel
            // object also implementing IClientChannel.
            com = new ServiceWrapper<ServiceReference.IKEdEsevaWCF>(valueA, valueB).Channel;
        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A faulted WCF channel throws if Close is called on it, so it is aborted instead; any
        /// other state gets a normal Close. com is not cleared afterwards.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)com).Abort();
                }
                else
                {
                    ((IClientChannel)com).Close();
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// COM interface listing the methods of the Metodos region apart from Dispose, with its own
    /// fixed GUID. Its signatures must stay the same as the class methods they map to.
    /// </summary>
    [Guid("0787F147-E2AA-4159-8322-EA735D7EE157")]
    [ComVisible(true)]
    public interface IKEdEseva
    {
        void Set_Appserver(string valueA, string valueB);
        /// <summary>
        /// Returns the service's status code, or 0 when the service could not be reached.
        /// </summary>
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(Object pDataIN);
        /// <summary>
        /// Returns the service's status code with the result rows in pDataOUT and any error text in
        /// pStError.
        /// </summary>
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
    }
}
