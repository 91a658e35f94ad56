using System;
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;

namespace LORVAVEX.PROCNASA.BusinessLayer
{
    /// <summary>
    /// A channel factory for a service contract whose endpoint comes from the program's
    /// configuration (system.serviceModel/client, the endpoint whose contract is the contract's
    /// ConfigurationName): callers read its Endpoint (binding and address) to build their client.
    /// The binding is built here from its configured security mode, since not every runtime
    /// applies a binding configuration by itself. Both are read from the program's file: on Mono,
    /// once System.Web is used ConfigurationManager.GetSection reads the web configuration instead.
    /// </summary>
    public class CLS_CustomChannelFactory<T> : ChannelFactory<T>
    {
        public CLS_CustomChannelFactory() : base(CreateBinding(FindEndpoint()), new EndpointAddress(FindEndpoint().Address))
        {
        }

        private static ChannelEndpointElement FindEndpoint()
        {
            ServiceContractAttribute contract = (ServiceContractAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(ServiceContractAttribute));
            string contractName = contract?.ConfigurationName ?? typeof(T).FullName;
            ClientSection client = (ClientSection)ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).GetSection("system.serviceModel/client");
            if (client != null)
            {
                foreach (ChannelEndpointElement endpoint in client.Endpoints)
                {
                    if (endpoint.Contract == contractName)
                    {
                        return endpoint;
                    }
                }
            }
            throw new InvalidOperationException(string.Format("No hay un endpoint configurado para el contrato {0}", contractName));
        }

        private static Binding CreateBinding(ChannelEndpointElement Endpoint)
        {
            BindingsSection bindings = (BindingsSection)ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).GetSection("system.serviceModel/bindings");
            switch (Endpoint.Binding)
            {
                case "wsHttpBinding":
                    WSHttpBindingElement ws = Find(bindings?.WSHttpBinding.Bindings, Endpoint.BindingConfiguration);
                    return ws == null ? new CLS_WSHttpBinding() : new CLS_WSHttpBinding(ws.Security.Mode) { MaxReceivedMessageSize = ws.MaxReceivedMessageSize };
                case "basicHttpBinding":
                    BasicHttpBindingElement basic = Find(bindings?.BasicHttpBinding.Bindings, Endpoint.BindingConfiguration);
                    return basic == null ? new BasicHttpBinding() : new BasicHttpBinding(basic.Security.Mode) { MaxReceivedMessageSize = basic.MaxReceivedMessageSize };
                default:
                    throw new NotSupportedException(string.Format("Enlace no soportado: {0}", Endpoint.Binding));
            }
        }

        /// <summary>
        /// A WSHttpBinding that flows no transaction while TransactionFlow is off, as .NET's: Mono's
        /// always adds the flow, whose channel opens a TransactionScope on the calling thread and
        /// never closes it, so the thread's next SQL connection asks to enlist in it.
        /// </summary>
        private class CLS_WSHttpBinding : WSHttpBinding
        {
            public CLS_WSHttpBinding() { }

            public CLS_WSHttpBinding(SecurityMode Mode) : base(Mode) { }

            public override BindingElementCollection CreateBindingElements()
            {
                BindingElementCollection elements = base.CreateBindingElements();
                if (!TransactionFlow) elements.Remove(elements.Find<TransactionFlowBindingElement>());
                return elements;
            }
        }

        private static TElement Find<TElement>(StandardBindingElementCollection<TElement> Bindings, string Name) where TElement : StandardBindingElement, new()
        {
            if (Bindings == null || string.IsNullOrEmpty(Name))
            {
                return null;
            }
            foreach (TElement binding in Bindings)
            {
                if (binding.Name == Name)
                {
                    return binding;
                }
            }
            return null;
        }
    }
}
