/*
 * Forwards WMI lookups from gRPC clients to Utils.Wmi.WMIInfoSearcher. Each handler makes a new
 * searcher, passes the request fields through unchanged and wraps the returned string in a
 * StringParam. Nothing is validated or cached here, so the searcher's handling of bad scopes or
 * queries alone decides the reply.
 */
using System.Threading.Tasks;
using log4net;
using PETSServicesCommon;
using Grpc.Core;

namespace PETSServicesServer
{
    public class WMISearcherService : WMIService.WMIServiceBase
    {
        static ILog _logger = LogManager.GetLogger(typeof(WMISearcherService));

        public override Task<StringParam> GetFieldFromWMIQuery(GetFieldFromWMIQueryRequest request, ServerCallContext context)
        {
            string valueTemp = string.Empty;
            StringParam result = new StringParam();
            Utils.Wmi.WMIInfoSearcher wmiWorker = new Utils.Wmi.WMIInfoSearcher();
            // Arguments go in the order scope, class name, search criterion, expected criterion
            // value, field to retrieve.
            valueTemp = wmiWorker.GetFieldFromWMIQuery(request.Scope, request.QueryClassName, request.SearchCratiria, request.ExpectedSearchCratiria, request.FieldNameToReterive);
            result.Value = valueTemp;
            return Task.FromResult(result);
        }

        public override Task<StringParam> GetWMIFreeQuery(GetWMIFreeQueryRequest request, ServerCallContext context)
        {
            string valueTemp = string.Empty;
            StringParam result = new StringParam();
            Utils.Wmi.WMIInfoSearcher wmiWorker = new Utils.Wmi.WMIInfoSearcher();
            // Takes a complete query string instead of a class and criterion pair, plus the field
            // to read.
            valueTemp = wmiWorker.GetWMIFreeQuery(request.Scope, request.FullQueryString, request.FieldNameToReterive);
            result.Value = valueTemp;
            return Task.FromResult(result);
        }

        public override Task<StringParam> GetFieldFromWMIObjectCollection(GetFieldFromWMIQueryRequest request, ServerCallContext context)
        {
            string valueTemp = string.Empty;
            StringParam result = new StringParam();
            Utils.Wmi.WMIInfoSearcher wmiWorker = new Utils.Wmi.WMIInfoSearcher();
            // Uses the same request type and argument order as GetFieldFromWMIQuery, but is routed
            // to the searcher's object-collection method.
            valueTemp = wmiWorker.GetFieldFromWMIObjectCollection(request.Scope, request.QueryClassName, request.SearchCratiria, request.ExpectedSearchCratiria, request.FieldNameToReterive);
            result.Value = valueTemp;
            return Task.FromResult(result);
        }

        public override Task<StringParam> FindVersionByFilePath(StringParam request, ServerCallContext context)
        {
            string valueTemp = string.Empty;
            StringParam result = new StringParam();
            Utils.Wmi.WMIInfoSearcher wmiWorker = new Utils.Wmi.WMIInfoSearcher();
            // The request's single Value is the file path.
            valueTemp = wmiWorker.FindVersionByFilePath(request.Value);
            result.Value = valueTemp;
            return Task.FromResult(result);
        }
    }
}
