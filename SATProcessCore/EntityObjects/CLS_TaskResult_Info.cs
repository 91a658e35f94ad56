namespace SATProcessCore.EntityObjects
{
    /// <summary>
    /// The outcome of a scheduled task on one project (CLS_PerformTask_BAL gathers one per project
    /// it reviews).
    /// </summary>
    public class CLS_TaskResult_Info
    {
    }
}
