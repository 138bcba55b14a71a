/*
 * Adds buttons that initialize Fabric and force a test Crashlytics crash to the backdoor menu,
 * only when both tech flags are enabled; Init does nothing.
 */
using UnityEngine;

public class OGCrashlytics : BasePlugin, IOGCrashlytics {

    public OGCrashlytics() { }

    public override void Init() {
    }

    public override void _RegisterBackdoor() {
        if (!OGKey.EnableAllTech || !OGKey.EnableOGCrashlytics) {
            return;
        }

        TechMgr.Backdoor.AddTitle("[ OGCrashlytics ]");
        TechMgr.Backdoor.AddSpacing();
        TechMgr.Backdoor.AddButton("Fabric Initialize", Fabric.Runtime.Fabric.Initialize);
        TechMgr.Backdoor.AddButton("Test Crash", Fabric.Crashlytics.Crashlytics.Crash);
    }
}
