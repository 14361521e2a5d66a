using System;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace EvdaTia.brilavio
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.ServiceModel.ServiceContractAttribute(Namespace="http://brilavio.fenrara.com/Service/", ConfigurationName="brilavio.ServiceSoap")]
	public interface ServiceSoap {

		[System.ServiceModel.OperationContractAttribute(Action="http://brilavio.fenrara.com/Service/Notify", ReplyAction="*")]
		NotifyResponse Notify(NotifyRequest request);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://brilavio.fenrara.com/Service/BugMailForwarder", ReplyAction="*")]
		BugMailForwarderResponse BugMailForwarder(BugMailForwarderRequest request);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://brilavio.fenrara.com/Service/Validate", ReplyAction="*")]
		ValidateResponse Validate(ValidateRequest request);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://brilavio.fenrara.com/Service/GetUpdatesForVersion", ReplyAction="*")]
		GetUpdatesForVersionResponse GetUpdatesForVersion(GetUpdatesForVersionRequest request);
	}
}
