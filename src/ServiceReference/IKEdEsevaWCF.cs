namespace KEdEsevaBD.ServiceReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://kactus", ConfigurationName="ServiceReference.IKEdEsevaWCF", SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface IKEdEsevaWCF {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEdEsevaWCF/AS_ApplyUpdates", ReplyAction="http://kactus/IKEdEsevaWCF/AS_ApplyUpdatesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_ApplyUpdates(
                    string ProviderName, 
                    object Delta, 
                    int MaxErrors, 
                    out int ErrorCount, 
                    ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEdEsevaWCF/AS_GetRecords", ReplyAction="http://kactus/IKEdEsevaWCF/AS_GetRecordsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_GetRecords(
                    string ProviderName, 
                    int Count, 
                    out int RecsOut, 
                    int Options, 
                    string CommandText, 
                    ref object[] Params, 
                    ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEdEsevaWCF/AS_DataRequest", ReplyAction="http://kactus/IKEdEsevaWCF/AS_DataRequestResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_DataRequest(string ProviderName, object[] Data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEdEsevaWCF/AS_GetProviderNames", ReplyAction="http://kactus/IKEdEsevaWCF/AS_GetProviderNamesResponse")]
        object AS_GetProviderNames();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEdEsevaWCF/AS_GetParams", ReplyAction="http://kactus/IKEdEsevaWCF/AS_GetParamsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_GetParams(string ProviderName, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEdEsevaWCF/AS_RowRequest", ReplyAction="http://kactus/IKEdEsevaWCF/AS_RowRequestResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_RowRequest(
                    string ProviderName, 
                    object Row, 
                    int RequestType, 
                    ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEdEsevaWCF/AS_Execute", ReplyAction="http://kactus/IKEdEsevaWCF/AS_ExecuteResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void AS_Execute(
                    string ProviderName, 
                    string CommandText, 
                    ref object Params, 
                    ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEdEsevaWCF/ProgramLogin", ReplyAction="http://kactus/IKEdEsevaWCF/ProgramLoginResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int ProgramLogin(
                    object[] pDataIN, 
                    out object[] pDataOUT, 
                    out string pStError);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEdEsevaWCF/Generic", ReplyAction="http://kactus/IKEdEsevaWCF/GenericResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int Generic(object[] pDataIN, out object[] pDataOUT);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEdEsevaWCF/BuscarFechaServidor", ReplyAction="http://kactus/IKEdEsevaWCF/BuscarFechaServidorResponse")]
        System.DateTime BuscarFechaServidor();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEdEsevaWCF/ActualizarSalidas", ReplyAction="http://kactus/IKEdEsevaWCF/ActualizarSalidasResponse")]
        void ActualizarSalidas(string pStCodProg);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEdEsevaWCF/BuscarPathProgramaArreglo", ReplyAction="http://kactus/IKEdEsevaWCF/BuscarPathProgramaArregloResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEdEsevaWCF/GenerarRMT", ReplyAction="http://kactus/IKEdEsevaWCF/GenerarRMTResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int GenerarRMT(object[] pDataIN);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEdEsevaWCF/AsignaEmpresa", ReplyAction="http://kactus/IKEdEsevaWCF/AsignaEmpresaResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void AsignaEmpresa(object[] pDataIN);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEdEsevaWCF/EjecutarSQL", ReplyAction="http://kactus/IKEdEsevaWCF/EjecutarSQLResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);
    }
}
