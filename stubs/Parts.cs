// Stand-in for the Unity engine: the components, collision data, attributes, UI and scene loading
// that the scripts in src/ name, in plain form. No physics, rendering, input or real animation.
namespace UnityEngine
{
    /// <summary>
    /// The zombies' animator controller is art that isn't here, so this plain rule stands in for it:
    /// a parameter set to n other than 0 moves to the state named after it, capitalised, plus n
    /// ("walking" 3: "Walking3"; "attack" 2: "Attack2"; "rip" 4: "Rip4"); 0 leaves the state as it is.
    /// </summary>
    public class Animator : Component
    {
        public bool applyRootMotion;
        string state;

        public void SetInteger(string name, int value)
        {
            if (value != 0)
            {
                state = char.ToUpper(name[0]) + name.Substring(1) + value;
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
    }

    public struct AnimatorStateInfo
    {
        readonly string state;

        internal AnimatorStateInfo(string state) => this.state = state;

        public bool IsName(string name) => name == state;
    }

    public class CapsuleCollider : Component
    {
        public float height, radius;
    }

    /// <summary>Filled by the host, which delivers it as physics would.</summary>
    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
    }

    public class RangeAttribute : System.Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class TooltipAttribute : System.Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class HeaderAttribute : System.Attribute
    {
        public HeaderAttribute(string header) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Slider : Component
    {
        public float value;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of the frame, by the builder that the host registered for that name.</summary>
        public static void LoadScene(string sceneName) => Host.sceneToLoad = sceneName;
    }
}
