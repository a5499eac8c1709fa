/// <summary>
/// Parameterless callback types used by the ad manager.
/// </summary>
public delegate void delegater_bswc();
public delegate void delegater_bsar();
public delegate void delegater_adManager();
