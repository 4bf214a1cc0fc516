namespace WPT_WebServiceClient.WPTUploadService {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="WPTUploadService.UploadServiceHttpGet")]
    public interface UploadServiceHttpGet {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UploadServiceHttpGet/GetSiteIDRequest", ReplyAction="http://tempuri.org/UploadServiceHttpGet/GetSiteIDResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        WPT_WebServiceClient.WPTUploadService.GetSiteIDResponse GetSiteID(WPT_WebServiceClient.WPTUploadService.GetSiteIDRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UploadServiceHttpGet/AddRequest", ReplyAction="http://tempuri.org/UploadServiceHttpGet/AddResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        WPT_WebServiceClient.WPTUploadService.AddResponse Add(WPT_WebServiceClient.WPTUploadService.AddRequest request);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="WPTUploadService.UploadServiceHttpPost")]
    public interface UploadServiceHttpPost {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UploadServiceHttpPost/GetSiteIDRequest", ReplyAction="http://tempuri.org/UploadServiceHttpPost/GetSiteIDResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        WPT_WebServiceClient.WPTUploadService.GetSiteIDResponse1 GetSiteID(WPT_WebServiceClient.WPTUploadService.GetSiteIDRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UploadServiceHttpPost/AddRequest", ReplyAction="http://tempuri.org/UploadServiceHttpPost/AddResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        WPT_WebServiceClient.WPTUploadService.AddResponse1 Add(WPT_WebServiceClient.WPTUploadService.AddRequest1 request);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="WPTUploadService.UploadServiceSoap")]
    public interface UploadServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetSiteID", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        int GetSiteID();

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UploadData", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        WPT_WebServiceClient.WPTUploadService.UploadOutputClass UploadData(WPT_WebServiceClient.WPTUploadService.UploadInputClass objUploadInputClass);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Add", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        int Add(int a, int b);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UploadDataVersion2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        WPT_WebServiceClient.WPTUploadService.UploadOutputClass UploadDataVersion2(WPT_WebServiceClient.WPTUploadService.UploadInputClass objUploadInputClass);
    }
}
