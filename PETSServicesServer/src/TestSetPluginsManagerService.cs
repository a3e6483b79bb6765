/*
 * Runs a test block of a named plugin on behalf of a gRPC client and relays a request to show the
 * PETS window. ExecTestBlock converts the request's parameter map into TDK Parameters and hands
 * them by reference to TestSetPluginsManager.Me.ExecTestBlock. It then converts the possibly
 * updated parameters and the returned log records back into the response. Both conversion helpers
 * copy the same five parameter fields, so a field added to one needs adding to the other.
 */
using System;
using System.Threading.Tasks;
using PETSServicesCommon;
using Grpc.Core;
using Google.Protobuf.WellKnownTypes;
using Utils;
using log4net;
using System.ServiceProcess;
using System.Globalization;
using TestSetPluginsInterface;
using UtilsInterfaces;
using LoggerRecord = PETSServicesCommon.LoggerRecord;
using ParameterInfo = PETSServicesCommon.ParameterInfo;

namespace PETSServicesServer
{
    public class TestSetPluginsManagerService : TestSetPluginManagerService.TestSetPluginManagerServiceBase
    {
        static ILog _logger = LogManager.GetLogger(typeof(TestSetPluginsManagerService));

        /// <summary>
        /// Copies every parameter back, changed or not, keyed by name, with ParameterType sent as
        /// its integer value. Timestamps use the invariant culture so the text does not depend on
        /// this host's locale.
        /// </summary>
        static private void ConvertPETSObjectToGRPCResponse(ILoggerRecord[] logRecordsTemp, ExecTestBlockResponse response, Intel.PeTS.TDK.Parameters tbParameters)
        {
            foreach (var keyName in tbParameters.Keys)
            {
                Intel.PeTS.TDK.ParameterInfo param = tbParameters[keyName];
                response.Parameters.Add(keyName,
                    new ParameterInfo
                    {
                        Changed = param.Changed,
                        Value = param.Value,
                        ValueSerialized = param.ValueSerialized,
                        ParameterType = (int)param.ParameterType,
                        ValueType = param.ValueType
                    });

            }

            foreach (var logRecord in logRecordsTemp)
            {
                response.LogRecords.Add(
                    new LoggerRecord
                    {
                        Action = logRecord.Action,
                        ActionTimeStamp = logRecord.ActionTimeStamp.ToString(CultureInfo.InvariantCulture),
                        Result = logRecord.Result,
                        ResultTimeStamp = logRecord.ResultTimeStamp.ToString(CultureInfo.InvariantCulture)
                    });
            }

        }

        /// <summary>
        /// Builds a new Parameters from the request map. The integer ParameterType is cast straight
        /// to GlobalParameter.ParameterValueTypes, so a number outside the enum becomes an unnamed
        /// enum value rather than an error.
        /// </summary>
        static private Intel.PeTS.TDK.Parameters ConvertGRPCRequestToPETSObjects(ExecTestBlockRequest request)
        {
            Intel.PeTS.TDK.Parameters tbParameters = new Intel.PeTS.TDK.Parameters();

            foreach (string keyName in request.Parameters.Keys)
            {
                ParameterInfo param = request.Parameters[keyName];

                tbParameters.Add(keyName, new Intel.PeTS.TDK.ParameterInfo
                {
                    Changed = param.Changed,
                    Value = param.Value,
                    ValueSerialized = param.ValueSerialized,
                    ParameterType = (Utils.GlobalParameter.ParameterValueTypes)param.ParameterType,
                    ValueType = param.ValueType
                });
            }
            return tbParameters;
        }

        public override Task<ExecTestBlockResponse> ExecTestBlock(ExecTestBlockRequest request, ServerCallContext context)
        {
            bool blnReturnValue = false;
            bool blnExceptionOccur = false;
            // Starts as an empty array so the variable holds a defined value before the out call
            // fills it.
            ILoggerRecord[] logRecordsTemp = new ILoggerRecord[0];
            ExecTestBlockResponse response = new ExecTestBlockResponse
                                                {
                                                    ReturnValue = blnReturnValue,
                                                    ExceptionOccur = blnExceptionOccur
                                                };

            Intel.PeTS.TDK.Parameters tbParameters = ConvertGRPCRequestToPETSObjects(request);

            // tbParameters is passed by ref, so values the test block writes are visible here and
            // flow into the response.
            blnReturnValue = TestSetPluginsManager.Me.ExecTestBlock(request.PluginName, request.TestblockName,
                                                                    ref tbParameters, out logRecordsTemp,
                                                                    out blnExceptionOccur, false);

            // The response is rebuilt with the real return and exception flags; the earlier object
            // held only the initial false values.
            response = new ExecTestBlockResponse
            {
                ReturnValue = blnReturnValue,
                ExceptionOccur = blnExceptionOccur
            };

            ConvertPETSObjectToGRPCResponse(logRecordsTemp, response, tbParameters);

            return Task.FromResult(response);
        }

        public override Task<Empty> PauseRequest(Empty request, ServerCallContext context)
        {
            Empty empty = new Empty();

            // Raises a notification event carrying ShowPetsWindow and returns at once; what
            // happens next depends on the subscribers of Notifications.
            Notifications.OnNotifyEvent(new NotifyEventArgs(Notification.ShowPetsWindow));

            return Task.FromResult(empty);
        }
    }
}
