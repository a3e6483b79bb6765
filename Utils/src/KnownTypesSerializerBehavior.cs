using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Xml;

namespace Utils
{
    /// <summary>
    /// Hands the known types that a contract declares ([ServiceKnownType]) on to the serializer of each
    /// of its operations. Mono's WCF passes them only for asynchronous operations, so without this the
    /// agent could not send, nor the console read, the LoggerRecord items of an ILoggerRecord[] reply.
    /// </summary>
    public class KnownTypesSerializerBehavior : DataContractSerializerOperationBehavior
    {
        private readonly OperationDescription _operation;

        public KnownTypesSerializerBehavior(OperationDescription operation, DataContractFormatAttribute format) : base(operation, format)
        {
            _operation = operation;
        }

        public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes)
        {
            return base.CreateSerializer(type, name, ns, (knownTypes ?? new Type[0]).Union(_operation.KnownTypes).ToList());
        }

        public override XmlObjectSerializer CreateSerializer(Type type, XmlDictionaryString name, XmlDictionaryString ns, IList<Type> knownTypes)
        {
            return base.CreateSerializer(type, name, ns, (knownTypes ?? new Type[0]).Union(_operation.KnownTypes).ToList());
        }

        /// <summary>
        /// Puts this behavior in place of the data-contract serializer behavior of each operation of the endpoint
        /// (Mono gives an operation none unless it names a data-contract format).
        /// </summary>
        public static void Apply(ServiceEndpoint endpoint)
        {
            foreach (OperationDescription operation in endpoint.Contract.Operations)
            {
                var serializer = operation.Behaviors.Find<DataContractSerializerOperationBehavior>();
                if (serializer is KnownTypesSerializerBehavior)
                    continue;
                if (serializer != null)
                    operation.Behaviors.Remove(serializer);
                operation.Behaviors.Add(new KnownTypesSerializerBehavior(operation, serializer?.DataContractFormatAttribute) { MaxItemsInObjectGraph = serializer?.MaxItemsInObjectGraph ?? int.MaxValue });
            }
        }
    }
}
