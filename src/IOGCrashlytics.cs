/// <summary>
/// Empty marker interface that declares no members for implementers.
/// </summary>
public interface IOGCrashlytics
{
}
