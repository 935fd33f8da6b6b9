public enum DCTaskType
{
  /// <summary>
  /// Starts at 1, so MainLine is 2 and Other is 6.
  /// </summary>
  GuideLine = 1,
  MainLine,    // 主线任务
  BranchLine,  // 支线任务
  Daily,       // 每日任务
  Activity,    // 活动任务
  Other        // 其他任务 
}
