/// <summary>
/// Called when an animation (countdown, camera move) has ended.
/// </summary>
public delegate void AfterAnim();
