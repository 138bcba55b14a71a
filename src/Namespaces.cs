// Namespaces that files name in a using line (the maker's other packages and two of Unity's);
// nothing from them is used in this game.
namespace TechUI
{
}

namespace TechNative
{
}

namespace LevelPackCreator
{
}

namespace zip2_Common.Manager.Audio
{
}

namespace TechMgr.Services.Firebase
{
}

namespace UnityEngine.SceneManagement
{
}

namespace UnityEngine.Networking
{
}
