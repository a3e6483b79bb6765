/*
 * Exposes host power operations over gRPC. Each handler creates a new Utils.WindowsStateManager,
 * calls the one matching method with any request field passed through, and returns an
 * already-completed task. No state is kept between calls, so IsSetWakeOnLanSucceed asks a fresh
 * manager instead of the object a previous SetHostWakeOnLan call used.
 */
using System.Threading.Tasks;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using log4net;
using PETSServicesCommon;

namespace PETSServicesServer
{
    public class PowerManagerService : PowerManagementService.PowerManagementServiceBase
    {
        static ILog _logger = LogManager.GetLogger(typeof(PowerManagerService));

        public override Task<Empty> S3(Empty request, ServerCallContext context)
        {
            Empty emptyResult = new Empty();
            // The empty reply is returned only after S3 returns, so the client's call completes no
            // earlier than the state manager's.
            Utils.WindowsStateManager winStateManager = new Utils.WindowsStateManager();
            winStateManager.S3();
            return Task.FromResult(emptyResult);
        }

        public override Task<Empty> S4(Empty request, ServerCallContext context)
        {
            Empty emptyResult = new Empty();
            Utils.WindowsStateManager winStateManager = new Utils.WindowsStateManager();
            winStateManager.S4();
            return Task.FromResult(emptyResult);
        }

        public override Task<Empty> S5(Empty request, ServerCallContext context)
        {
            Empty emptyResult = new Empty();
            Utils.WindowsStateManager winStateManager = new Utils.WindowsStateManager();
            winStateManager.S5();
            return Task.FromResult(emptyResult);
        }

        public override Task<Empty> Reset(Empty request, ServerCallContext context)
        {
            Empty emptyResult = new Empty();
            Utils.WindowsStateManager winStateManager = new Utils.WindowsStateManager();
            winStateManager.Reset();
            return Task.FromResult(emptyResult);
        }

        public override Task<Empty> SetHostWakeOnLan(SetHostWakeOnLanRequest request, ServerCallContext context)
        {
            Empty emptyResult = new Empty();
            Utils.WindowsStateManager winStateManager = new Utils.WindowsStateManager();
            // request.Enable is forwarded unchanged.
            winStateManager.setHostWakeOnLan(request.Enable);
            return Task.FromResult(emptyResult);
        }

        public override Task<Empty> SwitchState(SwitchStateRequest request, ServerCallContext context)
        {
            Empty emptyResult = new Empty();
            Utils.WindowsStateManager winStateManager = new Utils.WindowsStateManager();
            // The target state comes from the SatateX field and is passed on without any checking
            // here.
            winStateManager.SwitchState(request.SatateX);
            return Task.FromResult(emptyResult);
        }

        public override Task<IsSetWakeOnLanSucceedResponse> IsSetWakeOnLanSucceed(Empty request, ServerCallContext context)
        {
            // Starts false and is replaced by whatever the manager reports.
            bool result = false;
            Utils.WindowsStateManager winStateManager = new Utils.WindowsStateManager();
            result = winStateManager.isSetWakeOnLanSucceed();
            return Task.FromResult(new IsSetWakeOnLanSucceedResponse { Value = result });
        }
    }
}
