// Stand-in: empty declarations of the namespaces that the scripts import and never use
// (Unity's uGUI and Advertisements, DOTween, MiniJSON). Compiled into the game project.
namespace UnityEngine.UI { }
namespace UnityEngine.Advertisements { }
namespace DG.Tweening { }
namespace MiniJSON { }
