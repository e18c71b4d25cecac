// Stand-in for the Cinemachine plug-in (not its code): a virtual camera whose tracked dolly the
// stand-in moves along its path at one unit a second, and the brain on the main camera.
namespace Cinemachine
{
    public class CinemachineComponentBase { }
    public class CinemachineTrackedDolly : CinemachineComponentBase { public float m_PathPosition; }

    public class CinemachineVirtualCamera : UnityEngine.Behaviour
    {
        readonly CinemachineTrackedDolly dolly = new CinemachineTrackedDolly();
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase => dolly as T;
        void Update() => dolly.m_PathPosition += UnityEngine.Time.deltaTime;
    }

    public class CinemachineBrain : UnityEngine.Behaviour { }
}
