/// <summary>
/// The answer of a cloud-data request: error is null or empty on success, text is the body.
/// </summary>
public delegate void OnRequestComplete(string error, string text);
