// Stand-in for Cinemachine: the brain keeps its default blend and puts the camera where the live
// virtual camera is; the live one is the active virtual camera of highest priority. No blending is
// drawn: a blend's time is only read by the scripts.
using System;
using System.Linq;
using UnityEngine;

namespace Cinemachine
{
    [Serializable]
    public struct CinemachineBlendDefinition
    {
        public float m_Time;

        public CinemachineBlendDefinition(float time) { m_Time = time; }
    }

    public class CinemachineVirtualCamera : Behaviour
    {
        public int Priority = 10;
        [Tooltip("Kept at this offset from Follow, when set.")]
        public Transform Follow;
        public Vector3 FollowOffset;

        private void Update()
        {
            if (Follow != null) transform.position = Follow.position + FollowOffset;
        }
    }

    public class CinemachineBrain : Behaviour
    {
        public CinemachineBlendDefinition m_DefaultBlend;

        public CinemachineVirtualCamera ActiveVirtualCamera => Engine.AllGameObjects
            .Where(g => g.activeInHierarchy)
            .Select(g => g.GetComponent<CinemachineVirtualCamera>())
            .Where(c => c != null && c.enabled)
            .OrderByDescending(c => c.Priority)
            .FirstOrDefault();

        private void Update()
        {
            CinemachineVirtualCamera live = ActiveVirtualCamera;
            if (live != null) transform.position = live.transform.position;
        }
    }
}
