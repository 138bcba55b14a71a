using UnityEngine;

/// <summary>
/// Base of the maker's plugins: the start-up component creates each one, calls Init, registers
/// _RegisterBackdoor for when the debug panel is authorized and forwards app pause and resume.
/// </summary>
public abstract class BasePlugin : MonoBehaviour
{
    protected bool m_logEnabled = OGKey.EnableTechLogs;

    public bool LogEnabled { get { return m_logEnabled; } }

    public abstract void Init();

    public abstract void _RegisterBackdoor();

    public virtual void _OnApplicationPause(bool pauseStatus)
    {
    }
}
