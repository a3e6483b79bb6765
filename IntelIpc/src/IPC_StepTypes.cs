namespace Intel.Ipc
{
    /// <summary>
    /// Values are explicit because they go to the native step call as numbers.
    /// </summary>
    public enum IPC_StepTypes : int
    {
        /// Step into a machine instruction.
        IPC_StepType_Into = 0,

        /// Step over a machine instruction.
        IPC_StepType_Over = 1,

        /// Step out over a machine instruction.
        IPC_StepType_Out = 2,

        /// Step to the next branch operation.
        IPC_StepType_Branch = 3
    }
}
