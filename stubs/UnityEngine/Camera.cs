// Stand-in for Unity's Camera; main is the camera added last.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main { get; private set; }

        public Camera()
        {
            main = this;
        }
    }
}
