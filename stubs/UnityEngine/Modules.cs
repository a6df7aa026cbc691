// Stand-in for Unity's scene, navigation and input modules (UnityEngine.SceneManagement,
// UnityEngine.AI, UnityEngine.InputSystem): scene loads are carried out by Engine at the end of
// the frame, the agent walks straight toward its destination, and input callbacks are built by
// the host the way a PlayerInput component would send them.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestScene(sceneBuildIndex);

        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.ActiveScene };
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool updateRotation = true;
        private Vector3 destination;
        private bool hasDestination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasDestination = true;
            return true;
        }

        private void Update()
        {
            if (!hasDestination) return;
            Vector3 target = new Vector3(destination.x, transform.position.y, destination.z);
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        }
    }
}

namespace UnityEngine.InputSystem
{
    public enum InputActionPhase
    {
        Disabled,
        Waiting,
        Started,
        Performed,
        Canceled
    }

    public class InputAction
    {
        private readonly bool pressed;

        public InputAction(bool pressed) { this.pressed = pressed; }

        public bool IsPressed() => pressed;

        public struct CallbackContext
        {
            private readonly object value;

            /// <summary>What a PlayerInput component sends: the phase, the control's value, and whether it is held.</summary>
            public CallbackContext(InputActionPhase phase, object value, bool pressed)
            {
                this.phase = phase;
                this.value = value;
                action = new InputAction(pressed);
            }

            public InputActionPhase phase { get; }
            public InputAction action { get; }
            public bool started => phase == InputActionPhase.Started;
            public bool performed => phase == InputActionPhase.Performed;
            public bool canceled => phase == InputActionPhase.Canceled;

            public T ReadValue<T>() where T : struct => value is T v ? v : default;
        }
    }
}
