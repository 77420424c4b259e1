/// <summary>
/// Answers a sign-in, save or load request: true when it succeeded.
/// </summary>
public delegate void LoginDelegate(bool pValue);
